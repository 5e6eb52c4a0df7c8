/*
 * Fills a popup's three labels and stores an action name; the button then adds 100 cash, shows a
 * random rewarded ad, or opens the store page and marks the review done, and always destroys the
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// A message popup whose single button runs an action, then closes it.
public class PopUp : MonoBehaviour {
	public Text Title, Message, ButtonText;
	private string action;

	public void setPopUp (string title, string message, string buttonText, string action) {
		Title.text = title;
		Message.text = message;
		ButtonText.text = buttonText;
		this.action = action;
	}

	public void ButtonAction () {
		if (action == "addreward") {
			FindObjectOfType<GameController> ().UpdateCash (100);
		} else if (action == "RewardedVideo") {
			AllAds.Instance.RandomIncentivizedAdsShow ();
		} else if (action == "review") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
			PlayerPrefs.SetString ("Review", "Done");
		}
		Destroy (gameObject);
	}
}
