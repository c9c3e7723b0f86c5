/*
 * Turns the server's master-data reply into typed lists and dictionaries that other code reads
 * through the public getters. Command(int) builds the getMast request. Once the reply has been
 * parsed into a Hashtable, ConvertData first calls Release to drop everything kept from an earlier
 * reply, then runs one private converter per section. Each converter looks up its own top-level
 * key and fills its field only when that key holds the expected Hashtable or ArrayList. A section
 * missing from the reply therefore leaves its field null, and the matching getter returns null.
 * The getters return the stored collections themselves.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps one field per master section, each a single object, a list in reply order, or a dictionary
/// keyed by an id taken from the entries; every field is null before the first ConvertData and
/// again after Release.
/// </summary>
public class MasterInterface : NADB {
	// 緊急お知らせ情報取得用
	//! 緊急お知らせ情報
	private UrgentInfoMst m_urgentInfo;

	// お知らせ情報取得用
	//! お知らせ情報
	private List<InfomationMst> m_info;

	// バナー情報取得用
	//! バナー情報
	private List<BannerMst> m_banner;

	// ストーリーマスター情報取得用
	//! ストーリーマスター情報
	private List<StoryMst> m_story;

	// ガチャマスター情報取得用
	//! ガチャマスター情報
	private Dictionary<string, GachaMst> m_gacha;

	// ログインボーナスマスター情報取得用
	//! ログインボーナスマスター情報
	private Dictionary<int, LoginBonusMst> m_loginBonus;

	// キャンペーン情報取得用
	//! キャンペーン情報
	private CampaignMst m_campain;

	// キャラクター情報取得用
	//! キャラクター情報
	private List<CharacterMst> m_chara;

	// スチル情報取得用
	//! スチル情報
	private Dictionary<int, StillMst> m_still;

	// みてる情報取得用
	//! みてる情報
	private List<MiteruMst> m_miteru;

	// フィルム情報取得用
	//! フィルム情報
	private Dictionary<int, FilmMst> m_film;

	// 感情ツイートボイス情報取得用
	//! 感情ツイートボイス情報
	private Dictionary<int, VoiceMst> m_voice;

	// CD情報取得用
	//! CD情報
	private Dictionary<int, CDMst> m_cd;

	// ムービー情報取得用
	//! ムービー情報
	private List<MovieMst> m_movie;

	// メニューけんさく君情報取得用
	//! メニューけんさく君情報
	private List<TipsMst> m_tips;

	// 招待コードマスター情報取得用
	//! 招待コードマスター情報
	private InvcodeMstr m_invcode;

	// 商品販売制御マスター情報取得用
	//! 商品販売制御マスター情報
	private ProdsellctrlMst m_prodsell;

	// 用語辞典情報取得用
	//! 用語辞典情報
	private List<DictionaryMst> m_dictionaryData;

	// コンストラクタ
	public MasterInterface() {
	}

	// リリース
	public override void Release() {
		// 緊急お知らせ情報
		if (m_urgentInfo != null) {
			// Single-object sections are only dropped here; they own no nested collections.
			m_urgentInfo = null;
		}
		// お知らせ情報
		if (m_info != null) {
			// Clearing before nulling also empties the list for any caller that still holds the
			// reference returned earlier by Info().
			m_info.Clear();
			m_info = null;
		}
		// バナー情報
		if (m_banner != null) {
			m_banner.Clear();
			m_banner = null;
		}
		// ストーリー情報
		if (m_story != null) {
			// Nested lists are cleared first; an entry whose storyList was never built (no
			// "storylist" in the reply) is null here and is skipped.
			foreach (var i in m_story) {
				if (i.storyList != null) i.storyList.Clear();
				i.storyList = null;
			}
			m_story.Clear();
			m_story = null;
		}
		// ガチャマスター情報
		if (m_gacha != null) {
			// Same rule as the story list: a gacha entry without "itemlist" has a null itemlist
			// and is skipped.
			foreach (var i in m_gacha.Values) {
				if (i.itemlist != null) i.itemlist.Clear();
				i.itemlist = null;
			}
			m_gacha.Clear();
			m_gacha = null;
		}
		// ログインボーナスマスター情報
		if (m_loginBonus != null) {
			// LoginBonus builds both bounus and bonusopen for every entry, even when their
			// sub-arrays are missing, so no null check is needed on them here.
			foreach (var i in m_loginBonus.Values) {
				i.bounus.Clear();
				i.bounus = null;
				i.bonusopen.Clear();
				i.bonusopen = null;
			}
			m_loginBonus.Clear();
			m_loginBonus = null;
		}
		// キャンペーン情報
		if (m_campain != null) {
			m_campain = null;
		}
		// キャラクター情報
		if (m_chara != null) {
			m_chara.Clear();
			m_chara = null;
		}
		// スチル情報
		if (m_still != null) {
			// Still, film, voice and CD entries leave list null when their sub-array is missing,
			// so those loops skip a null list.
			foreach (var i in m_still.Values) {
				if (i.list != null) i.list.Clear();
				i.list = null;
			}
			m_still.Clear();
			m_still = null;
		}
		// みてる情報
		if (m_miteru != null) {
			m_miteru.Clear();
			m_miteru = null;
		}
		// フィルム情報
		if (m_film != null) {
			foreach (var i in m_film.Values) {
				if (i.list != null) i.list.Clear();
				i.list = null;
			}
			m_film.Clear();
			m_film = null;
		}
		// 感情ツイートボイス情報
		if (m_voice != null) {
			foreach (var i in m_voice.Values) {
				if (i.list != null) i.list.Clear();
				i.list = null;
			}
			m_voice.Clear();
			m_voice = null;
		}
		// CD情報
		if (m_cd != null) {
			foreach (var i in m_cd.Values) {
				if (i.list != null) i.list.Clear();
				i.list = null;
			}
			m_cd.Clear();
			m_cd = null;
		}
		// ムービー情報
		if (m_movie != null) {
			m_movie.Clear();
			m_movie = null;
		}
		// メニューけんさく君情報
		if (m_tips != null) {
			m_tips.Clear();
			m_tips = null;
		}
		// 招待コードマスター情報
		if (m_invcode != null) {
			m_invcode = null;
		}
		// 商品販売制御マスター情報
		if (m_prodsell != null) {
			m_prodsell = null;
		}
		// 用語辞典情報
		if (m_dictionaryData != null) {
			m_dictionaryData.Clear();
			m_dictionaryData = null;
		}
		// The log line is written on every Release, including each one triggered at the start of
		// ConvertData.
		NADebug.Log("MasterInterface_Release");
	}

	// コマンド作成
	public void Command(int no) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app + 
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING +
						"&kind=" + no;
		// The query values are joined as they are, with no escaping, and kind carries the caller's
		// number unchanged; m_command is the field the parameterless Command() override hands
		// back.
		m_command = "getMast.privilix?" +cmd;

		// The three inherited URL fields are reset to empty each time a command is built, as in
		// the other request builders of this document.
		m_appUrl = string.Empty;
		m_gameUrl = string.Empty;
		m_fileUrl = string.Empty;
	}

	// コマンド取得
	public override string Command() {
		return m_command;
	}

	// 変換
	public override void ConvertData(Hashtable table) {
		// データをクリアしておく
		Release();
		// Release runs before the base conversion and the section converters, so data from an
		// earlier reply never mixes with this one; the converters below do not depend on each
		// other and each reads only its own key.
		base.ConvertData(table);
		// 緊急お知らせ情報の変換
		UrgentInfo(table);
		// お知らせ情報の変換
		Infomation(table);
		// バナー情報の変換
		Banner(table);
		// ストーリー情報の変換
		Story(table);
		// ガチャマスター情報の変換
		Gacha(table);
		// ログインボーナスマスター情報の変換
		LoginBonus(table);
		// キャンペーン情報の変換
		Campain(table);
		// キャラクター情報の変換
		Character(table);
		// スチル情報の変換
		Still(table);
		// みてる情報の変換
		Miteru(table);
		// フィルム情報の変換
		Film(table);
		// ボイス情報の変換
		Voice(table);
		// CD情報の変換
		CD(table);
		// ムービー情報の変換
		Movie(table);
		// メニューけんさく君情報の変換
		Tips(table);
		// 招待コードマスタ制御マスター情報の変換
		Invcode(table);
		// 商品販売制御マスター情報の変換
		Prodsell(table);
		// 用語辞典情報の変換
		DictionaryData(table);
	}

	// 返値
	// 緊急お知らせ情報
	public UrgentInfoMst UrgentInfo() {
		return m_urgentInfo;
	}

	// お知らせ情報
	public List<InfomationMst> Info() {
		return m_info;
	}

	// バナー情報
	public List<BannerMst> Banner() {
		return m_banner;
	}

	// ストーリー情報
	public List<StoryMst> Story() {
		return m_story;
	}

	// ガチャマスター情報
	public Dictionary<string, GachaMst> Gacha() {
		return m_gacha;
	}

	// ログインボーナスマスター情報
	public Dictionary<int, LoginBonusMst> LoginBonus() {
		return m_loginBonus;
	}

	// キャンペーン情報
	public CampaignMst Campain() {
		return m_campain;
	}

	// キャラクター情報
	public List<CharacterMst> Chara() {
		return m_chara;
	}

	// スチル情報
	public Dictionary<int, StillMst> Still() {
		return m_still;
	}

	// みてる情報
	public List<MiteruMst> Miteru() {
		return m_miteru;
	}

	// フィルム情報
	public Dictionary<int, FilmMst> Film() {
		return m_film;
	}

	// ボイス情報
	public Dictionary<int, VoiceMst> Voice() {
		return m_voice;
	}

	// CD情報
	public Dictionary<int, CDMst> CD() {
		return m_cd;
	}

	// ムービー情報
	public List<MovieMst> Movie() {
		return m_movie;
	}

	// メニューけんさく君情報
	public List<TipsMst> Tips() {
		return m_tips;
	}

	// 招待コードマスター情報
	public InvcodeMstr Invcode() {
		return m_invcode;
	}

	// 商品販売制限マスター情報
	public ProdsellctrlMst Prodsell() {
		return m_prodsell;
	}

	// 用語辞典情報
	public List<DictionaryMst> DictionaryData() {
		return m_dictionaryData;
	}

	// 緊急お知らせ情報
	private void UrgentInfo(Hashtable table) {
		// お知らせ情報取得
		Hashtable urgentInfo = table["urgentinfo"] as Hashtable;
		// お知らせ情報取得完了？
		if (urgentInfo != null) {
			// メモリ確保
			m_urgentInfo = new UrgentInfoMst();
			// ID
			m_urgentInfo.id = Convert.ToInt32(urgentInfo["seq"]);
			// 登録日
			m_urgentInfo.data = urgentInfo["date"].ToString();
			// タイトル
			m_urgentInfo.title = urgentInfo["title"].ToString();
			// キャプション
			m_urgentInfo.caption = urgentInfo["caption"].ToString();
			// URL
			m_urgentInfo.url = urgentInfo["url"].ToString();
		}
	}

	// お知らせ情報
	private void Infomation(Hashtable table) {
		// お知らせ情報取得
		ArrayList infomation = table["normalinfo"] as ArrayList;
		// お知らせ情報取得完了？
		if (infomation != null) {
			// メモリ確保
			m_info = new List<InfomationMst>();
			// お知らせ情報取得数分回す
			foreach (Hashtable info in infomation) {
				// データ格納
				InfomationMst data = new InfomationMst();
				// Convert.ToInt32 accepts a boxed number or numeric text, and a missing seq
				// becomes 0, but a missing text field such as date throws when ToString is called
				// on null.
				data.id = Convert.ToInt32(info["seq"]);
				data.data = info["date"].ToString();
				data.title = info["title"].ToString();
				data.caption = info["caption"].ToString();
				data.url = info["url"].ToString();
				m_info.Add(data);
            }
		}
	}

	// バナー情報
	private void Banner(Hashtable table) {
		// バナー情報取得
		ArrayList bannerList = table["bannerinfo"] as ArrayList;
		// バナー情報取得完了？
		if (bannerList != null) {
			m_banner = new List<BannerMst>();
			// バナー情報取得数分回す
			foreach (Hashtable banner in bannerList) {
				// データ格納
				BannerMst data = new BannerMst();
				// dispno is stored as no and seq as position, so the banner's number and position
				// come from differently named keys.
				data.no = Convert.ToInt32(banner ["dispno"]);
				data.position = Convert.ToInt32 (banner ["seq"]);
				// id is copied only when its text is non-empty; for an empty id, data.id keeps
				// whatever value a new BannerMst starts with.
				if(!string.IsNullOrEmpty(banner["id"].ToString())){
					data.id = banner ["id"].ToString();
				}
				data.imagepass = banner ["image"].ToString();
				// trandispno is stored in transitionno, and extraprm is kept as raw text for
				// whoever reads the banner.
				data.transitionno = Convert.ToInt32 (banner ["trandispno"]);
				data.extraprm = banner ["extraprm"].ToString ();
				m_banner.Add(data);
			}
		}
	}

	// ストーリー情報
	private void Story(Hashtable table) {
		// ストーリー情報取得
		ArrayList storyList = table["storymst"] as ArrayList;
		// ストーリー情報取得完了？
		if (storyList != null) {
			// メモリ確保
			m_story = new List<StoryMst>();
			// ストーリー情報取得数分回す
			foreach (Hashtable story in storyList) {
				// データ格納
				StoryMst data = new StoryMst ();
				// storytype is not used as a key, so the outer list keeps one entry per reply
				// element, and repeated story types are all kept.
				data.storytype = Convert.ToInt32(story ["storytype"]);
				ArrayList _sList = story ["storylist"] as ArrayList;
				if(_sList != null){
					// A story type without a storylist array keeps storyList null.
					data.storyList = new Dictionary<string, StoryList>();
					foreach (Hashtable entry in _sList) {
						string _id = entry ["storyid"].ToString ();
						StoryList _new = new StoryList ();
						_new.id = _id;
						_new.scriptfile = entry ["scriptfile"].ToString ();
						_new.label = Convert.ToInt32 (entry ["label"]);
						_new.chapterinit = Convert.ToInt32 (entry ["chapterinit"]);
						_new.chaptercnt = Convert.ToInt32 (entry ["chaptercnt"]);
						_new.partcnt = Convert.ToInt32 (entry ["partcnt"]);
						_new.seq = Convert.ToInt32 (entry ["seq"]);
						_new.title = entry ["title"].ToString ();
						_new.text = entry ["text"].ToString ();
						_new.caption = entry ["caption"].ToString ();
						_new.icon = entry ["icon"].ToString ();
						_new.image = entry ["charaimg"].ToString ();
						_new.newflg = Convert.ToInt32 (entry ["newflg"]);
						_new.ver = entry ["ver"].ToString ();
						// Entries are keyed by storyid, so a repeated storyid within one story
						// type makes Dictionary.Add throw ArgumentException, which ends the whole
						// ConvertData midway and leaves later sections unfilled.
						data.storyList.Add (_id, _new);
					}
				}
				m_story.Add(data);
			}
		}
	}

	// ガチャマスター情報
	private void Gacha(Hashtable table) {
		// ガチャマスター情報取得
		ArrayList gacha = table["gachamst"] as ArrayList;
		// ガチャマスター情報取得完了？
		if (gacha != null) {
			// メモリ確保
			m_gacha = new Dictionary<string, GachaMst>();
			// ガチャマスター情報取得数分回す
			foreach (Hashtable gachaInfo in gacha) {
				// データ格納
				GachaMst data = new GachaMst();
				data.gachaid = gachaInfo["gachaid"].ToString();
				// seq and newflg are converted from their ToString text, so they must be numeric
				// text or boxed numbers; a missing value throws instead of becoming 0.
				data.seq = Convert.ToInt32(gachaInfo["seq"].ToString());
				data.name = gachaInfo["name"].ToString();
				data.caption = gachaInfo["caption"].ToString();
				data.allcnt = Convert.ToInt32(gachaInfo["allcnt"]);
				data.point = Convert.ToInt32(gachaInfo["point"]);
				data.icon = gachaInfo["icon"].ToString();
				data.imagepass = gachaInfo["cardimage"].ToString();
				// Start and end are kept as 64-bit values, so numbers beyond the Int32 range still
				// convert.
				data.startdt = Convert.ToInt64(gachaInfo["startdt"]);
				data.enddt = Convert.ToInt64(gachaInfo["enddt"]);
				data.newflg = Convert.ToInt32(gachaInfo["newflg"].ToString());

				// ガチャアイテムリスト
				ArrayList itemList = gachaInfo["itemlist"] as ArrayList;
				// A gacha without an itemlist array keeps itemlist null, and callers must handle
				// that case.
				if(itemList != null) {
					data.itemlist = new List<GachaItemList>();
					foreach(Hashtable itemInfo in itemList) {
						GachaItemList itemData = new GachaItemList();
						itemData.itemType = Convert.ToInt32(itemInfo["itemtype"]);
						itemData.itemID = itemInfo["itemid"].ToString();
						itemData.itemImage = itemInfo["itemimg"].ToString();
						itemData.caption = itemInfo["caption"].ToString();
						data.itemlist.Add(itemData);
					}
				}

				// Gachas are keyed by gachaid; a second entry with the same id throws
				// ArgumentException and ends the conversion.
				m_gacha.Add(data.gachaid, data);
			}
		}
	}

	// ログインボーナスマスター情報
	private void LoginBonus(Hashtable table) {
		// ログインボーナスマスター情報取得
		ArrayList loginBonus = table["loginbonusmst"] as ArrayList;
		// ログインボーナスマスター情報取得完了？
		if (loginBonus != null) {
			// メモリ確保
			m_loginBonus = new Dictionary<int, LoginBonusMst>();
			// ログインボーナスマスター情報取得数分回す
			foreach (Hashtable loginBonusInfo in loginBonus) {
				// データ格納
				LoginBonusMst data = new LoginBonusMst();
				// round becomes the dictionary key below, and roundsize is stored beside it
				// without being checked against the number of bonus entries.
				data.round = Convert.ToInt32(loginBonusInfo["round"]);
				data.roundsize = Convert.ToInt32(loginBonusInfo["roundsize"]);
				data.desc = loginBonusInfo["desc"].ToString();
				data.image = loginBonusInfo["image"].ToString();
				data.campaign = loginBonusInfo["campaign"].ToString();
				data.stillid = loginBonusInfo["stillid"].ToString();

				// ログインボーナス
				data.bounus = new List<LoginBonusList>();
				ArrayList itemList = loginBonusInfo["loginbonuslist"] as ArrayList;
				if(itemList != null) {
					foreach(Hashtable itemInfo in itemList) {
						LoginBonusList itemData = new LoginBonusList();
						itemData.stampcnt = Convert.ToInt32(itemInfo["stampcnt"]);
						itemData.bonusid = Convert.ToInt32(itemInfo["bonusid"]);
						itemData.icon = itemInfo["icon"].ToString();
						data.bounus.Add(itemData);
					}
				}

				// ログインボーナスオープン
				data.bonusopen = new List<LoginBonusOpenList>();
				ArrayList openList = loginBonusInfo["loginbonusopenlist"] as ArrayList;
				if(openList != null) {
					foreach(Hashtable openInfo in openList) {
						LoginBonusOpenList openData = new LoginBonusOpenList();
						openData.stampcnt = Convert.ToInt32(openInfo["stampcnt"]);
						openData.openposition = Convert.ToInt32(openInfo["openposition"]);
						data.bonusopen.Add(openData);
					}
				}

				// A repeated round throws ArgumentException from Add, ending the conversion at
				// this section.
				m_loginBonus.Add(data.round, data);
			}
		}
	}

	// キャンペーン情報
	private void Campain(Hashtable table) {
		// キャンペーン情報取得
		Hashtable campain = table["campaigninfo"] as Hashtable;
		// キャンペーン情報取得完了？
		if (campain != null) {
			// メモリ確保
			m_campain = new CampaignMst();
			// キャプション
			m_campain.caption = campain["caption"].ToString();
		}
	}

	// キャラクター情報
	private void Character(Hashtable table) {
		// キャラクター情報取得
		ArrayList charaList = table["charactermst"] as ArrayList;
		// キャラクター情報取得完了？
		if (charaList != null) {
			// メモリ確保
			m_chara = new List<CharacterMst>();
			// キャラクター情報分回す
			foreach (Hashtable chara in charaList) {
				// データを格納
				CharacterMst data = new CharacterMst();
				// Characters are stored in reply order with no key, so looking one up by
				// characterid means scanning the list.
				data.id = Convert.ToInt32(chara["characterid"]);
				data.name = chara["name"].ToString();
				data.collectionimg = chara["collectionimg"].ToString();
				m_chara.Add(data);
			}
		}
	}
	// スチル情報
	private void Still(Hashtable table) {
		// スチル情報取得
		ArrayList stillList = table["stillmst"] as ArrayList;
		// スチル情報取得完了？
		if (stillList != null) {
			// メモリ確保
			m_still = new Dictionary<int, StillMst>();
			// スチル情報分回す
			foreach (Hashtable still in stillList) {
				StillMst data = new StillMst ();
				// characterid is parsed from its text form; the same pattern is used for film,
				// voice and CD below.
				data.characterid = Convert.ToInt32(still ["characterid"].ToString ());
				ArrayList _list = still ["stilllist"] as ArrayList;
				if(_list != null){
					data.list = new List<StillList>();
					foreach (Hashtable entry in _list) {
						StillList _new = new StillList ();
						_new.id = entry ["stillid"].ToString ();
						_new.name = entry ["stillname"].ToString ();
						_new.condition = entry ["condition"].ToString ();
						_new.caption = entry ["caption"].ToString ();
						_new.image = entry ["image"].ToString ();
						_new.ver = entry ["ver"].ToString ();
						data.list.Add (_new);
					}
				}
				// Stills are grouped under one entry per character, so each characterid may appear
				// only once in stillmst; a repeat throws ArgumentException from Add.
				m_still.Add(data.characterid, data);
			}
		}
	}

	// みてる情報
	private void Miteru(Hashtable table) {
		// みてる情報取得
		ArrayList miteruList = table["miterumst"] as ArrayList;
		// みてる情報取得完了？
		if (miteruList != null) {
			// メモリ確保
			m_miteru = new List<MiteruMst>();
			// みてる情報分回す
			foreach (Hashtable miteru in miteruList) {
				// データを格納
				MiteruMst data = new MiteruMst();
				data.id = miteru["miteruid"].ToString();
				data.name = miteru["miteruname"].ToString();
				// Miteru entries are a plain list, so one character may own many entries, and the
				// characterid here is not checked against the character master.
				data.characterid = Convert.ToInt32(miteru["characterid"].ToString());
				data.condition = miteru["condition"].ToString();
				data.caption = miteru["caption"].ToString();
				data.image = miteru["image"].ToString();
				m_miteru.Add(data);
			}
		}
	}

	// フィルム情報
	private void Film(Hashtable table) {
		// フィルム情報取得
		ArrayList filmList = table["filmmst"] as ArrayList;
		// フィルム情報取得完了？
		if (filmList != null) {
			// メモリ確保
			m_film = new Dictionary<int, FilmMst>();
			// フィルム情報分回す
			foreach (Hashtable film in filmList) {
				FilmMst data = new FilmMst ();
				// Film follows the still layout: one entry per characterid with a nested list that
				// stays null when filmlist is missing.
				data.characterid = Convert.ToInt32(film ["characterid"].ToString ());
				ArrayList _list = film ["filmlist"] as ArrayList;
				if(_list != null){
					data.list = new List<FilmList>();
					foreach (Hashtable entry in _list) {
						FilmList _new = new FilmList ();
						_new.id = entry ["filmid"].ToString ();
						_new.name = entry ["filmname"].ToString ();
						_new.condition = entry ["condition"].ToString ();
						_new.caption = entry ["caption"].ToString ();
						_new.image = entry ["image"].ToString ();
						_new.ver = entry ["ver"].ToString ();
						data.list.Add (_new);
					}
				}
				// A repeated characterid in filmmst throws ArgumentException and stops the
				// remaining conversions.
				m_film.Add(data.characterid, data);
			}
		}
	}

	// ボイス情報
	private void Voice(Hashtable table) {
		// ボイス情報取得
		ArrayList voiceList = table["voicemst"] as ArrayList;
		// ボイス情報取得完了？
		if (voiceList != null) {
			// メモリ確保
			m_voice = new Dictionary<int, VoiceMst>();
			// ボイス情報分回す
			foreach (Hashtable voice in voiceList) {
				// データを格納
				VoiceMst data = new VoiceMst ();
				// Voice entries have the same shape as stills and films, read from voiceid,
				// voicename and the shared condition, caption, image and ver keys.
				data.characterid = Convert.ToInt32(voice ["characterid"].ToString ());
				ArrayList _list = voice ["voicelist"] as ArrayList;
				if(_list != null){
					data.list = new List<VoiceList>();
					foreach (Hashtable entry in _list) {
						VoiceList _new = new VoiceList ();
						_new.id = entry ["voiceid"].ToString ();
						_new.name = entry ["voicename"].ToString ();
						_new.condition = entry ["condition"].ToString ();
						_new.caption = entry ["caption"].ToString ();
						_new.image = entry ["image"].ToString ();
						_new.ver = entry ["ver"].ToString ();
						data.list.Add (_new);
					}
				}
				// Each characterid may appear once in voicemst.
				m_voice.Add(data.characterid, data);
			}
		}
	}

	// CD情報
	private void CD(Hashtable table) {
		// CD情報取得
		ArrayList cdList = table["cdmst"] as ArrayList;
		// CD情報取得完了？
		if (cdList != null) {
			// メモリ確保
			m_cd = new Dictionary<int, CDMst>();
			// CD情報分回す
			foreach (Hashtable cd in cdList) {
				// データを格納
				CDMst data = new CDMst ();
				// CD entries repeat the per-character layout, with cdlist as the nested array.
				data.characterid = Convert.ToInt32(cd ["characterid"].ToString ());
				ArrayList _list = cd ["cdlist"] as ArrayList;
				if(_list != null){
					data.list = new List<CDList>();
					foreach (Hashtable entry in _list) {
						CDList _new = new CDList ();
						_new.id = entry ["cdid"].ToString ();
						_new.name = entry ["cdname"].ToString ();
						_new.condition = entry ["condition"].ToString ();
						_new.caption = entry ["caption"].ToString ();
						_new.image = entry ["image"].ToString ();
						_new.ver = entry ["ver"].ToString ();
						data.list.Add (_new);
					}
				}
				// A repeated characterid in cdmst throws from Add.
				m_cd.Add(data.characterid, data);
			}
		}
	}

	// ムービー情報
	private void Movie(Hashtable table) {
		// ムービー情報取得
		ArrayList movieList = table["moviemst"] as ArrayList;
		// ムービー情報取得完了？
		if (movieList != null) {
			// メモリ確保
			m_movie = new List<MovieMst>();
			// ムービー情報分回す
			foreach (Hashtable movie in movieList) {
				// データを格納
				MovieMst data = new MovieMst ();
				data.id = movie ["movieid"].ToString ();
				data.name = movie ["moviename"].ToString ();
				// Movies stay a flat list in reply order, like miteru, so several movies can share
				// one characterid.
				data.characterid = Convert.ToInt32 (movie ["characterid"].ToString ());
				data.condition = movie ["condition"].ToString ();
				data.caption = movie ["caption"].ToString ();
				data.image = movie ["image"].ToString ();
				m_movie.Add(data);
			}
		}
	}

	// メニューけんさく君情報
	private void Tips(Hashtable table) {
		// メニューけんさく君情報取得
		ArrayList tipslist = table["tipsmst"] as ArrayList;
		// メニューけんさく君情報取得完了？
		if (tipslist != null) {
			m_tips = new List<TipsMst>();
			foreach (Hashtable tips in tipslist) {
				TipsMst data = new TipsMst ();
				// The tip's seq is stored as tipsid, so tips are identified by their order number
				// from the server.
				data.tipsid = Convert.ToInt32 (tips ["seq"].ToString());
				data.caption = tips ["caption"].ToString ();
				m_tips.Add(data);
			}
		}
	}

	// 招待コードマスター情報
	private void Invcode(Hashtable table) {
		// 招待コードマスター情報取得
		Hashtable invcode = table["invcodectrlmst"] as Hashtable;
		// 招待コードマスター情報取得完了？
		if (invcode != null) {
			m_invcode = new InvcodeMstr();
			// dispflg is kept as a number, and msg is kept as text beside it.
			m_invcode.dispflg = Convert.ToInt32(invcode ["dispflg"].ToString());
			m_invcode.msg = invcode["msg"].ToString();
		}
	}

	// 商品販売制御マスター情報
	private void Prodsell(Hashtable table) {
		// 商品販売制御マスター情報取得
		Hashtable prodsell = table["prodsellctrlmst"] as Hashtable;
		// 商品販売制御マスター情報取得完了？
		if (prodsell != null) {
			m_prodsell = new ProdsellctrlMst();
			// flg is stored as a number beside its message text; this class reads neither.
			m_prodsell.flg = Convert.ToInt32(prodsell ["flg"].ToString());
			m_prodsell.msg = prodsell["msg"].ToString();
		}
	}
	// 用語辞典情報
	private void DictionaryData(Hashtable table) {
		// 用語辞典情報群取得
		ArrayList dictionaryList = table["worddictionarymst"] as ArrayList;
		// 用語辞典情報取得完了？
		if (dictionaryList != null) {
			// メモリ確保
			m_dictionaryData = new List<DictionaryMst>();
			// 用語辞典情報分回す
			string beforData = string.Empty;
			// The output interleaves header rows and word rows in a single list, in reply order.
			foreach (Hashtable dic in dictionaryList) {
				// The initial of each word is compared with the initial of the previous word to
				// detect the start of a new group.
				string nowData = dic ["initial"].ToString();
				// イニシャルチェック
				if(nowData.CompareTo(beforData) != 0){
					DictionaryMst data = new DictionaryMst ();
					data.initial = nowData;
					data.word = "[" + nowData + "]";
					data.hiragana = string.Empty;
					// bWord false marks a header row, which has no reading or explanation.
					data.bWord = false;
					data.explanation = string.Empty;
					m_dictionaryData.Add(data);
					beforData = nowData;
				}
				DictionaryMst saveData = new DictionaryMst ();
				saveData.initial = nowData;
				saveData.word = dic ["name"].ToString();
				// The reading is wrapped in parentheses when stored, so a display shows it as it
				// is kept.
				saveData.hiragana = "(" + dic ["furigana"].ToString() + ")";
				saveData.bWord = true;
				saveData.explanation = dic ["description"].ToString();
				m_dictionaryData.Add(saveData);
			}
		}
	}
}
