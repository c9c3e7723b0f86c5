using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using PrileLin;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>Save data and downloads, each test in a save folder of its own.</summary>
    public class FilesTests : IDisposable
    {
        /// <summary>
        /// A folder of its own per test, so saves never carry over between tests.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "milalia_files_" + Guid.NewGuid().ToString("N"));
        private readonly HttpListener m_http = new HttpListener();
        private readonly string m_url;
        private byte[] m_zip;

        public FilesTests()
        {
            UnityEngine.Application.persistentDataPath = m_dir;
            NAFileSave.Inst().Release();
            // HttpListener needs a fixed port in its prefix, so a free one is taken from a
            // TcpListener and released first.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            m_url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port + "/";
            l.Stop();
            m_http.Prefixes.Add(m_url);
            m_http.Start();
            // Background, so a serving thread never keeps the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            // Closing makes GetContext throw, which ends Serve.
            m_http.Close();
            NAFileSave.Inst().Release();
            if (Directory.Exists(m_dir)) Directory.Delete(m_dir, true);
        }

        /// <summary>Serves /pack/voice.zip (the test's zip) and /movie/op; anything else is 404.</summary>
        private void Serve()
        {
            while (m_http.IsListening)
            {
                HttpListenerContext c;
                // The catch is the normal way out once the listener is closed.
                try { c = m_http.GetContext(); } catch { return; }
                string path = c.Request.Url.AbsolutePath;
                byte[] body = path == "/pack/voice.zip" ? m_zip : path == "/movie/op" ? new byte[] { 1, 2, 3 } : null;
                c.Response.StatusCode = body == null ? 404 : 200;
                if (body != null) c.Response.OutputStream.Write(body, 0, body.Length);
                c.Response.Close();
            }
        }

        private static void Wait(Func<bool> done)
        {
            // At most 500 × 10 ms = 5 s; callers assert on the state afterwards.
            for (int i = 0; i < 500 && !done(); i++) Thread.Sleep(10);
        }

        [Fact]
        public void SaveSurvivesRestart()
        {
            // A fresh install: defaults, and a story never saved is marked unused (flg 255).
            NAFileSave.Inst().LoadInit();
            Assert.Equal(URLDefine.APP_VER, NAFileSave.Inst().Version().app);
            NAFileSave.Inst().ScriptLoad("GJ_ST00001");
            Assert.Equal(255, NAFileSave.Inst().ScriptSave().scriptData.flg);

            NAFileSave.Inst().Version().sno = "abc";
            NAFileSave.Inst().FileSave(NAFileSave.Type.Version);
            NAFileSave.Inst().ClerInfo().Add(7);
            NAFileSave.Inst().FileSave(NAFileSave.Type.CLER_INFO);
            NAFileSave.Inst().VersionList().cd.Add(new FileData() { name = "YKRvo01", ver = "3" });
            NAFileSave.Inst().VersionListSave();
            ScriptPlayData data = new ScriptPlayData() { flg = 1, No = 2, Part = 3, finish = true, label = "GJ_ST00001" };
            NAFileSave.Inst().ScriptSave().scriptData = data;
            NAFileSave.Inst().ScriptSave().param.sel.Add(1);
            NAFileSave.Inst().ScriptSave("GJ_ST00001");
            NAFileSave.Inst().ScriptMemoryLoad("GJ_ST00001");
            NAFileSave.Inst().addRoute(2, 1);
            NAFileSave.Inst().addMemories(1);
            NAFileSave.Inst().ScriptMemorySave("GJ_ST00001");

            // Release then LoadInit stands for a restart: everything below must come back from
            // disk.
            NAFileSave.Inst().Release();
            NAFileSave.Inst().LoadInit();

            Assert.Equal("abc", NAFileSave.Inst().Version().sno);
            Assert.Equal(new int[] { 7 }, NAFileSave.Inst().ClerInfo());
            Assert.Equal("3", NAFileSave.Inst().VersionList().cd[0].ver);
            Assert.True(NAFileSave.Inst().isStoryFinish("GJ_ST00001"));
            Assert.Equal(2, NAFileSave.Inst().getNo());
            Assert.Equal(3, NAFileSave.Inst().getPart());
            NAFileSave.Inst().ScriptLoad("GJ_ST00011");
            NAFileSave.Inst().PrevScriptLoad("GJ_ST00001");
            Assert.Equal(new int[] { 1 }, NAFileSave.Inst().ScriptSave().param.sel);
            NAFileSave.Inst().ScriptMemoryLoad("GJ_ST00001");
            Assert.True(NAFileSave.Inst().isExistRoute(2, 1));
            // Only route (2, 1) was added.
            Assert.False(NAFileSave.Inst().isExistRoute(2, 0));
            Assert.Equal(1, NAFileSave.Inst().getMemories());
        }

        [Fact]
        public void VoicePackDownloadsUnpacksAndPlays()
        {
            // The voice scenes' path: the pack arrives, its header names the audio, the audio loads
            // from the device.
            MemoryStream ms = new MemoryStream();
            using (ZipOutputStream zip = new ZipOutputStream(ms))
            {
                zip.PutNextEntry(new ZipEntry("cd/header/YKRvo01.dat"));
                byte[] head = Encoding.UTF8.GetBytes("file=cd/sound/YKRvo01.wav\n");
                zip.Write(head, 0, head.Length);
                zip.PutNextEntry(new ZipEntry("cd/sound/YKRvo01.wav"));
                // A 44-byte header then 8000 data bytes; at a byte rate of 8000 per second that is
                // the 1-second length asserted at the end.
                byte[] wav = new byte[44 + 8000];
                Encoding.ASCII.GetBytes("RIFF").CopyTo(wav, 0);
                Encoding.ASCII.GetBytes("WAVEfmt ").CopyTo(wav, 8);
                BitConverter.GetBytes(16).CopyTo(wav, 16);
                BitConverter.GetBytes((short)1).CopyTo(wav, 22);
                BitConverter.GetBytes(8000).CopyTo(wav, 24);
                BitConverter.GetBytes(8000).CopyTo(wav, 28);
                Encoding.ASCII.GetBytes("data").CopyTo(wav, 36);
                BitConverter.GetBytes(8000).CopyTo(wav, 40);
                zip.Write(wav, 0, wav.Length);
            }
            m_zip = ms.ToArray();

            NAFileMng mng = new NAFileMng();
            // Nothing is on the device before the pack is unpacked.
            Assert.False(mng.CheckFile("cd/header/YKRvo01", 4));

            NAFileUpData up = new NAFileUpData();
            up.LoadZipStart(m_url + "pack/voice.zip");
            Wait(() => { up.Proc(); return up.EndFlg(); });
            Assert.True(up.EndFlg());
            Assert.Equal(100, (int)up.Progress());
            Assert.True(mng.CheckFile("cd/header/YKRvo01", 4));
            // The zip itself is not left in the save folder after unpacking.
            Assert.False(File.Exists(Path.Combine(m_dir, "voice.zip")));

            HeaderLoad header = new HeaderLoad();
            header.LoadFile(HeaderLoad.Type.CD, "cd/header/YKRvo01.dat");
            header.Proc();
            Assert.True(header.EndFlg());
            mng.SetSelect(3);
            mng.Add(header.CD().file);
            mng.LoadStart(true, 3);
            mng.Proc();
            Assert.True(mng.EndFlg());
            mng.SetSelect(3);
            Assert.Equal(1f, mng.GetAudio().length);
        }

        [Fact]
        public void MissingFileIsFetchedOrReported()
        {
            // Downloads are fetched from DL_URL plus the file's path, here this test's server.
            GameState.DL_URL = m_url;
            NAFileMng mng = new NAFileMng();
            mng.Add("movie/op");
            mng.LoadStart(false);
            Wait(() => { mng.Proc(); return mng.EndFlg(); });
            Assert.False(mng.ErrorFlg());
            // Saved under the save folder at the same relative path.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(m_dir, "movie/op")));
            Assert.True(mng.CheckDir("movie"));

            // A file the host does not have is reported by path; a local-only load never downloads.
            mng.Add("Texture/none");
            mng.LoadStart(false, 1);
            Wait(() => { mng.Proc(); return mng.EndFlg(); });
            Assert.True(mng.ErrorFlg());
            // The failing file is reported by its path.
            Assert.Equal("Texture/none", mng.ErrorFile());
            mng.SetSelect(2);
            mng.Add("cd/sound/none");
            mng.LoadStart(true, 2);
            // A local-only load downloads nothing, so one Proc is enough to end it.
            mng.Proc();
            Assert.True(mng.EndFlg());
            Assert.Equal("cd/sound/none", mng.ErrorFile());
        }
    }
}
