namespace GH_IO.Serialization;

/// <summary>
/// The kind of value an archive item holds. The numbers are the type codes written into files, so
/// an existing member never changes its number.
/// </summary>
public enum GH_Types
{
  unset = 0,
  gh_bool = 1,
  gh_byte = 2,
  gh_int32 = 3,
  gh_int64 = 4,
  gh_single = 5,
  gh_double = 6,
  gh_decimal = 7,
  gh_date = 8,
  gh_guid = 9,
  gh_string = 10,
  gh_path = 11,
  gh_bytearray = 20,
  gh_drawing_bitmap = 30,
  gh_drawing_point = 31,
  gh_drawing_pointf = 32,
  gh_drawing_size = 33,
  gh_drawing_sizef = 34,
  gh_drawing_rectangle = 35,
  gh_drawing_rectanglef = 36,
  gh_drawing_color = 37,
  gh_point2d = 50,
  gh_point3d = 51,
  gh_point4d = 52,
  gh_interval1d = 60,
  gh_interval2d = 61,
  gh_line = 70,
  gh_plane = 71,
  gh_boundingbox = 72,
  gh_version = 80,
}
