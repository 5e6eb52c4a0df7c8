/*
 * Writes the given string into its Message label.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageBoxZalrotro : MonoBehaviour {
	public Text Message;

	public void UpdateMessage (string text) {
		Message.text = text;
	}
}
