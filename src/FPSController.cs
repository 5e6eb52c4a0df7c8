using UnityEngine;

/// Keeps the breath value that steadies the aim.
public class FPSController : MonoBehaviour {
	public float breath;

	public void Holdbreath (float value) {
		breath = value;
	}
}
