// Stand-in for the game's download host (URLDefine.BASE_URL and the URLs the server hands out) and its
// banner host: serves the files under data/files/, builds a zip pack on the fly from a folder there
// ("<folder>.zip", or "<a>+<b>.zip" for two folders in one pack), and makes the placeholder media in
// code: a zero-byte .png or extension-less file is served as a blank PNG (under sound/: a short silent
// WAV), a zero-byte .wav as a silent WAV; the game's art under Texture/ that the folder lacks, and a
// banner the master data names, are blank PNGs (missing art is a blank placeholder).
using System;
using System.IO;
using System.IO.Compression;
using System.Text.Json.Nodes;

namespace GameServer
{
    public static class Files
    {
        /// <summary>data/files/, the download host's root folder.</summary>
        public static string Root { get { return Path.Combine(Store.DataDir, "files"); } }

        /// <summary>One file or zip pack by its path under the download folder.</summary>
        public static Reply Get(string rel)
        {
            if (rel.Length == 0 || rel.Contains("..")) return Reply.Status(404);
            string full = Path.Combine(Root, rel);
            if (File.Exists(full))
            {
                byte[] b = File.ReadAllBytes(full);
                return Reply.Bytes(b.Length == 0 ? Placeholder(full) : b, "application/octet-stream");
            }
            if (rel.StartsWith("Texture/") && Path.GetExtension(rel) == "") return Reply.Bytes(Png(64, 64), "application/octet-stream");
            if (!full.EndsWith(".zip")) return Reply.Status(404);
            string[] dirs = Path.GetFileNameWithoutExtension(full).Split('+');
            for (int i = 0; i < dirs.Length; i++)
                if (dirs[i].Length == 0 || !Directory.Exists(dirs[i] = Path.Combine(Path.GetDirectoryName(full), dirs[i]))) return Reply.Status(404);
            using (MemoryStream ms = new MemoryStream())
            {
                using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                    foreach (string dir in dirs)
                        foreach (string f in Directory.GetFiles(dir, "*", SearchOption.AllDirectories))
                        {
                            byte[] b = File.ReadAllBytes(f);
                            using (Stream e = zip.CreateEntry(Path.GetRelativePath(dir, f).Replace('\\', '/')).Open())
                                e.Write(b.Length == 0 ? Placeholder(f) : b);
                        }
                return Reply.Bytes(ms.ToArray(), "application/zip");
            }
        }

        /// <summary>A banner image: a blank PNG for an image the master's bannerinfo names.</summary>
        public static Reply Banner(string name)
        {
            JsonArray list = Store.Data["master"]["bannerinfo"] as JsonArray;
            if (list != null)
                foreach (JsonNode b in list)
                    if ((string)b["image"] + ".png" == name) return Reply.Bytes(Png(600, 150), "image/png");
            return Reply.Status(404);
        }

        /// <summary>The placeholder made for a zero-byte file, by its extension.</summary>
        static byte[] Placeholder(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), rel = Path.GetRelativePath(Root, file).Replace('\\', '/');
            if (ext == ".wav" || ext == "" && rel.Contains("sound/")) return Wav(0.5f);
            if (ext == ".png" || ext == "") return Png(64, 64);
            return new byte[0];
        }

        /// <summary>A blank grey PNG (8-bit greyscale).</summary>
        public static byte[] Png(int w, int h)
        {
            MemoryStream ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4e, 0x47, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            Be(ihdr, 0, w); Be(ihdr, 4, h); ihdr[8] = 8;
            Chunk(ms, "IHDR", ihdr);
            byte[] raw = new byte[(w + 1) * h];
            for (int i = 0; i < raw.Length; i++) raw[i] = (byte)(i % (w + 1) == 0 ? 0 : 0xc0);
            MemoryStream z = new MemoryStream();
            using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal, true)) zs.Write(raw);
            Chunk(ms, "IDAT", z.ToArray());
            Chunk(ms, "IEND", new byte[0]);
            return ms.ToArray();
        }

        static void Be(byte[] b, int o, int v) { b[o] = (byte)(v >> 24); b[o + 1] = (byte)(v >> 16); b[o + 2] = (byte)(v >> 8); b[o + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] td = new byte[4 + data.Length], n = new byte[4];
            for (int i = 0; i < 4; i++) td[i] = (byte)type[i];
            Array.Copy(data, 0, td, 4, data.Length);
            uint crc = 0xffffffff;
            foreach (byte x in td)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
            }
            Be(n, 0, data.Length); s.Write(n);
            s.Write(td);
            Be(n, 0, (int)~crc); s.Write(n);
        }

        /// <summary>A silent WAV: 8 kHz, 8-bit, mono.</summary>
        public static byte[] Wav(float seconds)
        {
            int n = (int)(8000 * seconds);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write("RIFF".ToCharArray()); w.Write(36 + n); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
            w.Write("data".ToCharArray()); w.Write(n);
            for (int i = 0; i < n; i++) w.Write((byte)0x80);
            w.Flush();
            return ms.ToArray();
        }
    }
}
