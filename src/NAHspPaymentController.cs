/*
 * Runs in-app purchases through the HSP payment SDK as three polled state fields. Initialize must
 * be called first. RequestProductValidation then sets validation to Idle and asks the SDK for
 * product infos; that callback writes store prices into the product database and ends at Success
 * or Failure. ProductPurchase sets purchase and delivery to Idle and starts a purchase; on success
 * its callback marks the purchase Success and at once requests item delivery, whose callback
 * records the transaction and calls ProductPurchaseSuccess or ProductPurchaseFailure. Purchase
 * Success can therefore be visible before delivery settles, so a caller waiting for items must
 * also watch the delivery state.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Static state machine for validation, purchase and delivery; callers poll the Get…State accessors
/// while the SDK callbacks update them.
/// </summary>
public class NAHspPaymentController
{
	#region Member Variables...
	
	/// <summary>
	/// Set only by Initialize and never cleared, so after the first Initialize every entry point
	/// passes its check.
	/// </summary>
	private static bool m_bInitialize = false;

	//状態フラグ定義
	private static emValidationState m_validationState;		//プロダクトバリデーション状態
	/// <summary>
	/// Static enum fields start at Non, the zero value, so a read before any request returns Non
	/// rather than Idle.
	/// </summary>
	private static emPurchaseState m_purchaseState;			//課金状態
	private static emDeliveryState m_deliveryState;			//アイテム配布状態

	//プロダクトリスト保持
	private static System.Collections.ArrayList m_productIdArrayList = null;
	/// <summary>
	/// Written only when a delivery succeeds and not reset by a new purchase, so after a failed
	/// delivery these still hold the previous transaction.
	/// </summary>
	private static long m_transactionId = 0;
	private static int m_transactionItemCnt = 0;

	#endregion

	#region Member Functions

	/*======================*/
	/* staticメソッド群		*/
	/*======================*/

	// プロダクトリスト保持用のArrayListを返す
	public static System.Collections.ArrayList GetProductIdArrayList()
	{
		return m_productIdArrayList;
	}

	/*======================*/
	/* callabckメソッド群	*/
	/*======================*/

	//課金処理のコールバック
	public class CallbackPurchase : HSPPayment.HSPPurchaseCB
	{
		public void OnPurchase(HSPResult result)
		{

			// The purchase is marked Success before delivery is requested; delivery then runs as a
			// second asynchronous step with its own callback.
			if (result.IsSuccess())
			{
				//課金結果を更新
				NAHspPaymentController.m_purchaseState = emPurchaseState.Success;

				//アイテム配布要求
				HSPItemDelivery.RequestItemDelivery(new CallbackReqItemDelivery());
			}
			else
			{
				UnityEngine.Debug.Log(String.Format("Error code：{0}\n{1}", result.GetCode(), result.GetMessage()));
                // No transaction exists yet at this stage, so an empty ID is passed; the result
                // code then selects Cancel, notloggedin or Failure.
                NAHspPaymentController.ProductPurchaseFailure(string.Empty, result, result.GetMessage());
			}
		}
	}
	//プロダクト情報取得(itunes)のコールバック
	public class CallbackReqProductInfo : HSPPayment.HSPProductInfosCB
	{
        /// <summary>
        /// Answers the request made by ProductValidation; the validation state stays Idle until
        /// this callback writes Success or Failure.
        /// </summary>
        public void onProductInfos(List<HSPPaymentProductInfo> productInfos, HSPResult result)
		{
            bool isValidation = true;
            if (result.IsSuccess())
            {
                List<string> itemNameList = DataBase.Inst().Product().DataList();               // アイテム名称＆ｉｄリスト
                List<int> itemPriceList = DataBase.Inst().Product().PriceList();                // アイテム価格リスト

                foreach (HSPPaymentProductInfo item in productInfos)
			    {
                    // There is no break after a match, so a product ID found at several indexes
                    // updates each of them; with names [A, B, A] and a store price of 120 for A,
                    // indexes 0 and 2 both get 120.
                    for ( int ii = 0; ii < itemNameList.Count; ii++) {
                        if (item.GetProductID().Equals(itemNameList[ii]))
                        {
                            // Prices for IDs beyond the current price list are appended; matching
                            // IDs overwrite the list entry at the same index.
                            if (itemPriceList.Count <= ii) {
                                DataBase.Inst().Product().PriceList().Add((int)item.GetPrice());
                            } else {
                                DataBase.Inst().Product().PriceList()[ii] = (int)item.GetPrice();
                            }
                        }
                    }

                    // A zero or negative price fails validation for the whole set, but the rest of
                    // the list is still processed.
                    if (item.GetPrice() <= 0)
                    {
                        NADebug.Log("ProductValidationSuccess() -  Error Create Product Info List. price info is zero...productid:" + item.GetProductID() + ", price:" + (int)item.GetPrice());
                        isValidation = false;
                    }
                    // Each item is disposed after its price is read and must not be used later.
                    item.Dispose();
			    }

                // An empty product list counts as a failure, as an error the SDK reports does.
                if (productInfos.Count <= 0)
                {
                    //リストが空の場合の対策
                    isValidation = false;
                }

                if (isValidation)
                {
                    //バリデーション更新
                    NAHspPaymentController.m_validationState = NAHspPaymentController.emValidationState.Success;
                }
                else {
                    //バリデーション更新
                    NAHspPaymentController.m_validationState = NAHspPaymentController.emValidationState.Failure;
                }
			}
            else {
                // When the SDK reports an error the product list is not read, no price is updated
                // and validation fails.
                NAHspPaymentController.m_validationState = NAHspPaymentController.emValidationState.Failure;
            }
		}
	}
	//プロダクトバリデーション取得(android)
	public class CallbackGoogleProductInfo : HSPPayment.HSPGoogleProductInfoCB
	{
		public void onProductInfos(List<GoogleProductInfo> googleProductInfoList)
		{
		
		}
	}
	//プロダクトバリデーション取得(ios)
	public class CallbackAppleProductInfo : HSPPayment.HSPStoreProductInfoCB
	{
		public void onProductInfos(List<StoreProductInfo> storeProductInfoList)
		{

		}
	}
	
	// アイテム配布要求のコールバック
	public class CallbackReqItemDelivery : HSPItemDelivery.HSPRequestItemDeliveryCB
	{
		public void OnRequestItemDelivery(HSPResult result, long transactionId, List<HSPItemDelivery.HSPItemInfo> itemInfoList, string receipt)
		{

			// The item list and receipt are read only on success.
			if (result.IsSuccess())
			{
				List<long> withdrawnSeqList = new List<long>();
				foreach(HSPItemDelivery.HSPItemInfo itemInfo in itemInfoList)
				{
					withdrawnSeqList.Add(itemInfo.GetItemSequence());
				}

				//完了フラグとっとく
				NAHspPaymentController.m_deliveryState = emDeliveryState.Success;
                // The item count is the number of item infos in this response, for example 2 when
                // two items arrive together.
                NAHspPaymentController.m_transactionId = transactionId;
                NAHspPaymentController.m_transactionItemCnt = itemInfoList.Count;

                // m_purchaseState becomes Success again here, after delivery succeeds.
                NAHspPaymentController.ProductPurchaseSuccess(transactionId.ToString(), receipt, "");
			}
			else
			{
                //フラグ更新（成功せず）
                NAHspPaymentController.m_deliveryState = emDeliveryState.Failure;

                // Unlike the purchase callback, a transaction ID exists here and is passed on even
                // on failure.
                NAHspPaymentController.ProductPurchaseFailure(transactionId.ToString(), result, result.GetMessage());
			}
		}
	}

	/*======================*/
	/* メソッド群			*/
	/*======================*/

	// 初期化
	public static bool Initialize()
	{
		UnityEngine.Debug.Log("NAHspPaymentController::Initialize()");

		//初期化済みチェック
		if(m_bInitialize)
		{
			UnityEngine.Debug.Log("NAHspPaymentController Initialized...");
			// Both paths return true, so a repeated call only logs and changes nothing.
			return m_bInitialize;
		}

		m_bInitialize = true;
		return m_bInitialize;

	}

	//Prdouctバリデーション呼び出し
	public static bool RequestProductValidation(string[] productIDs)
	{
		//初期化チェック
		if(!m_bInitialize)
		{
			UnityEngine.Debug.Log("NAHspPaymentController - Error -No Initialize...");
			return false;
		}

		//バリデーション必須フラグ更新
		NAHspPaymentController.m_validationState = NAHspPaymentController.emValidationState.Idle;

		//バリデーション呼び出し
		bool flag = ProductValidation(productIDs);
		// ProductValidation returns false when the controller is not initialized or the ID array
		// is null or empty; the state is then forced to Failure so pollers do not wait on Idle
		// forever.
		if(!flag)
		{
			UnityEngine.Debug.Log("NAHspPaymentController::RequestSetUp() - Failed ProductValiadtion...");
			//失敗したのでステートも戻しておく
			m_validationState = emValidationState.Failure;
			return false;
		}
		
		// True only means the load request was sent; the outcome arrives later through the
		// validation state.
		return true;
	}

	//課金リクエスト
	public static bool ProductPurchase(string productID, string memberID, string gsRequestString)
	{

		//課金フラグ初期化
		m_purchaseState = emPurchaseState.Failure;

		//初期化チェック
		if(!m_bInitialize)
		{
			UnityEngine.Debug.Log("---------- Failed NAHspPaymentController ProductPurchase. Not Initialized!");
			return false;
		}

		//初期化チェック
		if(NAHspPaymentController.m_purchaseState == emPurchaseState.Idle)
		{
			UnityEngine.Debug.Log("---------- Failed NAHspPaymentController ProductPurchase. emPurchaseState is Idle!!");
			return false;
		}

		UnityEngine.Debug.Log("NAHspPaymentController::ProductPurchase() - ProductID:"+productID + ", memberID:" + memberID + ", gsRequestString:" + gsRequestString);

		//課金処理フラグを初期化
		NAHspPaymentController.m_purchaseState = emPurchaseState.Idle;

		//配布フラグをここでもクリアしとく
		m_deliveryState = emDeliveryState.Idle;

		//課金処理リクエスト
		HSPPayment.Purchase(productID, new CallbackPurchase());

		// True means the purchase request was sent; purchase and delivery both stay Idle until the
		// callbacks answer.
		return true;
	}

	//アイテム配布
	public static void RequestItemDelivery()
	{
		//配布フラグをクリアしとく
		m_deliveryState = emDeliveryState.Idle;

		// Uses the same delivery callback as a purchase, so a successful delivery here also sets
		// the purchase state to Success and records the transaction.
		HSPItemDelivery.RequestItemDelivery(new CallbackReqItemDelivery());
	}

	// 状態フラグ変えるのは内部クラスなのでやっぱりアクセサ
	public static NAHspPaymentController.emValidationState GetValidationState()
	{
		return m_validationState;
	}

	public static NAHspPaymentController.emPurchaseState GetPurchaseState()
	{
		return m_purchaseState;
	}

	public static NAHspPaymentController.emDeliveryState GetDeliveryState()
	{
		return m_deliveryState;
	}

	public static long GetTransactionId()
	{
		return m_transactionId;
	}
	
	/// <summary>
	/// The int count is widened to long on return.
	/// </summary>
	public static long GetTransactionItemCnt()
	{
		return m_transactionItemCnt;
	}
	
	/*
	 プロダクトバリデーション
 	*/
	private static bool ProductValidation(IList<string> productIDs)
	{
		//初期化されてませんとイニシャライズエラー
		if(!m_bInitialize)
		{
			UnityEngine.Debug.Log("---------- Failed NAHspPaymentController ProductValidation. Not Initialized!");
			return false;
		}
		
		//プロダクトID未登録はForループ抜けるのでNULLチェックしておく
        if (productIDs == null || productIDs.Count == 0) {
            // Null or empty IDs stop validation before any SDK request is made.
            UnityEngine.Debug.Log("---------- Failed NAHspPaymentController ProductValidation. Ivalied argment!");
            return false;
        }

        //IOS8対応:価格取得では、ファイル読み込みが既存であるため、省略
		//IOS8対応:ロケール情報を参照したアイテム情報を改めて所得する
		HSPPayment.LoadProductInfos(new CallbackReqProductInfo());
		
		return true;
	}

	/*
	 課金処理成功コールバック
	*/
	public static void ProductPurchaseSuccess(string transactionID, string receipt, string gsResponseString)
	{
		UnityEngine.Debug.Log("TransactionID : " + transactionID);
		UnityEngine.Debug.Log("Receipt : " + receipt);
		UnityEngine.Debug.Log("GsResponseString : " + gsResponseString);
		UnityEngine.Debug.Log("Purchase Success");

		// Only the state changes here; the transaction ID, receipt and response string are just
		// logged.
		NAHspPaymentController.m_purchaseState = emPurchaseState.Success;
	}

	/*
	 課金処理失敗コールバック
	*/
	public static void  ProductPurchaseFailure(string transactionID, HSPResult result, string message)
	{
		UnityEngine.Debug.Log("TransactionID : " + transactionID);
		UnityEngine.Debug.Log("Error : " + result.GetCode().ToString());
		UnityEngine.Debug.Log("Message : " + message);
		UnityEngine.Debug.Log("Purchase Failure");

		//ユーザーキャンセル
		if(result.GetCode() == 524296)
		{
			UnityEngine.Debug.Log("ProductPurchaseFailure - HSPPAYMENT_ERROR_USER_CANCEL...");
			// Per the log text, a user cancel maps to Cancel and a not-logged-in error to
			// notloggedin; any other code falls through to Failure.
			NAHspPaymentController.m_purchaseState = emPurchaseState.Cancel;
		}
		
		// 016.06.22 HSPライブラリ1.16対応
		else if(result.GetCode() == 524292)
		{
			UnityEngine.Debug.Log("ProductPurchaseFailure - HSPPAYMENT_ERROR_NOT_LOGGED_IN...");
			NAHspPaymentController.m_purchaseState = emPurchaseState.notloggedin;
		}
		else
		{
			NAHspPaymentController.m_purchaseState = emPurchaseState.Failure;
		}
	}

	#endregion

	#region HSP 配布フラグ状態変数

	/*
	列挙型定義
	*/
	//アイテム配布成功状態処理
	public enum emDeliveryState
	{
		/// <summary>
		/// Num follows the last real state and equals the count of states before it, here 4.
		/// </summary>
		Non = 0,		//なし
		Idle,			//初期化中
		Success,		//配布成功
		Failure,		//配布失敗
		Num				//状態数
	};

	//課金成功状態処理
	public enum emPurchaseState
	{
		Non = 0,		//なし
		Idle,			//初期化中
		Success,		//課金成功
		Failure,		//課金失敗
		Cancel,			//ユーザーキャンセル
		deferred,		//購入待ち
		duplicated,		//重複注文
		notloggedin,	//未ログイン状態
		/// <summary>
		/// Num equals the count of purchase states before it, here 8.
		/// </summary>
		Num				//状態数
	};

	//バリデーション処理
	public enum emValidationState
	{
		Non = 0,		//なし
		Idle,			//初期化中
		Success,		//取得成功
		Failure,		//取得失敗
		/// <summary>
		/// Num equals the count of validation states before it, here 4.
		/// </summary>
		Num				//状態数
	};

	#endregion
}
