/*
 * Requests the product list and keeps three parallel lists built from the prodlist array: product
 * ids, prices and value amounts. Index i in each list describes the same product. ConvertData
 * clears the old lists through Release and always creates the price and value lists. It creates
 * the id list only when prodlist is present, so without it DataList returns null while PriceList
 * and GList return empty lists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ProductInterface : NADB {

	//! 商品情報
	private List<string> m_list;
	//! 価格
	private List<int> m_price;
	//! 価値
	private List<int> m_g;

	// コンストラクタ
	public ProductInterface() {
	}

	// リリース
	public override void Release() {
		if( m_list != null ){
			m_list.Clear();
			m_list = null;
		}
		if(m_price != null){
			m_price.Clear();
			m_price = null;
		}
		if(m_g != null){
			m_g.Clear();
			m_g = null;
		}
		NADebug.Log("ProductInterface_Release");
	}

	// コマンド作成
	public void Command(int no) {
		// ブラウザ用コマンド
		string cmd = "uid=" + DataBase.Inst().Login().UID() +
						"&ticket=" + NAHsp.GetTicket() +
						"&appver=" + PrileLin.NAFileSave.Inst().Version().app +
						"&dataver=" + PrileLin.NAFileSave.Inst().Version().file +
						"&os=" + DBGDefine.OS + "&s=" + DBGDefine.CODING;
		m_command = "getProduct.privilix?" +cmd;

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
		base.ConvertData(table);
		// 商品情報の変換
		ArrayList product =  table["prodlist"] as ArrayList;
		m_price = new List<int>();
		m_g = new List<int>();
		if(product != null) {
			m_list = new List<string>();
			// One add to each list per product keeps the three lists the same length and aligned
			// by index.
			foreach(Hashtable tip in product){
				string _name = tip["productid"].ToString();
				m_list.Add(_name);
				int _price = Convert.ToInt32(tip["price"]);
				m_price.Add(_price);
				int _value = Convert.ToInt32(tip["value"]);
				m_g.Add(_value);
			}
		}
	}

	// 返値
	// 商品情報
	public List<string> DataList() {
		return m_list;
	}
	// 価格
	public List<int> PriceList() {
		return m_price;
	}
	// 価値
	public List<int> GList() {
		return m_g;
	}
}
