using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's data from one getUser reply: the user record, open missions, cleared missions and
/// waiting login bonuses. The scenes change the cached values afterwards.
/// </summary>
public class UserInterface : NADB {
	//! ユーザー情報
	private UserInfo m_user;
	//! ミッション情報
	private MissionDictionary m_mission;
	//! ミッションクリア情報
	private ClearDictionary m_clear;
	//! ログインボーナス情報
	private List<LoginInfo> m_login;

	// コンストラクタ
	public UserInterface() {
	}

	// リリース
	public override void Release() {
		// Each mission is released on its own before the dictionary is dropped.
		m_user = null;
		if (m_mission != null) {
			foreach (var i in m_mission.Values) {
				i.Release();
			}
			m_mission.Clear();
			m_mission = null;
		}
		if (m_clear != null) {
			m_clear.Clear();
			m_clear = null;
		}
		if (m_login != null) {
			m_login.Clear();
			m_login = null;
		}
		NADebug.Log("UserInterface_Release");
	}

	// コマンド作成
	public void Command(int no) {
		// For example, Command(2) asks for getUser with "&kind=2".
		SetCommand("getUser", "&kind=" + no);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		// Releasing first means a section missing from this reply stays null instead of keeping
		// the previous reply's data.
		Release();
		base.ConvertData(table);
		// ユーザー情報
		Hashtable user = table["user"] as Hashtable;
		if (user != null) {
			m_user = new UserInfo();
			// A missing key gives null from the Hashtable, and ToString on it throws.
			// Convert.ToInt32(null), used for the counts below, gives 0 instead.
			m_user.id = user["id"].ToString();
			m_user.lastname = user["lastname"].ToString();
			m_user.firstname = user["firstname"].ToString();
			m_user.silver = Convert.ToInt32(user["silver"]);
			m_user.ticket = Convert.ToInt32(user["ticket"]);
			m_user.point = Convert.ToInt32(user["point"]);
			m_user.tryalcnt = Convert.ToInt32(user["tryalcnt"]);
			m_user.tutorialflg = Convert.ToInt32(user["tutorialflg"]);
		}
		// ミッション情報
		ArrayList missionList = table["mission"] as ArrayList;
		if (missionList != null) {
			m_mission = new MissionDictionary();
			foreach (Hashtable mission in missionList) {
				MissionInfo data = new MissionInfo();
				data.storyid = Convert.ToString(mission["storyid"]);
				data.chapter = Convert.ToString(mission["chapter"]);
				data.part = Convert.ToString(mission["part"]);
				// Every mission must carry a rewardlist, because a missing one makes the foreach
				// throw.
				foreach (Hashtable reward in (ArrayList)mission["rewardlist"]) {
					MissionInfo.RewardData _new = new MissionInfo.RewardData();
					_new.title = reward["title"].ToString();
					_new.caption1 = reward["caption1"].ToString();
					_new.caption2 = reward["caption2"].ToString();
					_new.url = reward["url"].ToString();
					_new.image = reward["image"].ToString();
					data.rewardList.Add(_new);
				}
				// Keyed by missionid, so Mission() can be looked up by mission id.
				m_mission.Add(Convert.ToInt32(mission["missionid"]), data);
			}
		}
		// ミッションクリア情報
		ArrayList clearList = table["clear"] as ArrayList;
		if (clearList != null) {
			m_clear = new ClearDictionary();
			foreach (Hashtable clear in clearList) {
				ClearInfo data = new ClearInfo();
				data.id = Convert.ToInt32(clear["missionid"]);
				// Keyed by arrival order (0, 1, 2 …), not by mission id; the mission id is in
				// data.id.
				m_clear.Add(m_clear.Count, data);
			}
		}
		// ログインボーナス情報
		ArrayList loginList = table["login"] as ArrayList;
		if (loginList != null) {
			m_login = new List<LoginInfo>();
			foreach (Hashtable login in loginList) {
				LoginInfo data = new LoginInfo();
				foreach (Hashtable bonus in (ArrayList)login["list"]) {
					LoginBonusInfo _new = new LoginBonusInfo();
					_new.stampcnt = Convert.ToInt32(bonus["stampcnt"]);
					_new.bonusid = Convert.ToInt32(bonus["bonusid"]);
					_new.title = bonus["title"].ToString();
					_new.caption1 = bonus["caption1"].ToString();
					_new.caption2 = bonus["caption2"].ToString();
					_new.charaimg = bonus["charaimg"].ToString();
					// Bonuses are keyed by their order in the reply, starting at 0.
					data.list.Add(data.list.Count, _new);
				}
				m_login.Add(data);
			}
		}
	}

	// 返値
	// ユーザー情報
	public UserInfo User() {
		return m_user;
	}

	// ミッション情報 (keyed by mission id)
	public MissionDictionary Mission() {
		return m_mission;
	}

	// ミッションクリア情報
	public ClearDictionary Clear() {
		return m_clear;
	}

	// ログインボーナス情報
	public List<LoginInfo> Login() {
		return m_login;
	}
}
