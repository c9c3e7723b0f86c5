using System;
using System.IO;
using System.Threading.Tasks;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// Downloads a zip pack and unpacks it over persistentDataPath (the zip's paths are relative
    /// to it). Progress() runs to 100 while downloading, ZipFlg() is true while unpacking and
    /// EndFlg() once the files are in.
    /// </summary>
    public class NAFileUpData
    {
        private WWW m_www = null;
        private string m_zipFile = string.Empty;
        private bool m_delete = true;
        private float m_progress = 0;
        private volatile bool m_zip = false;
        private volatile bool m_end = false;

        /// <summary>Starts the download. bDelete: remove the zip file once it is unpacked.</summary>
        public void LoadZipStart(string url, bool bDelete = true)
        {
            m_delete = bDelete;
            m_zipFile = Application.persistentDataPath + "/" + Path.GetFileName(new Uri(url).AbsolutePath);
            m_progress = 0;
            m_zip = false;
            m_end = false;
            m_www = new WWW(url);
        }

        public void Proc()
        {
            if (m_www == null) return;
            if (m_www.isDone == false)
            {
                m_progress = Math.Min(m_www.progress * 100f, 99f);
                return;
            }
            if (string.IsNullOrEmpty(m_www.error))
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllBytes(m_zipFile, m_www.bytes);
                m_progress = 100;
                m_zip = true;
                Task.Run(UnZip);
            }
            else
            {
                NADebug.Log("download error: " + m_www.url + " " + m_www.error);
            }
            m_www = null;
        }

        private void UnZip()
        {
            try
            {
                new FastZip().ExtractZip(m_zipFile, Application.persistentDataPath, null);
                if (m_delete) File.Delete(m_zipFile);
                m_end = true;
            }
            catch (Exception e)
            {
                NADebug.Log("unzip error: " + m_zipFile + " " + e.Message);
            }
            m_zip = false;
        }

        /// <summary>0 to 100; 100 once the zip has arrived.</summary>
        public float Progress()
        {
            return m_progress;
        }

        public bool ZipFlg()
        {
            return m_zip;
        }

        public bool EndFlg()
        {
            return m_end;
        }

        /// <summary>Stops waiting for the download; an unpack already begun still finishes.</summary>
        public void DLCancel()
        {
            m_www = null;
        }

        public void Release()
        {
            DLCancel();
        }
    }
}
