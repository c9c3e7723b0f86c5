using System.IO;
using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// One file: a download (LoadConnect) or a read from the device (LocalNet). Poll ConectState
    /// until it is true, then Error() is "" when the data is there.
    /// </summary>
    public class NAFile
    {
        private WWW m_www = null;
        private byte[] m_data = null;
        private string m_error = string.Empty;
        private string m_name = string.Empty;
        private bool m_end = false;

        /// <summary>Starts the download of url.</summary>
        public void LoadConnect(string url)
        {
            m_name = Path.GetFileNameWithoutExtension(url);
            m_www = new WWW(url);
        }

        /// <summary>Reads the file at path; name names it in the log.</summary>
        public void LocalNet(string path, string name)
        {
            m_name = name;
            if (File.Exists(path))
            {
                m_data = File.ReadAllBytes(path);
            }
            else
            {
                m_error = "file not found: " + path;
                NADebug.Log(m_error);
            }
            m_end = true;
        }

        /// <summary>true once the file has arrived or failed.</summary>
        public bool ConectState()
        {
            if (m_end == false && m_www != null && m_www.isDone)
            {
                m_data = m_www.bytes;
                m_error = m_www.error ?? string.Empty;
                if (m_error.Length > 0) NADebug.Log("download error: " + m_www.url + " " + m_error);
                m_www = null;
                m_end = true;
            }
            return m_end;
        }

        public string Error()
        {
            return m_error;
        }

        public byte[] GetByteData()
        {
            return m_data;
        }

        public Texture2D GetImageData()
        {
            Texture2D tex = new Texture2D(2, 2);
            tex.name = m_name;
            if (m_data != null) tex.LoadImage(m_data);
            return tex;
        }

        /// <summary>A material drawing tex; bAlpha picks the transparent shader.</summary>
        public Material LoadMaterial(Texture2D tex, bool bAlpha)
        {
            Material mat = new Material(Shader.Find(bAlpha ? "Unlit/Transparent" : "Unlit/Texture"));
            mat.mainTexture = tex;
            mat.name = tex.name;
            return mat;
        }

        /// <summary>A material of a shipped texture (Resources).</summary>
        public Material LoadMaterial(string path)
        {
            Texture2D tex = Resources.Load<Texture2D>(path);
            if (tex == null)
            {
                NADebug.Log("texture not found: " + path);
                tex = new Texture2D(2, 2);
                tex.name = Path.GetFileName(path);
            }
            return LoadMaterial(tex, true);
        }

        public void Release()
        {
            m_www = null;
            m_data = null;
        }
    }
}
