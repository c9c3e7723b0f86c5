using System;
using System.Collections;
using System.Collections.Generic;
using PrileLin;
using Xunit;

namespace MilaLia.Tests
{
    /// <summary>
    /// The save-data cipher NAHsp keeps the member number with, the mission a story part clears,
    /// and the script file names the story tables give.
    /// </summary>
    [Collection("DataBase")]
    public class DefsTests
    {
        const string KEY = "PLACEHOLDER_KEY1";

        [Fact]
        public void MemberNumberRoundTripsThroughTheSaveCipher()
        {
            string stored = UIUtil.EncryptString("123456789", KEY);
            Assert.DoesNotContain("123456789", stored);
            Assert.Equal("123456789", UIUtil.DecryptString(stored, KEY));
            // The number before a first login is "" and is stored the same way.
            Assert.Equal("", UIUtil.DecryptString(UIUtil.EncryptString("", KEY), KEY));
        }

        [Fact]
        public void EachMissionOfAStoryPartIsFoundOnce()
        {
            Hashtable table = new Hashtable();
            table["mission"] = new ArrayList { Mission(1001), Mission(1002), Mission(1003) };
            DataBase.Inst().User().ConvertData(table);
            MissionDictionary missions = DataBase.Inst().User().Mission();
            Target(missions[1001], "GJ_ST01010", "1", "2");
            Target(missions[1002], "GJ_ST01010", "2", "1");
            Target(missions[1003], "GJ_ST01010", "1", "2");

            // ScriptResult's reward loop: each shown mission goes into the list, then the next is asked for.
            List<int> shown = new List<int>();
            int first = UIUtil.GetStoryMissionID("GJ_ST01010", "1", "2", shown);
            shown.Add(first);
            int second = UIUtil.GetStoryMissionID("GJ_ST01010", "1", "2", shown);
            shown.Add(second);
            Assert.Equal(new List<int> { 1001, 1003 }, shown);
            Assert.Equal(-1, UIUtil.GetStoryMissionID("GJ_ST01010", "1", "2", shown));
            Assert.Equal(-1, UIUtil.GetStoryMissionID("GJ_ST01010", "1", "1", null));
            DataBase.Inst().Release();
        }

        [Fact]
        public void MasterScriptFileGivesTheScriptFileNames()
        {
            // SceneExplainStory: the character is the first three letters, the kind the last three,
            // or for an extra story the five after the character.
            byte chara = (byte)NAUtil.GetScriptCharaID("YKR");
            byte kind = (byte)NAUtil.GetScriptKindID("HON");
            Assert.Equal("YKRHON_01_01", GameState.CreateScriptFileName(chara, kind, 1, 1, 0));
            Assert.Equal("YKRHON_10_01B", GameState.CreateScriptFileName(chara, kind, 10, 1, 2));
            byte extra = (byte)NAUtil.GetScriptKindID("GRPBAN01".Substring(3, 5));
            Assert.Equal("GRPBAN01_01_01", GameState.CreateScriptFileName((byte)NAUtil.GetScriptCharaID("GRP"), extra, 1, 1, 0));
        }

        static Hashtable Mission(int id)
        {
            Hashtable mission = new Hashtable();
            mission["missionid"] = (long)id;
            mission["rewardlist"] = new ArrayList();
            return mission;
        }

        static void Target(MissionInfo info, string storyid, string chapter, string part)
        {
            info.storyid = storyid;
            info.chapter = chapter;
            info.part = part;
        }
    }
}
