/* Stand-in for the host's native IGES engine (the entry points the host process exports and that
 * 022_exportIGES declares with DllImport("__Internal")); the host is not part of this project. A Mono
 * dllmap beside ExportIges.rhp points "__Internal" at this library. It keeps the values set on each
 * options object and returns them, keeps the options and header details pushed for the next write,
 * stores the plug-in profile strings/bools in a small file under the host's data folder, shows no
 * help, and has no IGES writer: WriteIGESFile writes nothing and reports failure. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <sys/stat.h>

typedef uint16_t wchar16; /* strings arrive as UTF-16 (LPWStr) */
typedef unsigned char u1bool; /* bools are marshalled as one byte (U1) */
typedef struct { uint32_t a; uint16_t b, c; uint8_t d[8]; } guid_t;

typedef struct
{
  wchar16 *name;
  int version, eol, points, crv_degree, surfaces, polysurfaces, meshes, srf_degree, solids, catia_version;
  double scale, catia_tolsize;
  u1bool hide_dependent, doubles_use_e, no_zeros_t, crv_composite, crv_simplify, crv_fit_rational,
    crv_clamp, crv_parent_label, crv_bezier_knots, crv_dependent_03, srf_simplify, srf_fit_rational,
    srf_clamp, srf_parent_label, srf_bezier_knots, srf_dependent_03, srf_split_closed,
    srf_split_bipolar, srf_force_trimmed;
} iges_options;

static size_t wlen(const wchar16 *s) { size_t n = 0; if (s) while (s[n]) n++; return n; }
static wchar16 *wdup(const wchar16 *s)
{
  size_t n = wlen(s);
  wchar16 *r = malloc((n + 1) * sizeof(wchar16));
  if (s) memcpy(r, s, n * sizeof(wchar16));
  r[n] = 0;
  return r;
}

/* The defaults are those IgesOptions.ReadFromSettings falls back to when nothing is stored. */
iges_options *CreateIgesOptions(void)
{
  iges_options *o = calloc(1, sizeof(iges_options));
  o->name = wdup(NULL);
  o->version = 1; o->eol = 1; o->scale = 1.0; o->points = 116; o->surfaces = 143;
  o->crv_parent_label = 1; o->srf_parent_label = 1; o->catia_tolsize = 100000.0;
  return o;
}
iges_options *CreateIgesOptionsFromIgesOptions(const iges_options *src)
{
  iges_options *o = malloc(sizeof(iges_options));
  *o = *src;
  o->name = wdup(src->name);
  return o;
}
void DeleteIgesOptions(iges_options *o)
{
  if (!o) return;
  free(o->name);
  free(o);
}

/* The host's string object that a StringWrapper points at: one slot holding a NUL-terminated
 * UTF-16 string allocated with malloc (the wrapper frees it), NULL while empty. */
static void set_string_object(void *pString, const wchar16 *value)
{
  wchar16 **slot = (wchar16 **)pString;
  if (!slot) return;
  free(*slot);
  *slot = wdup(value);
}

void IgesOptionsSetName(iges_options *o, const wchar16 *name) { free(o->name); o->name = wdup(name); }
void IgesOptionsGetName(const iges_options *o, void *pString) { set_string_object(pString, o->name); }

#define OPTION(NAME, TYPE, FIELD) \
  void IgesOptionsSet##NAME(iges_options *o, TYPE v) { o->FIELD = v; } \
  TYPE IgesOptionsGet##NAME(const iges_options *o) { return o->FIELD; }
OPTION(Version, int, version)
OPTION(Eol, int, eol)
OPTION(Scale, double, scale)
OPTION(HideDependentObjects, u1bool, hide_dependent)
OPTION(DoublesUseE, u1bool, doubles_use_e)
OPTION(NoZerosInTSection, u1bool, no_zeros_t)
OPTION(PointObjects, int, points)
OPTION(CurveMaxDegree, int, crv_degree)
OPTION(CompositeCurvesAsSingleBsplines, u1bool, crv_composite)
OPTION(SimplifyCurves, u1bool, crv_simplify)
OPTION(FitRationalCurves, u1bool, crv_fit_rational)
OPTION(ClampCurveEndKnots, u1bool, crv_clamp)
OPTION(UseParentLabelOnCurves, u1bool, crv_parent_label)
OPTION(ForceBezierKnotsOnCurves, u1bool, crv_bezier_knots)
OPTION(FlagDependentCurvesAs03, u1bool, crv_dependent_03)
OPTION(Surfaces, int, surfaces)
OPTION(PolySurfaces, int, polysurfaces)
OPTION(Meshes, int, meshes)
OPTION(MaxSurfaceDegree, int, srf_degree)
OPTION(Solids, int, solids)
OPTION(SimplifySurfaces, u1bool, srf_simplify)
OPTION(FitRationalSurfaces, u1bool, srf_fit_rational)
OPTION(ClampSurfaceEndKnots, u1bool, srf_clamp)
OPTION(UseParentLabelOnSurfaces, u1bool, srf_parent_label)
OPTION(ForceBezierKnotsOnSurfaces, u1bool, srf_bezier_knots)
OPTION(FlagDependentSurfacesAs03, u1bool, srf_dependent_03)
OPTION(SplitClosedSurfaces, u1bool, srf_split_closed)
OPTION(SplitBiPolarSurfaces, u1bool, srf_split_bipolar)
OPTION(ForceTrimmedSurfaces, u1bool, srf_force_trimmed)
OPTION(CATIAVersion, int, catia_version)
OPTION(CATIA_TOLSIZE, double, catia_tolsize)

