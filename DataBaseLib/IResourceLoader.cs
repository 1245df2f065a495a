/*
 * Abstracts file access by path: existence checks, text and byte reads, and text writes.
 */
namespace DataBaseLib
{
    public interface IResourceLoader
    {
        bool Exists(string path);
        string ReadAllText(string path);
        byte[] ReadAllBytes(string file);
        void WriteAllText(string path, string contents);
    }
}
