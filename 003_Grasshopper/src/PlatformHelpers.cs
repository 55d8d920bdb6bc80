/*
 * Moves files and directories to the recycle bin or trash instead of deleting them outright. On
 * Windows it uses the Visual Basic FileSystem helpers. Elsewhere it calls NSFileManager's trash
 * method through objc_msgSend and falls back to a permanent delete when that method is missing or
 * reports an error.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using MonoMac.Foundation;
using MonoMac.ObjCRuntime;
using Rhino;
using Microsoft.VisualBasic.FileIO;

namespace Grasshopper
{
  public static class PlatformHelpers
  {
    public static void Recycle(this DirectoryInfo dir)
    {
      RecycleDirectory(dir.FullName);
    }
    public static void RecycleDirectory(string dir)
    {
      if (Rhino.Runtime.HostUtils.RunningOnWindows)
      {
        // Recycle on Windows - we cannot seem to access the `trashItemAtURL:resultingItemURL:error:` selector in Catalina
        FileSystem.DeleteDirectory(dir, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
      }
      else if (!TrashItemMac(dir))
      {
        // Directory.Delete without the recursive flag throws if the directory still has contents.
        System.IO.Directory.Delete(dir);
      }
    }

    public static void Recycle(this FileInfo file)
    {
      RecycleFile(file.FullName);
    }
    public static void RecycleFile(string file)
    {
      if (Rhino.Runtime.HostUtils.RunningOnWindows)
      {
        // Recycle on Windows - we cannot seem to access the `trashItemAtURL:resultingItemURL:error:` selector in Catalina
        FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
      }
      else if (!TrashItemMac(file))
      {
        // Reached only when trashing was not possible, so the file is removed permanently.
        System.IO.File.Delete(file);
      }
    }

    static bool TrashItemMac(string item)
    {
      var selector = new Selector ("trashItemAtURL:resultingItemURL:error:");
      if (NSFileManager.DefaultManager.RespondsToSelector(selector))
      {
        var url = NSUrl.FromFilename(item);
        // One pointer-sized unmanaged slot receives the NSError out-parameter; it is zeroed first
        // so that success leaves it null.
        var errorHandle
          = Marshal.AllocHGlobal(IntPtr.Size);
        Marshal.WriteIntPtr(errorHandle, IntPtr.Zero);
        // IntPtr.Zero for resultingItemURL means the new location is not returned. The bool result
        // is discarded, and success is judged from the error slot alone.
        Messaging.bool_objc_msgSend_IntPtr_IntPtr_IntPtr(NSFileManager.DefaultManager.Handle, selector.Handle, url.Handle, IntPtr.Zero, errorHandle);
        var nserr = Runtime.GetNSObject<NSError>(Marshal.ReadIntPtr(errorHandle));
        // The slot is freed after its pointer has been read into an NSError, so no unmanaged
        // memory outlives the call.
        Marshal.FreeHGlobal(errorHandle);
        return nserr == null;
      }
      return false;
    }
  }
}
