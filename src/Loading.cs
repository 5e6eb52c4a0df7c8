/*
 * Its one method loads the scene named by its argument.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

	public void levelName (string sceneName) {
		Application.LoadLevel (sceneName);
	}
}