/* What the next write would use: the options and header details pushed last. */
static iges_options *g_write_options;
static struct
{
  wchar16 *author, *org, *sender, *receiver;
  int units;
  double tolerance;
  u1bool notes_in_start_section, render_color_as_iges_color;
} g_header;
static int g_write_calls;

u1bool SetIgesOptions(const iges_options *o)
{
  if (!o) return 0;
  DeleteIgesOptions(g_write_options);
  g_write_options = CreateIgesOptionsFromIgesOptions(o);
  return 1;
}

void IgesHeaderSetDetails(const wchar16 *author, const wchar16 *org, const wchar16 *sender, const wchar16 *receiver,
                          int units, double tolerance, u1bool notes, u1bool render_color)
{
  free(g_header.author); g_header.author = wdup(author);
  free(g_header.org); g_header.org = wdup(org);
  free(g_header.sender); g_header.sender = wdup(sender);
  free(g_header.receiver); g_header.receiver = wdup(receiver);
  g_header.units = units;
  g_header.tolerance = tolerance;
  g_header.notes_in_start_section = notes;
  g_header.render_color_as_iges_color = render_color;
}

/* There is no IGES writer here: nothing is written and the call fails, as a write that cannot be done. */
u1bool WriteIGESFile(const wchar16 *fileName, void *pDoc, const void *pConstWriteOptions)
{
  (void)fileName; (void)pDoc; (void)pConstWriteOptions;
  g_write_calls++;
  return 0;
}

/* Read back what the engine was given (for the tests of the plug-in that pushes it). */
const wchar16 *IgesStandInHeaderAuthor(void) { return g_header.author; }
const wchar16 *IgesStandInWriteOptionsName(void) { return g_write_options ? g_write_options->name : NULL; }
int IgesStandInWriteCalls(void) { return g_write_calls; }

/* The host shows its IGES help page; this host has none. */
void CallIgesHelp(void) { }

/* ---- plug-in profile: lines "{guid}/key=value" (UTF-8, "\n" and "\\" escaped) in
 * <application data>/Host/profile.txt, the host data folder of the RhinoCommon stand-in. */

static char *utf8_from_utf16(const wchar16 *s)
{
  size_t n = wlen(s), k = 0;
  char *r = malloc(n * 3 + 1);
  for (size_t i = 0; i < n; i++)
  {
    uint32_t c = s[i];
    if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
      c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
    if (c < 0x80) r[k++] = (char)c;
    else if (c < 0x800) { r[k++] = (char)(0xC0 | (c >> 6)); r[k++] = (char)(0x80 | (c & 0x3F)); }
    else if (c < 0x10000) { r[k++] = (char)(0xE0 | (c >> 12)); r[k++] = (char)(0x80 | ((c >> 6) & 0x3F)); r[k++] = (char)(0x80 | (c & 0x3F)); }
    else { r[k++] = (char)(0xF0 | (c >> 18)); r[k++] = (char)(0x80 | ((c >> 12) & 0x3F)); r[k++] = (char)(0x80 | ((c >> 6) & 0x3F)); r[k++] = (char)(0x80 | (c & 0x3F)); }
  }
  r[k] = 0;
  return r;
}

static wchar16 *utf16_from_utf8(const char *s)
{
  size_t n = strlen(s), k = 0;
  wchar16 *r = malloc((n + 1) * sizeof(wchar16));
  for (size_t i = 0; i < n;)
  {
    unsigned char b = (unsigned char)s[i];
    uint32_t c; int extra;
    if (b < 0x80) { c = b; extra = 0; }
    else if (b < 0xE0) { c = b & 0x1F; extra = 1; }
    else if (b < 0xF0) { c = b & 0x0F; extra = 2; }
    else { c = b & 0x07; extra = 3; }
    i++;
    for (int j = 0; j < extra && i < n; j++) c = (c << 6) | ((unsigned char)s[i++] & 0x3F);
    if (c >= 0x10000) { c -= 0x10000; r[k++] = (wchar16)(0xD800 + (c >> 10)); r[k++] = (wchar16)(0xDC00 + (c & 0x3FF)); }
    else r[k++] = (wchar16)c;
  }
  r[k] = 0;
  return r;
}

