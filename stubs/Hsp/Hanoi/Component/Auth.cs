// Stand-in for the Hanoi sign-in service (Hanoi.Component.Auth): a guest signs in on this machine.
// The member number is kept for the run and, written at each login, in a small file of the
// platform's own beside Application.persistentDataPath (the game's folder + ".hsp"), so it stays the
// same across runs and when the game deletes its local data; each login makes a new ticket, which
// names the member before its '-' as the game server's check of a ticket would. Transfer codes are
// issued here and kept, code and member a line, beside the GameServer stand-in's player state
// (MILALIA_SERVER_STATE's folder, default server/), which every install on this machine sees.
// No server is called.
using System;
using System.IO;
using UnityEngine;

namespace Hanoi.Component
{
    public class Auth : IAuth
    {
        private const string MEMBER_FILE = "hsp_member.txt";
        private const string CODES_FILE = "hsp_transfer_codes.txt";
        private const string CODE_CHARS = "ABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        /// <summary>This machine's guest (0 until the first login or transfer of the run).</summary>
        private static long m_guestMemberNo;

        /// <summary>When the last login happened (the profile's last login time).</summary>
        internal static DateTime m_loginTime;

        public bool IsLoggedIn { get; private set; }
        public long MemberNo { get; private set; }
        public string Ticket { get; private set; }

        public Auth()
        {
            MemberNo = -1;
            Ticket = string.Empty;
        }

        public void SetConfig(int gameNo, string gameId, string gameVersion, MarketType market, string serverAddress, int os)
        {
            HanoiFactory.OrangeLog.Info(string.Format("config game {0} {1} {2}, market {3}, os {4}", gameNo, gameId, gameVersion, market, os));
        }

        public void Init(OrangeDelegate callback)
        {
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        public void Login(LoginType loginType, OrangeDelegate callback, string data, string testUserKey)
        {
            if (loginType != LoginType.GUEST)
            {
                callback(new OrangeResult(OrangeException.ERROR_NOT_SUPPORTED, 0, loginType + " login is not available here."));
                return;
            }
            if (m_guestMemberNo == 0)
            {
                m_guestMemberNo = LoadMemberNo();
            }
            SaveMemberNo(m_guestMemberNo);
            MemberNo = m_guestMemberNo;
            Ticket = MemberNo + "-" + Guid.NewGuid().ToString("N");
            IsLoggedIn = true;
            m_loginTime = DateTime.Now;
            HanoiFactory.OrangeLog.Info("guest login: member " + MemberNo);
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        public bool CheckLoggedin(string methodName)
        {
            if (!IsLoggedIn)
            {
                HanoiFactory.OrangeLog.Info(methodName + ": not logged in");
            }
            return IsLoggedIn;
        }

        public void Logout(OrangeDelegate callback)
        {
            IsLoggedIn = false;
            MemberNo = -1;
            Ticket = string.Empty;
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        /// <summary>
        /// The transfer code (8 letters and digits) that names memberNo: the one issued before, or a
        /// new one kept in the codes file.
        /// </summary>
        public static string IssueTransferKey(long memberNo)
        {
            string path = CodesFile();
            string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            foreach (string line in lines)
            {
                if (line.EndsWith(" " + memberNo))
                {
                    return line.Substring(0, line.IndexOf(' '));
                }
            }
            string code;
            do
            {
                code = string.Empty;
                for (int i = 0; i < 8; i++)
                {
                    code += CODE_CHARS[System.Random.Shared.Next(CODE_CHARS.Length)];
                }
            }
            while (TransferMember(lines, code) != 0);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.AppendAllText(path, code + " " + memberNo + "\n");
            return code;
        }

        /// <summary>
        /// Takes over the account an issued transfer code names: the next login signs in as its
        /// member. False for any code not issued here.
        /// </summary>
        public static bool Transfer(string transferKey)
        {
            string path = CodesFile();
            long memberNo = File.Exists(path) ? TransferMember(File.ReadAllLines(path), transferKey) : 0;
            if (memberNo == 0)
            {
                return false;
            }
            m_guestMemberNo = memberNo;
            SaveMemberNo(m_guestMemberNo);
            return true;
        }

        /// <summary>The member a code names in the codes file's lines, or 0.</summary>
        private static long TransferMember(string[] lines, string code)
        {
            foreach (string line in lines)
            {
                if (code != null && code.Length > 0 && line.StartsWith(code + " "))
                {
                    return long.Parse(line.Substring(code.Length + 1));
                }
            }
            return 0;
        }

        /// <summary>The member number the file holds, or a new one if there is none.</summary>
        private static long LoadMemberNo()
        {
            long memberNo;
            string path = MemberFile();
            if (File.Exists(path) && long.TryParse(File.ReadAllText(path).Trim(), out memberNo))
            {
                return memberNo;
            }
            return System.Random.Shared.NextInt64(100000000L, 1000000000L);
        }

        private static void SaveMemberNo(long memberNo)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(MemberFile()));
            File.WriteAllText(MemberFile(), memberNo.ToString());
        }

        private static string MemberFile()
        {
            return Path.Combine(Application.persistentDataPath + ".hsp", MEMBER_FILE);
        }

        private static string CodesFile()
        {
            string state = Environment.GetEnvironmentVariable("MILALIA_SERVER_STATE");
            return Path.Combine(Path.GetDirectoryName(Path.GetFullPath(string.IsNullOrEmpty(state) ? "server/state.json" : state)), CODES_FILE);
        }
    }
}
