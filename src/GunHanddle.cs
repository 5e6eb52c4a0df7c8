/*
 * Picks the current gun from the saved sniper name, then the saved rifle name, else the first
 * assault gun or failing that the first sniper, and keeps only that gun's object active. Shoot and
 * Zoom pass straight to the current gun.
 */
using UnityEngine;
using System.Collections.Generic;

/// The player's guns: the one named in PlayerPrefs is current and alone shown.
public class GunHanddle : MonoBehaviour {
	public List<Gun> Sniper = new List<Gun> (), Assault = new List<Gun> ();
	public Gun CurrentGun;

	void Awake () {
		CurrentGun = Find (Sniper, PlayerPrefs.GetString ("Sniper_CurrentGunName"));
		if (CurrentGun == null) {
			CurrentGun = Find (Assault, PlayerPrefs.GetString ("Rifle_CurrentGunName"));
		}
		if (CurrentGun == null) {
			CurrentGun = Assault.Count > 0 ? Assault [0] : Sniper [0];
		}
		ShowCurrent ();
	}

	Gun Find (List<Gun> guns, string gunName) {
		foreach (Gun g in guns) {
			if (g.gameObject.name == gunName) {
				return g;
			}
		}
		return null;
	}

	void ShowCurrent () {
		foreach (Gun g in Sniper) {
			g.gameObject.SetActive (g == CurrentGun);
		}
		foreach (Gun g in Assault) {
			g.gameObject.SetActive (g == CurrentGun);
		}
	}

	public void Shoot () {
		CurrentGun.Shoot ();
	}

	public void Zoom () {
		CurrentGun.Zoom ();
	}

	public void SwitchGun () {
		List<Gun> guns = Sniper.Contains (CurrentGun) ? Sniper : Assault;
		// Cycles within the current gun's own list and wraps, e.g. from index 1 of 2 back to 0.
		CurrentGun = guns [(guns.IndexOf (CurrentGun) + 1) % guns.Count];
		ShowCurrent ();
	}
}
