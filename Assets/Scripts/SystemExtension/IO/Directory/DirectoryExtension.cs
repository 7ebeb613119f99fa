/*
 * Recursively copies a directory tree. If the destination already exists, it is deleted first, or
 * an exception is thrown when overwrite is false. CopyDirectory clears the target, and
 * CopyDirectoryInternal recreates it, copies the source directory's attributes and its files, then
 * recurses into each subdirectory through CopyDirectory.
 */
using System;
using System.IO;

namespace SystemExtension.IO.Directory
{
  public static class DirectoryExtension
  {
    public static void CopyDirectory(string sourceDirName, string destDirName, bool overwrite = true)
    {
      if (System.IO.Directory.Exists(destDirName))
      {
        if (!overwrite)
          throw new Exception("Destination Directory Exists.");
        System.IO.Directory.Delete(destDirName, true);
      }
      CopyDirectoryInternal(sourceDirName, destDirName);
    }

    private static void CopyDirectoryInternal(string sourceDirName, string destDirName)
    {
      System.IO.Directory.CreateDirectory(destDirName);
      // Path.Combine returns sourceDirName unchanged when it is already rooted, so only relative
      // paths are resolved against the current directory.
      sourceDirName = Path.Combine(System.IO.Directory.GetCurrentDirectory(), sourceDirName);
      File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
      if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar)
        destDirName += Path.DirectorySeparatorChar;
      string[] filenames = System.IO.Directory.GetFiles(sourceDirName);
      for (int index = 0; index < filenames.Length; ++index)
      {
        string sourceFileName = filenames[index];
        string fileName = Path.GetFileName(sourceFileName);
        File.Copy(sourceFileName, destDirName + fileName, true);
      }
      string[] directories = System.IO.Directory.GetDirectories(sourceDirName);
      for (int index = 0; index < directories.Length; ++index)
      {
        string sourceSubDirName = directories[index];
        string fileName = Path.GetFileName(sourceSubDirName);
        // The recursive call uses the default overwrite of true.
        CopyDirectory(sourceSubDirName, destDirName + fileName);
      }
    }
  }
}
