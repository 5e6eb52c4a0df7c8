/*
 * Keeps the player's cash, gold, XP, energy, score and level, loads them from PlayerPrefs on
 * Awake, writes each change straight back and redraws every label. Menu panels are shown one at a
 * time by name, with a stack of earlier panels for Back, while task tabs switch the same way
 * without history. On Start the results panel opens if the last run's status was GameUp or
 * GameOver, and UpdateRecords counts won and lost levels by that status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// Main menu canvas: one menu panel shown at a time with a way back, the stored amounts and the player level.
public class GameController : MonoBehaviour {
	public GameObject popup;
	/// <summary>
	/// Defaults used only when PlayerPrefs lacks CurrentLvl or NextTargetXp; the other amounts read
	/// 0 when their keys are missing.
	/// </summary>
	public int currentLvl = 1, nextTargetXp = 100;
	public GameObject[] Menus;
	public GameObject[] TaskTabs;
	public GameObject GameUpPanel;
	public Text CashTxt, GoldTxt, XPTxt, EnergyTxt, ScoreTxt, LevelTxt;
	private int cash, gold, xp, energy, score;
	private string currentMenu;
	private Stack<string> backStack = new Stack<string>();

	void Awake () {
		cash = PlayerPrefs.GetInt ("Cash");
		gold = PlayerPrefs.GetInt ("Gold");
		xp = PlayerPrefs.GetInt ("XP");
		energy = PlayerPrefs.GetInt ("Energy");
		score = PlayerPrefs.GetInt ("Score");
		if (PlayerPrefs.HasKey ("CurrentLvl")) {
			currentLvl = PlayerPrefs.GetInt ("CurrentLvl");
		}
		if (PlayerPrefs.HasKey ("NextTargetXp")) {
			nextTargetXp = PlayerPrefs.GetInt ("NextTargetXp");
		}
		// The first active menu becomes the current one; with none active, currentMenu stays null
		// and the first OpenMenu pushes nothing to go back to.
		foreach (GameObject m in Menus) {
			if (m.activeSelf && currentMenu == null) {
				currentMenu = m.name;
			}
		}
		ShowAll ();
	}

	void Start () {
		string status = PlayerPrefs.GetString ("GameStatus");
		if (status == "GameUp" || status == "GameOver") {
			GameUpPanel.SetActive (true);
		}
	}

	// Opening the panel already shown does not add a step back.
	public void OpenMenu (string menuName) {
		if (currentMenu != null && currentMenu != menuName) {
			backStack.Push (currentMenu);
		}
		ShowMenu (menuName);
	}

	public void Back () {
		// Back with an empty stack leaves the panels as they are.
		if (backStack.Count > 0) {
			ShowMenu (backStack.Pop ());
		}
	}

	void ShowMenu (string menuName) {
		ShowOnly (Menus, menuName);
		currentMenu = menuName;
	}

	public void OpenTask (string taskName) {
		ShowOnly (TaskTabs, taskName);
	}

	void ShowOnly (GameObject[] panels, string panelName) {
		foreach (GameObject p in panels) {
			// A name that matches no panel hides them all.
			p.SetActive (p.name == panelName);
		}
	}

	public void UpdateCash (int amount) {
		cash += amount;
		PlayerPrefs.SetInt ("Cash", cash);
		ShowAll ();
	}

	public void UpdateGold (int amount) {
		gold += amount;
		PlayerPrefs.SetInt ("Gold", gold);
		ShowAll ();
	}

	public void UpdateEnergy (int amount) {
		energy += amount;
		PlayerPrefs.SetInt ("Energy", energy);
		ShowAll ();
	}

	public void UpdateScore (int amount) {
		score += amount;
		PlayerPrefs.SetInt ("Score", score);
		ShowAll ();
	}

	// Each time XP reaches the target: the rest carries over, the level rises and the next target grows by 100.
	public void UpdateXP (int amount) {
		xp += amount;
		// E.g. xp 90, target 100, gain 250: 340 becomes 240 at level 2 with target 200, then 40 at
		// level 3 with target 300.
		while (xp >= nextTargetXp) {
			xp -= nextTargetXp;
			currentLvl++;
			nextTargetXp += 100;
		}
		PlayerPrefs.SetInt ("XP", xp);
		PlayerPrefs.SetInt ("CurrentLvl", currentLvl);
		PlayerPrefs.SetInt ("NextTargetXp", nextTargetXp);
		ShowAll ();
	}

	// Reached by GameUp's BroadcastMessage before the run's keys are deleted.
	public void UpdateRecords () {
		string status = PlayerPrefs.GetString ("GameStatus");
		if (status == "GameUp") {
			PlayerPrefs.SetInt ("LevelsWon", PlayerPrefs.GetInt ("LevelsWon") + 1);
		} else if (status == "GameOver") {
			PlayerPrefs.SetInt ("LevelsLost", PlayerPrefs.GetInt ("LevelsLost") + 1);
		}
	}

	void ShowAll () {
		Show (CashTxt, cash);
		Show (GoldTxt, gold);
		Show (XPTxt, xp);
		Show (EnergyTxt, energy);
		Show (ScoreTxt, score);
		Show (LevelTxt, currentLvl);
	}

	void Show (Text txt, int value) {
		txt.text = value.ToString ();
	}
}
