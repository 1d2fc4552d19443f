/*
 * Static helpers that read and write text files under Unity's streaming assets and persistent data
 * folders. Each method turns backslashes into forward slashes and joins the relative path to the
 * base folder with "/". When the file is missing, reads log the full path and return an empty
 * string, which DataPrefs.Init treats as "no save".
 */
using System;
using UnityEngine;
using System.IO;

namespace Melnolix
{
    public class FileInfo
    {
        public FileInfo() { }

        public static string NormalizePath(string fullPath)
        {
            // Example: "Saves\\a.txt" becomes "Saves/a.txt".
            return fullPath.Replace('\\', '/');
        }

        public static string GetStreamAssetsPath()
        {
            string path = Application.streamingAssetsPath;
            return path;
        }

        public static string GetPersistentDataPath()
        {
            string path = Application.persistentDataPath;
            return path;
        }

        public static string ReadFromStreamPath(string path)
        {
            path = NormalizePath(path);
            string finalPath = GetStreamAssetsPath() + "/" + path;

            if (!File.Exists(finalPath))
            {
                Log.Inst.Error(" finalPath = " + finalPath);
                return string.Empty;
            }

            string content = File.ReadAllText(finalPath);
            return content;
        }

        public static string ReadFromDataPath(string path)
        {
            path = NormalizePath(path);
            string finalPath = GetPersistentDataPath() + "/" + path;

            if (!File.Exists(finalPath))
            {
                Log.Inst.Error(" finalPath = " + finalPath);
                return string.Empty;
            }

            string content = File.ReadAllText(finalPath);
            return content;
        }

        public static void WriteDataPath(string path, string content)
        {
            path = NormalizePath(path);
            string finalPath = GetPersistentDataPath() + "/" + path;
            // StreamWriter creates the file or overwrites an existing one, but throws if the
            // folder in the path does not exist.
            StreamWriter sw = new StreamWriter(finalPath);
            sw.Write(content);
            sw.Close();
        }
    }
}
