using System.Text;
using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// Reads a header file from persistentDataPath: UTF-8 text, one "key=value" a line.
    /// A drama-CD header names its audio file: "file=cd/sound/YKRcd01.wav".
    /// </summary>
    public class HeaderLoad
    {
        public enum Type
        {
            CD,
        }

        public class CDHeader
        {
            public string file = string.Empty;    // the audio file, relative to persistentDataPath
        }

        private NAFile m_file = null;
        private CDHeader m_cd = new CDHeader();
        private bool m_end = false;

        public void LoadFile(Type type, string path)
        {
            m_end = false;
            m_cd = new CDHeader();
            m_file = new NAFile();
            m_file.LocalNet(Application.persistentDataPath + "/" + path, path);
        }

        public void Proc()
        {
            // Does nothing before LoadFile or while the read is still going.
            if (m_file == null || m_file.ConectState() == false) return;
            if (m_file.GetByteData() != null)
            {
                foreach (string line in Encoding.UTF8.GetString(m_file.GetByteData()).Split('\n'))
                {
                    int i = line.IndexOf('=');
                    // Only the "file" key is kept. A line with no '=' or starting with '=' is
                    // skipped, the trims drop the '\r' of CRLF lines, and a later "file" line
                    // wins.
                    if (i > 0 && line.Substring(0, i).Trim() == "file") m_cd.file = line.Substring(i + 1).Trim();
                }
            }
            // A read with no data still ends, and CD().file is then left empty.
            m_file.Release();
            m_file = null;
            m_end = true;
        }

        public bool EndFlg()
        {
            return m_end;
        }

        public CDHeader CD()
        {
            return m_cd;
        }

        public void Release()
        {
            m_file = null;
        }
    }
}
