// Stand-in for the Hanoi sign-in service (Hanoi.Component.Auth): a guest signs in on this machine.
// The member number is kept for the run and, written at each login, in a small file of the
// platform's own beside Application.persistentDataPath (the game's folder + ".hsp"), so it stays the
// same across runs and when the game deletes its local data; each login makes a new ticket, which
// names the member before its '-' as the game server's check of a ticket would. No server is called.
using System;
using System.IO;
using UnityEngine;

namespace Hanoi.Component
{
    public class Auth : IAuth
    {
        private const string MEMBER_FILE = "hsp_member.txt";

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
        /// Takes over the account a transfer key (letters and digits) names: its member number is
        /// made from the key, and the next login signs in as it. False for an empty or invalid key.
        /// </summary>
        public static bool Transfer(string transferKey)
        {
            if (string.IsNullOrEmpty(transferKey))
            {
                return false;
            }
            ulong hash = 14695981039346656037UL;
            foreach (char c in transferKey)
            {
                if (!char.IsAsciiLetterOrDigit(c))
                {
                    return false;
                }
                hash = (hash ^ c) * 1099511628211UL;
            }
            m_guestMemberNo = 100000000L + (long)(hash % 900000000UL);
            SaveMemberNo(m_guestMemberNo);
            return true;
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
    }
}
