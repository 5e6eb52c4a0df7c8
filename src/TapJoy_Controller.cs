/*
 * Drives Tapjoy offer wall, video and interstitial placements and mirrors SDK events into the
 * output string. Awake spawns a copy of the TJ_Object prefab named "TapjoyUnity". OnEnable
 * attaches the handlers to static Tapjoy and TJPlacement events, and OnDisable detaches the same
 * set. Placements are built and asked for content in Start when the SDK is already connected,
 * otherwise in HandleConnectSuccess. Call_Content shows a ready placement and at once requests the
 * next one. Dismissing content schedules a balance query, and earned currency opens a reward popup
 * and credits the GameController's cash.
 */
using UnityEngine;
using TapjoyUnity;
using UnityEngine.UI;

public class TapJoy_Controller : MonoBehaviour {

    public static TapJoy_Controller instance;
	/// <summary>
	/// Latest status message. Each handler that sets it overwrites the previous text, while the
	/// currency and video failure handlers only log.
	/// </summary>
	public string output = string.Empty;

	/// <summary>
	/// Null until Start or HandleConnectSuccess creates it. Call_Content uses these only after
	/// checking Tapjoy.IsConnected.
	/// </summary>
	public TJPlacement Offerwall_Placement;
	public TJPlacement Video_Placement;
	public TJPlacement Intersitial_Placement;

	public GameObject TJ_Object;

	private bool Tj_Check;
	private int num;

	void Awake () {
        // Instantiate gives the clone a "(Clone)" suffix, so the next line resets its name to
        // exactly "TapjoyUnity".
        GameObject TJ = (GameObject)Instantiate(TJ_Object, this.gameObject.transform.position, this.gameObject.transform.rotation);
        TJ.name = "TapjoyUnity";

    }

    /// <summary>
    /// Placements are built now only if the SDK is already connected; otherwise
    /// HandleConnectSuccess, hooked in OnEnable, builds them.
    /// </summary>
    void Start()
	{   

        if (Tapjoy.IsConnected)
        {
            Offerwall_Placement = TJPlacement.CreatePlacement("Offerwall");
            Intersitial_Placement = TJPlacement.CreatePlacement("Interstitial");
            Video_Placement = TJPlacement.CreatePlacement("Video");
           
			// Requesting right after creation lets content load before Call_Content first asks for
			// it.
			Offerwall_Placement.RequestContent();
            Intersitial_Placement.RequestContent();
            Video_Placement.RequestContent();
        }

    }   

	void OnEnable()
	{
		Debug.Log("Enable -- Adding Tapjoy Placement delegates");
		// Every handler added here is removed in OnDisable. These events are static, so a handler
		// left attached would keep firing on a disabled or destroyed controller.
		Tapjoy.OnConnectSuccess += HandleConnectSuccess;
		Tapjoy.OnConnectFailure += HandleConnectFailure;
		TJPlacement.OnRequestSuccess += HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure += HandlePlacementRequestFailure;
		TJPlacement.OnContentReady += HandlePlacementContentReady;
		TJPlacement.OnContentShow += HandlePlacementContentShow;
		TJPlacement.OnContentDismiss += HandlePlacementContentDismiss;

		TJPlacement.OnPurchaseRequest += HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest += HandleOnRewardRequest;

		Tapjoy.OnAwardCurrencyResponse += HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure += HandleAwardCurrencyResponseFailure;
		Tapjoy.OnSpendCurrencyResponse += HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure += HandleSpendCurrencyResponseFailure;
		Tapjoy.OnGetCurrencyBalanceResponse += HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleGetCurrencyBalanceResponseFailure;


		Tapjoy.OnEarnedCurrency += HandleEarnedCurrency;

		Tapjoy.OnVideoStart += HandleVideoStart;
		Tapjoy.OnVideoError += HandleVideoError;
		Tapjoy.OnVideoComplete += HandleVideoComplete;
	}

