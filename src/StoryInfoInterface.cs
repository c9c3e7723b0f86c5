using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The player's possession and the sale entries of every story, and the items sold for silver,
/// from one getStoryInfo reply.
/// </summary>
public class StoryInfoInterface : NADB {
	//! ストーリー情報 (keyed by story id)
	private Dictionary<string, StoryInfo> m_story;
	//! アイテム情報 (keyed by item id)
	private Dictionary<int, ItemInfo> m_item;

	// コンストラクタ
	public StoryInfoInterface() {
	}

	// リリース
	public override void Release() {
		if (m_story != null) {
			m_story.Clear();
			m_story = null;
		}
		if (m_item != null) {
			m_item.Clear();
			m_item = null;
		}
		NADebug.Log("StoryInfoInterface_Release");
	}

	// コマンド作成
	public void Command(int no) {
		SetCommand("getStoryInfo", "&kind=" + no);
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		Release();
		base.ConvertData(table);
		// ストーリー情報
		ArrayList storyList = table["storyinfo"] as ArrayList;
		if (storyList != null) {
			m_story = new Dictionary<string, StoryInfo>();
			foreach (Hashtable story in storyList) {
				StoryInfo data = new StoryInfo();
				data.possessiontype = Convert.ToInt32(story["possessiontype"]);
				foreach (Hashtable sale in (ArrayList)story["salelist"]) {
					SaleTypeList _new = new SaleTypeList();
					_new.label = sale["label"].ToString();
					_new.listprice = Convert.ToInt32(sale["listprice"]);
					_new.price = Convert.ToInt32(sale["price"]);
					_new.saletype = Convert.ToInt32(sale["saletype"]);
					data.list.Add(_new);
				}
				m_story.Add(story["storyid"].ToString(), data);
			}
		}
		// アイテム情報
		ArrayList itemList = table["iteminfo"] as ArrayList;
		if (itemList != null) {
			m_item = new Dictionary<int, ItemInfo>();
			foreach (Hashtable item in itemList) {
				ItemInfo data = new ItemInfo();
				data.price = Convert.ToInt32(item["price"]);
				data.sellcnt = Convert.ToInt32(item["sellcnt"]);
				data.salestate = Convert.ToInt32(item["salestate"]);
				data.selltype = Convert.ToInt32(item["selltype"]);
				m_item.Add(Convert.ToInt32(item["itemid"]), data);
			}
		}
	}

	// ストーリー情報 (null when the story is not in the reply)
	public StoryInfo StoryInfo(string sid) {
		StoryInfo info = null;
		if (m_story != null) {
			m_story.TryGetValue(sid, out info);
		}
		return info;
	}

	// アイテム情報 (null when the item is not in the reply)
	public ItemInfo ItemInfo(int itemid) {
		ItemInfo info = null;
		if (m_item != null) {
			m_item.TryGetValue(itemid, out info);
		}
		return info;
	}
}
