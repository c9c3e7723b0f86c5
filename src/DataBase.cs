using UnityEngine;
using PrileLin;

/// <summary>
/// The game server's client: one interface a command. A caller sets a command up with
/// X().Command(...), sends it with Access(Type.X), polls IsDone() and then reads ErrorCode() and
/// the interface's data. One command runs at a time.
/// </summary>
public class DataBase {
	/// <summary>コマンドの種類</summary>
	public enum Type {
		Login,
		Master,
		User,
		Product,
		Reward,
		TrialRead,
		StoryRead,
		StoryBuy,
		StoryInfo,
		GetDL,
		CompleteDL,
		GetCpTarget,
		BuyItem,
		ItemDelivery,
		SetName,
		SetAddress,
		SetStorySave,
	}

	/// <summary>How the caller handles the next error.</summary>
	public enum ErrorType {
		Normal,
		DisplayOnly,
	}

	private static DataBase m_inst = null;

	private LoginInterface m_login = new LoginInterface();
	private MasterInterface m_master = new MasterInterface();
	private UserInterface m_user = new UserInterface();
	private ProductInterface m_product = new ProductInterface();
	private RewardInterface m_reward = new RewardInterface();
	private TrialReadInterface m_trialRead = new TrialReadInterface();
	private StoryReadInterface m_storyRead = new StoryReadInterface();
	private StoryBuyInterface m_storyBuy = new StoryBuyInterface();
	private StoryInfoInterface m_storyInfo = new StoryInfoInterface();
	private GetDLInterface m_getDL = new GetDLInterface();
	private CompleteInterface m_complete = new CompleteInterface();
	private GetCpTargetInterface m_getCpTarget = new GetCpTargetInterface();
	private BuyItemInterface m_buyItem = new BuyItemInterface();
	private ItemDeliveryInterface m_itemDelivery = new ItemDeliveryInterface();
	private SetNameInterface m_setName = new SetNameInterface();
	private SetAddressInterface m_setAddress = new SetAddressInterface();
	private SetStorySaveInterface m_setStorySave = new SetStorySaveInterface();

	//! 通信中のコマンド
	private NADB m_current = null;
	//! Access でローディングを出したか
	private bool m_loading = false;
	private ErrorType m_errorType = ErrorType.Normal;

	// インスタンス取得
	public static DataBase Inst() {
		if (m_inst == null) {
			m_inst = new DataBase();
		}
		return m_inst;
	}

	// リリース: drops every reply; Inst() then builds a fresh instance
	public void Release() {
		m_login.Release();
		m_master.Release();
		m_user.Release();
		m_product.Release();
		m_reward.Release();
		m_trialRead.Release();
		m_storyRead.Release();
		m_storyBuy.Release();
		m_storyInfo.Release();
		m_getDL.Release();
		m_complete.Release();
		m_getCpTarget.Release();
		m_buyItem.Release();
		m_itemDelivery.Release();
		m_setName.Release();
		m_setAddress.Release();
		m_setStorySave.Release();
		m_current = null;
		m_inst = null;
	}

	/// <summary>
	/// Sends the command set up on the interface of this type. bLoading shows the loading
	/// indicator until IsDone(true) sees the reply.
	/// </summary>
	public void Access(Type type, bool bLoading = false) {
		switch (type) {
		case Type.Login: m_current = m_login; break;
		case Type.Master: m_current = m_master; break;
		case Type.User: m_current = m_user; break;
		case Type.Product: m_current = m_product; break;
		case Type.Reward: m_current = m_reward; break;
		case Type.TrialRead: m_current = m_trialRead; break;
		case Type.StoryRead: m_current = m_storyRead; break;
		case Type.StoryBuy: m_current = m_storyBuy; break;
		case Type.StoryInfo: m_current = m_storyInfo; break;
		case Type.GetDL: m_current = m_getDL; break;
		case Type.CompleteDL: m_current = m_complete; break;
		case Type.GetCpTarget: m_current = m_getCpTarget; break;
		case Type.BuyItem: m_current = m_buyItem; break;
		case Type.ItemDelivery: m_current = m_itemDelivery; break;
		case Type.SetName: m_current = m_setName; break;
		case Type.SetAddress: m_current = m_setAddress; break;
		case Type.SetStorySave: m_current = m_setStorySave; break;
		}
		if (bLoading) {
			Loading.Inst().ON(true, true, false);
			m_loading = true;
		}
		m_current.Connect();
	}

	/// <summary>
	/// True once the last command's reply is in and converted (also with no command sent).
	/// bLoading hides the loading indicator that Access showed.
	/// </summary>
	public bool IsDone(bool bLoading = false) {
		if (m_current != null && !m_current.ConectState()) {
			return false;
		}
		if (bLoading && m_loading) {
			Loading.Inst().OFF();
			m_loading = false;
		}
		return true;
	}

	// エラー ("" = the reply arrived)
	public string Error() {
		return m_current != null ? m_current.Error() : string.Empty;
	}

	// エラーコード (0 = OK, -1 = network)
	public int ErrorCode() {
		return m_current != null ? m_current.ErrorCode() : 0;
	}

	// エラーメッセージ
	public string ErrorMsg() {
		return m_current != null ? m_current.ErrorMsg() : string.Empty;
	}

	// エラー時の扱い
	public void SetErrorType(ErrorType type) {
		m_errorType = type;
	}

	// 各コマンド
	public LoginInterface Login() { return m_login; }
	public MasterInterface Master() { return m_master; }
	public UserInterface User() { return m_user; }
	public ProductInterface Product() { return m_product; }
	public RewardInterface Reward() { return m_reward; }
	public TrialReadInterface TrialRead() { return m_trialRead; }
	public StoryReadInterface StoryRead() { return m_storyRead; }
	public StoryBuyInterface StoryBuy() { return m_storyBuy; }
	public StoryInfoInterface StoryInfo() { return m_storyInfo; }
	public GetDLInterface GetDL() { return m_getDL; }
	public CompleteInterface Complete() { return m_complete; }
	public GetCpTargetInterface GetCpTarget() { return m_getCpTarget; }
	public BuyItemInterface BuyItem() { return m_buyItem; }
	public ItemDeliveryInterface ItemDelivery() { return m_itemDelivery; }
	public SetNameInterface SetName() { return m_setName; }
	public SetAddressInterface SetAddress() { return m_setAddress; }
	public SetStorySaveInterface SetStorySave() { return m_setStorySave; }
}