    /// <summary>
    /// Takes "Offerwall", "Video" or "Interstitial"; any other name, or no SDK connection, does
    /// nothing. Content that is available but not yet ready is left as is, and unavailable content
    /// is requested again. Shown content is followed at once by a new request, so the next call has
    /// something to show.
    /// </summary>
    public void Call_Content(string Placement)
    {
		if (Tapjoy.IsConnected) {
			switch (Placement) {
			case "Offerwall":
				if (Offerwall_Placement.IsContentAvailable ()) {
						if (Offerwall_Placement.IsContentReady ()) {
							Offerwall_Placement.ShowContent ();
							Offerwall_Placement.RequestContent();
						}
				}else{
					Offerwall_Placement.RequestContent();
				}
				break;

			case "Video":
				if (Video_Placement.IsContentAvailable ()) {
					if (Video_Placement.IsContentReady ()) {
						Video_Placement.ShowContent ();
						Video_Placement.RequestContent();
					}
				}else{
					Video_Placement.RequestContent();
				}
				break;

			case "Interstitial":
				if (Intersitial_Placement.IsContentAvailable ()) {
					if (Intersitial_Placement.IsContentReady ()) {
						Intersitial_Placement.ShowContent ();
						Intersitial_Placement.RequestContent();
					}
				}else{
					Intersitial_Placement.RequestContent();
				}
				break;
			}
		}
			
    }

	void OnDisable()
	{
		Debug.Log ("C#: Disabling and removing Tapjoy Delegates");
		Tj_Check = false;
		Tapjoy.OnConnectSuccess -= HandleConnectSuccess;
		Tapjoy.OnConnectFailure -= HandleConnectFailure;
		Debug.Log("C#: Disabling and removing Tapjoy Delegates");
		TJPlacement.OnRequestSuccess -= HandlePlacementRequestSuccess;
		TJPlacement.OnRequestFailure -= HandlePlacementRequestFailure;
		TJPlacement.OnContentReady -= HandlePlacementContentReady;
		TJPlacement.OnContentShow -= HandlePlacementContentShow;
		TJPlacement.OnContentDismiss -= HandlePlacementContentDismiss;

		TJPlacement.OnPurchaseRequest -= HandleOnPurchaseRequest;
		TJPlacement.OnRewardRequest -= HandleOnRewardRequest;

		Tapjoy.OnAwardCurrencyResponse -= HandleAwardCurrencyResponse;
		Tapjoy.OnAwardCurrencyResponseFailure -= HandleAwardCurrencyResponseFailure;
		Tapjoy.OnSpendCurrencyResponse -= HandleSpendCurrencyResponse;
		Tapjoy.OnSpendCurrencyResponseFailure -= HandleSpendCurrencyResponseFailure;
		Tapjoy.OnGetCurrencyBalanceResponse -= HandleGetCurrencyBalanceResponse;
		Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleGetCurrencyBalanceResponseFailure;
		Tapjoy.OnEarnedCurrency -= HandleEarnedCurrency;

		Tapjoy.OnVideoStart -= HandleVideoStart;
		Tapjoy.OnVideoError -= HandleVideoError;
		Tapjoy.OnVideoComplete -= HandleVideoComplete;
	}


    /// <summary>
    /// Builds all three placements, requests their content and asks for the balance, which arrives
    /// in HandleGetCurrencyBalanceResponse. If Start already created placements, these fields are
    /// replaced with fresh ones.
    /// </summary>
    public void HandleConnectSuccess()
	{
		Debug.Log ("C#: Handle Connect Success");

        Offerwall_Placement = TJPlacement.CreatePlacement("Offerwall");
        Intersitial_Placement = TJPlacement.CreatePlacement("Interstitial");
        Video_Placement = TJPlacement.CreatePlacement("Video");

        Offerwall_Placement.RequestContent();
        Intersitial_Placement.RequestContent();
        Video_Placement.RequestContent();
        Tapjoy.GetCurrencyBalance();
    }

	/// <summary>
	/// Retries by calling Tapjoy.Connect again straight away; there is no delay or attempt limit
	/// here.
	/// </summary>
	public void HandleConnectFailure(){
		Debug.Log("C#: Handle Connect Failure");
		Tapjoy.Connect ();
	}



    /// <summary>
    /// output changes only when content is available; a successful request that found nothing
    /// leaves the previous message.
    /// </summary>
    public void HandlePlacementRequestSuccess(TJPlacement placement)
	{ 
		if (placement.IsContentAvailable ()) {
			Debug.Log ("C#: Content available for " + placement.GetName());
			output = "Content available for " + placement.GetName();

		}
	}

	public void HandlePlacementRequestFailure(TJPlacement placement, string error)
	{
		Debug.Log("C#: HandlePlacementRequestFailure");
		Debug.Log( "C#: Request for " + placement.GetName() + " has failed because: " + error);
		output = "Request for " + placement.GetName() + " has failed because: " + error;
	}

