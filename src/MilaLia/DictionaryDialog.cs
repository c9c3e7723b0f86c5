/*
 * Shows one dictionary term and its explanation from the dictionary master data, with a close
 * button and a dictionary button. Load starts the layout file, and IsDone pumps the layout until
 * the file is ready and then runs Init once; Init builds the two text meshes and leaves the dialog
 * closed. After that, setTerm fills the texts, Open and Close show or hide the dialog with a
 * sound, and OnButton stores Yes for the dictionary button or No for close in m_result for the
 * caller to read.
 */
namespace MilaLia
{
	using System.Collections.Generic;
	using PrileLin;

	public class DictionaryDialog : DialogBase
	{
		/// <summary>
		/// Slot 0 holds the term with its reading and slot 1 the explanation; Init places each one
		/// on the layout mesh at txt_upper plus its index, so those two layout ids must be
		/// consecutive.
		/// </summary>
		private NATextMesh[] m_text = new NATextMesh[2];
	
		public DictionaryDialog()
		{
		
		}
	
		/// <summary>
		/// 最初の設定
		/// </summary>
		public override void Load(byte count)
		{
			m_layout = new NALayOut();
			m_layout.FileLoad("ui/story_menu/dialog_dictionary", OnButton, false);
		}
	
		public override bool IsDone(byte count)
		{
			m_layout.Proc();
		
			if(m_layout.FileWait())
			{
				// Init runs on the first poll that sees the file ready, so the text meshes exist
				// only once IsDone has returned true.
				Init();
				return true;
			}
		
			return false;
		}
	
		/// <summary>
		/// 初期化
		/// </summary>
		public override void Init()
		{
			m_parent.name = "辞書";
			m_layout.SetParent(m_parent);
		
			for(int j = 0; j < m_text.Length; j++)
			{
				m_text[j] = new NATextMesh();
				m_text[j].SetPositionToNAMesh(m_layout.GetMesh((int)layOut_dialog_dictionary.txt_upper + j), NATextMesh.AnchorType.LEFT_UP);
				m_text[j].Align(PrileLin.TextAlign.Left);
				m_text[j].ColorNo(0);
				m_text[j].FontSize(13);
				m_text[j].Parent(m_parent);
			}
		
			// ボタンの表示設定
			m_layout.GetButton((int)layOut_dialog_dictionary.btn_close).TextDraw("とじる");
			m_layout.GetButton((int)layOut_dialog_dictionary.btn_close).TextColor(0);
			m_layout.GetButton((int)layOut_dialog_dictionary.btn_dictionary).TextDraw("用語辞典");
			m_layout.GetButton((int)layOut_dialog_dictionary.btn_dictionary).TextColor(0);
		
			m_parent.transform.position = new UnityEngine.Vector3(0, 0, 5);
			m_stop_se = true;
		
			// Init ends with the dialog closed; the caller shows it later with Open.
			base.Close();
		}
	
		/// <summary>
		/// 解放
		/// </summary>
		public override void Release()
		{
			for(int j = 0; j < m_text.Length; j++)
			{
				m_text[j].Release();
				m_text[j] = null;
			}
			base.Release();
		}
	
		/// <summary>
		/// The meshes are created in Init, so this must run only after IsDone has returned true.
		/// The search is linear with an exact CompareTo match, and the first matching entry wins. A
		/// term with no match clears both texts.
		/// </summary>
		public void setTerm(string strTerm)
		{
			List<DictionaryMst> lstDictionary = DataBase.Inst().Master().DictionaryData();
			for(int i = 0; i < lstDictionary.Count; i++)
			{
				if(lstDictionary[i].word.CompareTo(strTerm) == 0)
				{
					// The term and its reading are joined with no separator between them.
					m_text[0].Draw(strTerm + lstDictionary[i].hiragana);
					m_text[1].Draw(lstDictionary[i].explanation);
					return;
				}
			}
			m_text[0].Draw(string.Empty);
			m_text[1].Draw(string.Empty);
		}
		
		/// <summary>
		/// ダイアログを開く
		/// </summary>
		public override void Open()
		{
			m_stop_se = true;
			base.Open();
			CommonSE.Inst().Play(CommonSE.SE_TYPE.SE004);
		}
	
		/// <summary>
		/// ダイアログを閉じる
		/// </summary>
		public override void Close()
		{
			base.Close();
			CommonSE.Inst().Play(CommonSE.SE_TYPE.SE005);
		}
	
		public override void Proc()
		{
			if(m_layout != null)
			{
				m_layout.Proc();
			}
		}
		
		protected override void OnButton(NAButton button)
		{
			switch(button.GetVarInt())
			{
				case (int)layOut_dialog_dictionary.btn_close:
					m_result = emResult.No;
					break;
				case (int)layOut_dialog_dictionary.btn_dictionary:
				{
					m_result = emResult.Yes;
					break;
				}
			}
		}
	}
}
