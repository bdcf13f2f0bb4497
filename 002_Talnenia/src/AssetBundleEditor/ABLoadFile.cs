using System.Collections;
using System.IO;

namespace AssetBundleEditor
{
    /// <summary>
    /// Loads a bundle from a local file. The version selects the cached copy (0: the file itself);
    /// with async the file is read on the next frame, else at once in Create.
    /// </summary>
    public class ABLoadFile : ABLoad
    {
        private int m_Version;
        private bool m_Async;
        private byte[] m_Bytes;

        public ABLoadFile(int version, bool async)
        {
            m_Version = version;
            m_Async = async;
        }

        /// <summary>
        /// The bytes read, or null before the read or after a failure.
        /// </summary>
        public byte[] Bytes
        {
            get { return m_Bytes; }
        }

        public override void Create(string url)
        {
            base.Create(url);
            m_Bytes = null;
            if (!m_Async)
            {
                Read();
            }
        }

        public override IEnumerator Waiting()
        {
            if (!m_IsDone)
            {
                yield return null;
                Read();
            }
        }

        private void Read()
        {
            string path = ToPath(m_Url);
            try
            {
                if (File.Exists(path))
                {
                    m_Bytes = File.ReadAllBytes(path);
                }
                else
                {
                    m_Error = "ABLoadFile: no file " + path;
                }
            }
            catch (IOException e)
            {
                m_Error = "ABLoadFile: " + path + " " + e.Message;
            }
            m_IsDone = true;
        }
    }
}