	/// <summary>
	/// output is set whether or not content turns out to be available; only the log differs.
	/// </summary>
	public void HandlePlacementContentReady(TJPlacement placement)
	{
		Debug.Log("C#: HandlePlacementContentReady");
		output = "HandlePlacementContentReady";

		if (!placement.IsContentAvailable ()) {
			Debug.Log("C#: no content");
		}
	}

	public void HandlePlacementContentShow(TJPlacement placement)
	{
		Debug.Log("C#: HandlePlacementContentShow");
			
		output = "TJPlacement has been Received";
	}

	public void HandlePlacementContentDismiss(TJPlacement placement)
	{
        Debug.Log("C#: HandlePlacementContentDismiss");

		output = "TJPlacement has been dismissed";

		// Invoke finds Check_Balance by name one second after dismissal, so renaming that method
		// silently stops the balance refresh.
		Invoke("Check_Balance",1);
    }

	void Check_Balance(){
		Tapjoy.GetCurrencyBalance ();
	}

	/// <summary>
	/// Acknowledges the purchase request without acting on productId. The reward handler below
	/// likewise completes without granting itemId or quantity.
	/// </summary>
	void HandleOnPurchaseRequest(TJPlacement placement, TJActionRequest request, string productId)
	{
		Debug.Log("C#: HandleOnPurchaseRequest");
        request.Completed();
    }

	void HandleOnRewardRequest(TJPlacement placement, TJActionRequest request, string itemId, int quantity)
	{
		Debug.Log("C#: HandleOnRewardRequest");
        request.Completed();
	}

	public void HandleAwardCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log ("C#: HandleAwardCurrencySucceeded: currencyName: " + currencyName + ", balance: " + balance);
		output = "Awarded Currency -- " + currencyName + " Balance: " + balance;
	}

	public void HandleAwardCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleAwardCurrencyResponseFailure: " + error);
	}

	/// <summary>
	/// Answers the queries from HandleConnectSuccess and Check_Balance. For currency "Gems" and
	/// balance 120, output becomes "Gems Balance: 120".
	/// </summary>
	public void HandleGetCurrencyBalanceResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponse: currencyName: " + currencyName + ", balance: " + balance);

		output = currencyName + " Balance: " + balance.ToString();
    }

	public void HandleGetCurrencyBalanceResponseFailure(string error)
	{
		Debug.Log("C#: HandleGetCurrencyBalanceResponseFailure: " + error);
	}

	public void HandleSpendCurrencyResponse(string currencyName, int balance)
	{
		Debug.Log("C#: HandleSpendCurrencyResponse: currencyName: " + currencyName + ", balance: " + balance);
		output = currencyName + " Balance: " + balance;
	}

	public void HandleSpendCurrencyResponseFailure(string error)
	{
		Debug.Log("C#: HandleSpendCurrencyResponseFailure: " + error);
	}

	/// <summary>
	/// Needs a GameController in the scene: it supplies the popup prefab, parents the popup and
	/// receives amount through UpdateCash. For amount 50 the popup text reads "You have been
	/// rewarded 50 ", then the currency name and a period.
	/// </summary>
	public void HandleEarnedCurrency(string currencyName, int amount)
	{
        GameController gameController = FindObjectOfType<GameController>();
        GameObject popupPrefab = gameController.popup;

        GameObject popup = Instantiate<GameObject>(popupPrefab);
        popup.GetComponent<PopUp>().setPopUp("Congratulations!", "You have been rewarded " + amount.ToString() + " " + currencyName + ".", "ok","ok");
        popup.name = "TapJoyReward";
        // Passing false keeps the prefab's local position, rotation and scale under the new parent
        // instead of preserving its world placement.
        popup.gameObject.transform.SetParent(gameController.gameObject.transform, false);
        gameController.UpdateCash(amount);
    }

	/// <summary>
	/// The three video callbacks only log and change no state.
	/// </summary>
	public void HandleVideoStart()
	{
		Debug.Log("C#: HandleVideoStarted");
	}

	public void HandleVideoError(string status)
	{
		Debug.Log("C#: HandleVideoError, status: " + status);
	}

	public void HandleVideoComplete()
	{
		Debug.Log("C#: HandleVideoComplete");
	}
}
