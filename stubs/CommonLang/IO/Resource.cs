// Stand-in for CommonLang.IO.Resource (the maker's utility library): loads packed ("mpq:///") and plain files.
using System;
using System.IO;

namespace CommonLang.IO
{
    /// <summary>
    /// "mpq:///x" and paths that are not an existing file are read from Root/x. Root defaults to
    /// 002_Talnenia/Assets/StreamingAssets of the repository found above AppContext.BaseDirectory
    /// (the folder holding Talnenia.sln); the caller may set another.
    /// </summary>
    public static partial class Resource
    {
        public const string MPQ_PREFIX = "mpq://";

        private static string sRoot;

        public static string Root
        {
            get
            {
                if (sRoot == null)
                {
                    string repo = FindRepoRoot();
                    sRoot = repo == null
                        ? Path.Combine(AppContext.BaseDirectory, "StreamingAssets")
                        : Path.Combine(repo, "002_Talnenia", "Assets", "StreamingAssets");
                }
                return sRoot;
            }
            set { sRoot = value; }
        }

        /// <summary>The folder above AppContext.BaseDirectory that holds Talnenia.sln, or null.</summary>
        public static string FindRepoRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null)
            {
                if (File.Exists(Path.Combine(dir.FullName, "Talnenia.sln")))
                {
                    return dir.FullName;
                }
                dir = dir.Parent;
            }
            return null;
        }

        /// <summary>The file path that path names: mpq paths under Root, others with '/' separators and ".." folded.</summary>
        public static string FormatPath(string path)
        {
            if (path == null)
            {
                return null;
            }
            if (path.StartsWith(MPQ_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                return UnderRoot(path.Substring(MPQ_PREFIX.Length));
            }
            string p = path.Replace('\\', '/');
            if (Path.IsPathRooted(p))
            {
                p = Path.GetFullPath(p).Replace('\\', '/');
            }
            return p;
        }

        private static string UnderRoot(string relative)
        {
            string rel = relative.Replace('\\', '/').TrimStart('/');
            return Path.GetFullPath(Path.Combine(Root, rel)).Replace('\\', '/');
        }

        /// <summary>The file that path names: an existing file as given, else the same path under Root.</summary>
        public static string Locate(string path)
        {
            if (path == null)
            {
                return null;
            }
            if (!path.StartsWith(MPQ_PREFIX, StringComparison.OrdinalIgnoreCase))
            {
                string p = FormatPath(path);
                if (File.Exists(p))
                {
                    return p;
                }
                return UnderRoot(path);
            }
            return FormatPath(path);
        }

        /// <summary>The bytes of the file, or null when it is missing or unreadable.</summary>
        public static byte[] LoadData(string path)
        {
            try
            {
                string file = Locate(path);
                return File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The text of the file (UTF-8, byte-order mark honoured), or null when it is missing.</summary>
        public static string LoadAllText(string path)
        {
            try
            {
                string file = Locate(path);
                return File.Exists(file) ? File.ReadAllText(file) : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
