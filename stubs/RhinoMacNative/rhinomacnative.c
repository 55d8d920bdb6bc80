/* Stand-in for the Mac host's native side of the stacked dialogs (the entry points the host program
 * exports and that 018_RhinoMac declares with DllImport("__Internal")); the host is not part of this
 * project. A Mono dllmap beside RhinoMac.dll points "__Internal" at this library. It keeps the procs
 * that StackedDialogPageService.SetHooks hands over and prints each page appended to the options or
 * document-properties window. For the host example it runs those two windows as the native side
 * does: it calls the window's add proc, sends Show, IsVisible and Hide to each page appended, and
 * Delete on closing, printing each reply. It shows nothing. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef void (*app_add_proc)(void);
typedef void (*doc_add_proc)(uint32_t document_serial_number);
typedef void (*object_add_proc)(uint32_t document_serial_number, void *controller);
typedef int (*message_proc)(uint32_t page_serial_number, int message);

/* The messages as StackedDialogPageService numbers them. */
enum { app_delete = 0, app_show = 1, app_is_visible = 2, app_hide = 3 };
enum { doc_delete = 0, doc_show = 1, doc_is_visible = 2, doc_hide = 6 };

static app_add_proc g_app_add;
static message_proc g_app_message;
static doc_add_proc g_doc_add;
static message_proc g_doc_message;
static object_add_proc g_object_add;
static message_proc g_object_message;

void RUI_SetAppPreferencesControllerAddProc(app_add_proc proc) { g_app_add = proc; }
void RUI_SetAppPreferencesControllerMessageProc(message_proc proc) { g_app_message = proc; }
void RUI_SetDocPreferencesControllerAddProc(doc_add_proc proc) { g_doc_add = proc; }
void RUI_SetDocPreferencesControllerMessageProc(message_proc proc) { g_doc_message = proc; }
void RUI_SetObjetPropertiesControllerAddProc(object_add_proc proc) { g_object_add = proc; }
void RUI_SetObjectPropertiesControllerMessageProc(message_proc proc) { g_object_message = proc; }

/* The pages appended to the window that is open. */
static uint32_t *g_pages;
static int g_page_count;

static void append_page(const char *window, uint32_t serial_number, const char *title, const char *type_name)
{
  g_pages = realloc(g_pages, (g_page_count + 1) * sizeof(uint32_t));
  g_pages[g_page_count++] = serial_number;
  printf("%s: page %u \"%s\" (%s) appended\n", window, serial_number, title ? title : "", type_name ? type_name : "");
  fflush(stdout);
}

void RUI_AppendViewToAppPreferencesController(uint32_t page_serial_number, const char *page_title, const char *type_name, void *icon, void *view)
{
  append_page("Options", page_serial_number, page_title, type_name);
}

void RUI_AppendViewToDocPreferencesController(uint32_t document_serial_number, uint32_t page_serial_number, const char *page_title, const char *type_name, void *icon, void *view)
{
  char window[48];
  snprintf(window, sizeof window, "Document %u Properties", document_serial_number);
  append_page(window, page_serial_number, page_title, type_name);
}

static void send(const char *window, message_proc proc, uint32_t serial_number, const char *name, int message)
{
  printf("%s: page %u %s -> %d\n", window, serial_number, name, proc(serial_number, message));
  fflush(stdout);
}

/* Shows each page appended by the window's add proc, then closes the window. */
static void run_window(const char *window, message_proc proc, int show, int is_visible, int hide, int delete)
{
  int i;
  if (g_page_count == 0)
  {
    printf("%s: no plug-in appended a page\n", window);
    fflush(stdout);
  }
  for (i = 0; i < g_page_count; i++)
  {
    send(window, proc, g_pages[i], "Show", show);
    send(window, proc, g_pages[i], "IsVisible", is_visible);
    send(window, proc, g_pages[i], "Hide", hide);
  }
  for (i = 0; i < g_page_count; i++)
    send(window, proc, g_pages[i], "Delete", delete);
  g_page_count = 0;
}

/* The host example's Options command: the application's preferences window. */
void RUI_RunAppPreferencesWindow(void)
{
  g_page_count = 0;
  if (g_app_add) g_app_add();
  run_window("Options", g_app_message, app_show, app_is_visible, app_hide, app_delete);
}

/* The host example's DocumentProperties command: the properties window of that document. */
void RUI_RunDocPreferencesWindow(uint32_t document_serial_number)
{
  char window[48];
  snprintf(window, sizeof window, "Document %u Properties", document_serial_number);
  g_page_count = 0;
  if (g_doc_add) g_doc_add(document_serial_number);
  run_window(window, g_doc_message, doc_show, doc_is_visible, doc_hide, doc_delete);
}
