using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// Loads a set of files by relative path: from persistentDataPath (downloaded or unpacked
    /// files), else from the shipped Resources, else downloads GameState.DL_URL + path into
    /// persistentDataPath. Add puts a path at the selected number; SetSelect then picks the entry
    /// GetMaterial/GetAudio give.
    /// </summary>
    public class NAFileMng
    {
        private static readonly string[] EXT = { ".png", ".jpg", ".wav", ".ogg", ".mp3" };

        private class Entry
        {
            public string path;
            public bool load;           // asked for by LoadStart and not yet done
            public bool local;          // no download
            public WWW www;
            public byte[] data;
            public Object obj;          // a shipped resource
            public Material mat;
            public AudioClip clip;
        }

        private Dictionary<int, Entry> m_list = new Dictionary<int, Entry>();
        private int m_select = 0;
        private bool m_error = false;
        private string m_errorFile = string.Empty;

        public void SetSelect(int no)
        {
            m_select = no;
        }

        /// <summary>Puts path at the selected number and selects the next one.</summary>
        public void Add(string path)
        {
            Entry e;
            if (!m_list.TryGetValue(m_select, out e) || e.path != path)
            {
                e = new Entry();
                e.path = path;
                m_list[m_select] = e;
            }
            m_select++;
        }

        /// <summary>
        /// Starts loading the entries from number start on that are not loaded yet. bLocal: the
        /// files must already be on the device (no download).
        /// </summary>
        public void LoadStart(bool bLocal = false, int start = 0)
        {
            m_error = false;
            m_errorFile = string.Empty;
            foreach (KeyValuePair<int, Entry> kv in m_list)
            {
                if (kv.Key >= start && kv.Value.data == null && kv.Value.obj == null)
                {
                    kv.Value.load = true;
                    kv.Value.local = bLocal;
                }
            }
        }

        public void Proc()
        {
            foreach (Entry e in m_list.Values)
            {
                if (e.load == false) continue;
                if (e.www == null)
                {
                    string file = LocalFile(e.path);
                    if (file != null)
                    {
                        e.data = File.ReadAllBytes(file);
                        e.load = false;
                    }
                    else if ((e.obj = Resources.Load(e.path)) != null)
                    {
                        e.load = false;
                    }
                    else if (e.local)
                    {
                        Error(e, "file not found: " + e.path);
                    }
                    else
                    {
                        e.www = new WWW(GameState.DL_URL + e.path);
                    }
                }
                else if (e.www.isDone)
                {
                    if (string.IsNullOrEmpty(e.www.error))
                    {
                        string file = Application.persistentDataPath + "/" + e.path;
                        Directory.CreateDirectory(Path.GetDirectoryName(file));
                        File.WriteAllBytes(file, e.www.bytes);
                        e.data = e.www.bytes;
                        e.load = false;
                    }
                    else
                    {
                        Error(e, "download error: " + e.www.url + " " + e.www.error);
                    }
                    e.www = null;
                }
            }
        }

        /// <summary>true when nothing is loading.</summary>
        public bool EndFlg()
        {
            foreach (Entry e in m_list.Values)
            {
                if (e.load) return false;
            }
            return true;
        }

        public bool ErrorFlg()
        {
            return m_error;
        }

        /// <summary>The path of the file that failed.</summary>
        public string ErrorFile()
        {
            return m_errorFile;
        }

        public Material GetMaterial()
        {
            Entry e;
            if (!m_list.TryGetValue(m_select, out e)) return null;
            if (e.mat == null)
            {
                Texture2D tex = e.obj as Texture2D;
                if (tex == null)
                {
                    tex = new Texture2D(2, 2);
                    tex.name = Path.GetFileName(e.path);
                    if (e.data != null) tex.LoadImage(e.data);
                }
                e.mat = new Material(Shader.Find("Unlit/Transparent"));
                e.mat.mainTexture = tex;
                e.mat.name = tex.name;
            }
            return e.mat;
        }

        public AudioClip GetAudio()
        {
            Entry e;
            if (!m_list.TryGetValue(m_select, out e)) return null;
            if (e.clip == null)
            {
                e.clip = e.obj as AudioClip;
                if (e.clip == null) e.clip = AudioClip.FromBytes(Path.GetFileName(e.path), e.data);
            }
            return e.clip;
        }

        /// <summary>Whether persistentDataPath holds path with the extension of kind (4 header, 5 script).</summary>
        public bool CheckFile(string path, int kind)
        {
            string ext = kind == 4 ? ".dat" : kind == 5 ? ".nasb" : string.Empty;
            return File.Exists(Application.persistentDataPath + "/" + path + ext);
        }

        public bool CheckDir(string path)
        {
            return Directory.Exists(Application.persistentDataPath + "/" + path);
        }

        public void Release()
        {
            m_list.Clear();
            m_select = 0;
        }

        private void Error(Entry e, string msg)
        {
            NADebug.Log(msg);
            e.load = false;
            m_error = true;
            m_errorFile = e.path;
        }

        /// <summary>The file under persistentDataPath for path, as it is or with a known extension.</summary>
        private static string LocalFile(string path)
        {
            string file = Application.persistentDataPath + "/" + path;
            if (File.Exists(file)) return file;
            for (int i = 0; i < EXT.Length; i++)
            {
                if (File.Exists(file + EXT[i])) return file + EXT[i];
            }
            return null;
        }
    }
}
