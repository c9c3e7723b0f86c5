/*
 * A sample Unity component that, on Start, creates the core instance, initializes the payment
 * controller and asks it to validate the product ID list. Each GUI pass then draws three buttons:
 * login, opening the "gameplus" UI page through a URI, and buying the first product.
 */
using UnityEngine;

public class HspSampleBehaviourScript : MonoBehaviour
{
    private const string AndroidLicenseKey = "YOUR_ANDROID_LICENSE_KEY";

    private string[] productIDs = new string[]
    {
        "i_10242_g_0001",
        "i_10242_g_0002",
        "i_10242_g_0003",
        "i_10242_g_0004",
        "i_10242_g_0005",
    };

    // Use this for initialization
    void Start ()
    {
        // HSP SDK 설정.
        if (HSPCore.CreateInstance(0, "YOUR_GAME_ID", "1.0.0"))
        {
            // Logcat에서 잘 구동되고 있는지 확인.
            Debug.Log("HSPCore.CreateInstance():TRUE");
        }
        else
        {
            // Logcat에서 잘 구동되고 있는지 확인.
            Debug.Log("HSPCore.CreateInstance():FALSE");
        }

        NAHspPaymentController.Initialize();
        NAHspPaymentController.RequestProductValidation(productIDs);
   }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    private void OnGUI()
    {
        // 로그인 버튼.
        if (GUI.Button(new Rect(10, 10, 100, 100), "Login"))
        {
            NAHsp.Login(false);
        }

        if (GUI.Button(new Rect(10, 120, 100, 100), "Main UI Page"))
        {
            HSPUiUri uri = HSPUiFactory.GetUiUri("gameplus");
            HSPUiLauncher.GetInstance().Launch(uri);
        }

        // The label is rebuilt on every OnGUI call, so the purchase and validation states shown
        // are re-read on each repaint.
        if (GUI.Button(new Rect(10, 240, Screen.width - 20, 100), "Purchase:" + NAHspPaymentController.GetPurchaseState().ToString() + ", Valid:" + NAHspPaymentController.GetValidationState().ToString()))
        {
            // Always buys productIDs[0] for the current member number, with an empty string as the
            // last argument.
            NAHspPaymentController.ProductPurchase(productIDs[0], NAHsp.GetMemberNo(), string.Empty);
        }
    }
}
