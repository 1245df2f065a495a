/*
 * Reads and writes files under a base path by plain string concatenation, so the path needs its
 * trailing separator, as in "Data/" + "LevelTable.txt". Reading a missing file throws, and writing
 * first creates the folder returned by Utils.FilePathHelper.GetPath.
 */
using System;
using System.IO;

namespace DataBaseLib
{
    public class SystemResourceLoader : IResourceLoader
    {
        private readonly string Path;

        public SystemResourceLoader(string path)
        {
            Path = path;
        }

        public bool Exists(string file)
        {
            return File.Exists(Path + file);
        }
        
        public string ReadAllText(string file)
        {
            if (File.Exists(Path + file))
                return File.ReadAllText(Path + file);

            throw new Exception(string.Format("File '{0}' not found", Path + file));
        }
        
        public byte[] ReadAllBytes(string file)
        {
            if (File.Exists(Path + file))
                return File.ReadAllBytes(Path + file);

            throw new Exception(string.Format("File '{0}' not found", Path + file));
        }
        
        public void WriteAllText(string path, string contents)
        {
            string file = Path + path;
            Directory.CreateDirectory(Utils.FilePathHelper.GetPath(file));
            File.WriteAllText(file, contents);
        }
    }
}