static void profile_path(char *path, size_t size, int create)
{
  const char *config = getenv("XDG_CONFIG_HOME");
  const char *home = getenv("HOME");
  char base[4096];
  if (config && *config) snprintf(base, sizeof base, "%s", config);
  else if (home && *home) snprintf(base, sizeof base, "%s/.config", home);
  else snprintf(base, sizeof base, "/tmp");
  if (create) mkdir(base, 0700);
  snprintf(path, size, "%s/Host", base);
  if (create) mkdir(path, 0700);
  snprintf(path, size, "%s/Host/profile.txt", base);
}

static char *entry_name(guid_t id, const wchar16 *key)
{
  char *k = utf8_from_utf16(key);
  char *r = malloc(strlen(k) + 48);
  sprintf(r, "{%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x}/%s", id.a, id.b, id.c,
          id.d[0], id.d[1], id.d[2], id.d[3], id.d[4], id.d[5], id.d[6], id.d[7], k);
  free(k);
  return r;
}

static char *escape(const char *s)
{
  char *r = malloc(strlen(s) * 2 + 1), *p = r;
  for (; *s; s++)
  {
    if (*s == '\\') { *p++ = '\\'; *p++ = '\\'; }
    else if (*s == '\n') { *p++ = '\\'; *p++ = 'n'; }
    else *p++ = *s;
  }
  *p = 0;
  return r;
}

static char *unescape(const char *s)
{
  char *r = malloc(strlen(s) + 1), *p = r;
  for (; *s; s++)
  {
    if (*s == '\\' && s[1]) { s++; *p++ = (*s == 'n') ? '\n' : *s; }
    else *p++ = *s;
  }
  *p = 0;
  return r;
}

/* The whole file as text (empty when missing); the caller frees it. */
static char *read_profile(void)
{
  char path[4200];
  profile_path(path, sizeof path, 0);
  FILE *f = fopen(path, "rb");
  if (!f) { char *r = malloc(1); r[0] = 0; return r; }
  fseek(f, 0, SEEK_END);
  long n = ftell(f);
  fseek(f, 0, SEEK_SET);
  char *r = malloc((size_t)n + 1);
  size_t got = fread(r, 1, (size_t)n, f);
  r[got] = 0;
  fclose(f);
  return r;
}

/* The stored (unescaped) value of an entry, or NULL; the caller frees it. */
static char *load_value(const char *name)
{
  char *text = read_profile(), *result = NULL;
  size_t len = strlen(name);
  for (char *line = text; line && *line;)
  {
    char *end = strchr(line, '\n');
    if (end) *end = 0;
    if (strncmp(line, name, len) == 0 && line[len] == '=') result = unescape(line + len + 1);
    line = end ? end + 1 : NULL;
  }
  free(text);
  return result;
}

/* Replaces (or adds) the entry and writes the file back. */
static void save_value(const char *name, const char *value)
{
  char *text = read_profile(), path[4200];
  size_t len = strlen(name);
  profile_path(path, sizeof path, 1);
  FILE *f = fopen(path, "wb");
  if (!f) { free(text); return; }
  for (char *line = text; line && *line;)
  {
    char *end = strchr(line, '\n');
    if (end) *end = 0;
    if (!(strncmp(line, name, len) == 0 && line[len] == '=')) fprintf(f, "%s\n", line);
    line = end ? end + 1 : NULL;
  }
  char *escaped = escape(value);
  fprintf(f, "%s=%s\n", name, escaped);
  free(escaped);
  fclose(f);
  free(text);
}

void CRhinoPlugIn_SaveProfileString(guid_t plugInId, const wchar16 *key, const wchar16 *value)
{
  char *name = entry_name(plugInId, key), *v = utf8_from_utf16(value);
  save_value(name, v);
  free(v);
  free(name);
}

void CRhinoPlugIn_SaveProfileBool(guid_t plugInId, const wchar16 *key, u1bool value)
{
  char *name = entry_name(plugInId, key);
  save_value(name, value ? "true" : "false");
  free(name);
}

/* A key never saved gives an empty string. */
void CRhinoPlugIn_LoadProfileString(guid_t plugInId, const wchar16 *key, void *pString)
{
  char *name = entry_name(plugInId, key), *v = load_value(name);
  wchar16 *w = utf16_from_utf8(v ? v : "");
  set_string_object(pString, w);
  free(w);
  free(v);
  free(name);
}

/* A key never saved leaves the caller's value as it was. */
void CRhinoPlugIn_LoadProfileBool(guid_t plugInId, const wchar16 *key, u1bool *value)
{
  char *name = entry_name(plugInId, key), *v = load_value(name);
  if (v && value) *value = strcmp(v, "true") == 0;
  free(v);
  free(name);
}
