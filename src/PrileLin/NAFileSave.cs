using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// The save data, kept as JSON files in persistentDataPath/savedata/. A file that is not there
    /// gives the defaults, so a fresh install starts from them.
    /// </summary>
    public class NAFileSave
    {
        /// <summary>The save files FileSave writes.</summary>
        public enum Type
        {
            Version,
            Option,
            Menu,
            CLER_INFO,
        }

        /// <summary>Versions and the encrypted member number.</summary>
        public class VersionData
        {
            public string app = URLDefine.APP_VER;   // application version sent as appver
            public string file = "0";                // data version sent as dataver
            public string app_url = string.Empty;    // download base replacing URLDefine.BASE_URL when set
            public string sno = string.Empty;        // encrypted member number of the last login
        }

        public class OptionData
        {
            public byte msg = 1;    // message speed, 0 slow .. 3 no wait
            public float bgm = 1;   // volumes 0 .. 1: music, voice, sound effects
            public float voice = 1;
            public float se = 1;
        }

        public class MenuData
        {
            public Dictionary<int, bool> menu = new Dictionary<int, bool>();
        }

        /// <summary>The packs on the device and their versions.</summary>
        public class VersionListData
        {
            public List<string> master = new List<string>();
            public List<FileData> story = new List<FileData>();
            public List<FileData> cd = new List<FileData>();
            public List<FileData> film = new List<FileData>();
        }

        public class ScriptParam
        {
            public List<int> sel = new List<int>();    // the choices made, in order
        }

        /// <summary>One story's save: the play position, the text history and the choices.</summary>
        public class ScriptSaveData
        {
            public ScriptPlayData scriptData = new ScriptPlayData() { flg = 255 };    // flg 255: never saved
            public List<string> log = new List<string>();
            public ScriptParam param = new ScriptParam();
        }

        /// <summary>One story's memories: the routes read and the endings reached.</summary>
        public class MemoryData
        {
            public List<int[]> route = new List<int[]>();    // {no, branch}
            public List<int> memories = new List<int>();     // branches
        }

        private static NAFileSave m_inst = null;
        private static readonly JsonSerializerOptions m_json = new JsonSerializerOptions() { IncludeFields = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

        private VersionData m_version = new VersionData();
        private OptionData m_option = new OptionData();
        private MenuData m_menu = new MenuData();
        private List<int> m_clerInfo = new List<int>();
        private VersionListData m_versionList = new VersionListData();
        private ScriptSaveData m_script = new ScriptSaveData();
        private ScriptSaveData m_check = new ScriptSaveData();    // the save isStoryFinish read last
        private MemoryData m_memory = new MemoryData();
        private int m_memoryBtn = 0;

        public static NAFileSave Inst()
        {
            if (m_inst == null) m_inst = new NAFileSave();
            return m_inst;
        }

        /// <summary>Reads the files loaded at start.</summary>
        public void LoadInit()
        {
            m_version = Read<VersionData>("version");
            m_option = Read<OptionData>("option");
            m_menu = Read<MenuData>("menu");
            m_clerInfo = Read<List<int>>("clerinfo");
            VersionListLoad();
        }

        public void Release()
        {
            m_inst = null;
        }

        public VersionData Version() { return m_version; }
        public OptionData Option() { return m_option; }
        public MenuData Menu() { return m_menu; }
        public List<int> ClerInfo() { return m_clerInfo; }

        public void FileSave(Type type)
        {
            switch (type)
            {
                case Type.Version: Write("version", m_version); break;
                case Type.Option: Write("option", m_option); break;
                case Type.Menu: Write("menu", m_menu); break;
                case Type.CLER_INFO: Write("clerinfo", m_clerInfo); break;
            }
        }

        public VersionListData VersionList() { return m_versionList; }
        public void VersionListLoad() { m_versionList = Read<VersionListData>("versionlist"); }
        public void VersionListSave() { Write("versionlist", m_versionList); }

        //--------------------------------------------------------------
        // Story saves, one file a story
        //--------------------------------------------------------------

        /// <summary>The save of the story last loaded.</summary>
        public ScriptSaveData ScriptSave() { return m_script; }

        /// <summary>Writes the current save as the save of the given story.</summary>
        public void ScriptSave(string label) { Write("script/" + label, m_script); }

        public void ScriptLoad(string label) { m_script = Read<ScriptSaveData>("script/" + label); }

        /// <summary>Takes the choices of another story's save (the first half) into the current one.</summary>
        public void PrevScriptLoad(string label)
        {
            m_script.param = Read<ScriptSaveData>("script/" + label).param;
        }

        /// <summary>Whether the story's save is read to the end; getNo/getPart then tell its position.</summary>
        public bool isStoryFinish(string label)
        {
            m_check = Read<ScriptSaveData>("script/" + label);
            return m_check.scriptData.finish;
        }

        public int getNo() { return m_check.scriptData.No; }
        public int getPart() { return m_check.scriptData.Part; }

        //--------------------------------------------------------------
        // Memories, one file a story
        //--------------------------------------------------------------

        public void ScriptMemoryLoad(string label) { m_memory = Read<MemoryData>("memory/" + label); }
        public void ScriptMemorySave(string label) { Write("memory/" + label, m_memory); }

        public bool isExistRoute(int no, int branch)
        {
            for (int i = 0; i < m_memory.route.Count; i++)
            {
                if (m_memory.route[i][0] == no && m_memory.route[i][1] == branch) return true;
            }
            return false;
        }

        public void addRoute(int no, int branch) { m_memory.route.Add(new int[] { no, branch }); }
        public bool isExistMemories(int branch) { return m_memory.memories.Contains(branch); }
        public void addMemories(int branch) { m_memory.memories.Add(branch); }
        public int getMemories() { return m_memory.memories.Count; }

        /// <summary>The number of memories there were when the memories button was last pressed.</summary>
        public int getMemoriesBtn() { return m_memoryBtn; }
        public void setMemoriesBtn() { m_memoryBtn = m_memory.memories.Count; }
        public void ScriptMemoryBtnLoad(string label) { m_memoryBtn = Read<int>("memorybtn/" + label); }
        public void ScriptMemoryBtnSave(string label) { Write("memorybtn/" + label, m_memoryBtn); }

        //--------------------------------------------------------------

        private static string FilePath(string name)
        {
            return Application.persistentDataPath + "/savedata/" + name + ".json";
        }

        private static T Read<T>(string name) where T : new()
        {
            string path = FilePath(name);
            if (!File.Exists(path)) return new T();
            return JsonSerializer.Deserialize<T>(File.ReadAllText(path), m_json);
        }

        private static void Write<T>(string name, T data)
        {
            string path = FilePath(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(data, m_json));
        }
    }
}
