/*
 * Shows the level result screen and pays out its rewards. Start reads the GameStatus, reward and
 * score keys left in PlayerPrefs and picks the completed or failed layout; on completion Update
 * fills the XP bar one point every half second until the collect button appears. doubleReward
 * raises a multiplier that collectReward applies when paying into GameController, while Continue
 * pays only bonus and score. Both end in reset, which broadcasts UpdateRecords, deletes the result
 * keys, may show a review popup and destroys this screen. A separate 500-cash milestone bonus is
 * tracked through the stored "val".
 */
using UnityEngine;
using UnityEngine.UI;

public class GameUp : MonoBehaviour {
	public GameController GameC;
	public Text LevelRewardCash,LevelRewardGold,BonusRewardCash,XPReward,XPNeededTxt,LvLTxt,ScoreTxt;
	public int cashreward, goldreward, bonus, xp, score;
	private string series;
	public Image xpBar;
	public GameObject CollectButtton;
	public ParticleSystem LvLParticles;
	public int xpBoost,targetXp;
	private bool isBoost;
	private GoogleAnalyticsV4 googleAnalytics;
	public GameObject messageBox;
	public GameObject BonusLocked;
	public GameObject BonusUnlocked;
	public GameObject CongratsPanel;
	/// <summary>
	/// Reward multiplier: starts at 1, and each "completed" doubleReward adds 1, so two successes
	/// give 3 times the base amounts.
	/// </summary>
	int counter = 1;
	int val;
	public Text BonusOnText;
	public Text BonusOnTitle;
	public Text CongratsPanelCenterText;

	private void OnEnable()
	{
		
		// Particles are stopped when the screen appears, so they play only once Update's XP bar
		// reaches the next level.
		if (LvLParticles != null) 
		{
			LvLParticles.Stop(true);
			
		}
		
	}


	// Use this for initialization
	void Start () {
		if (!PlayerPrefs.HasKey ("Review")) {
			PlayerPrefs.SetString ("Review", "NotDone");
				}
		if (!PlayerPrefs.HasKey ("ReviewCount")) {
			PlayerPrefs.SetInt ("ReviewCount", 0);
		}
		GameC = FindObjectOfType<GameController> ();
		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4> ();
		if (PlayerPrefs.GetString ("GameStatus").Equals ("GameUp")) 
		{
			LevelRewardCash.text = PlayerPrefs.GetInt("CashReward").ToString();
			LevelRewardGold.text = PlayerPrefs.GetInt("GoldReward").ToString();
			BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
			ScoreTxt.text = PlayerPrefs.GetInt ("PlayerGameScore").ToString();
			googleAnalytics.LogEvent(new EventHitBuilder()
			                         .SetEventCategory("Game Completed  "+PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString())
			          .SetEventAction("Completed"));
			// XP is granted to GameController at once; the animation below only displays it,
			// counting xpBoost up toward targetXp.
			GameC.UpdateXP(PlayerPrefs.GetInt("XpReward"));
			isBoost=true;
			targetXp=PlayerPrefs.GetInt("XpReward");
			XPNeededTxt.text=PlayerPrefs.GetInt("XpReward").ToString()+ "/" + GameC.nextTargetXp.ToString();
			CollectButtton.SetActive(false);
						}
		else if(PlayerPrefs.GetString ("GameStatus").Equals ("GameOver"))
		{
			BonusRewardCash.text = PlayerPrefs.GetInt("LevelBonus").ToString();
			ScoreTxt.text = PlayerPrefs.GetInt ("PlayerGameScore").ToString();
			// A failed level has no XP animation, so the collect button is shown at once.
			CollectButtton.SetActive(true);
			googleAnalytics.LogEvent(new EventHitBuilder()
			                         .SetEventCategory("Game Over  "+PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString())
			          .SetEventAction("Failed"));

		}

		//for asking user's reveiew on every POP up (we count it upto 3);
		PlayerPrefs.SetInt ("ReviewCount", PlayerPrefs.GetInt ("ReviewCount") + 1);
		// The message comes from the stored val as it stood before the level checks below, which
		// then set the locked and unlocked objects again.
		UpdateChangeBonus ();
		// Milestone levels 4, 6, 8 and 11 unlock the bonus button and store val 1 to 4; any other
		// level shows the bonus locked.
		if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 4) {
			BonusLocked.SetActive(false);
			BonusUnlocked.SetActive(true);
			PlayerPrefs.SetInt ("val", 1);

				}
		else if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 6) {
			BonusLocked.SetActive(false);
			BonusUnlocked.SetActive(true);
			PlayerPrefs.SetInt ("val", 2);
			val = 2;
				}
		else if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 8) {
			BonusLocked.SetActive(false);
			BonusUnlocked.SetActive(true);
			PlayerPrefs.SetInt ("val", 3);
			val = 3;
				}
		else if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 11) {
			BonusLocked.SetActive(false);
			BonusUnlocked.SetActive(true);
			PlayerPrefs.SetInt ("val", 4);
			val = 4;
				}
		else 
		{

			BonusLocked.SetActive (true);
			BonusUnlocked.SetActive (false);
				}
	}


	void UpdateChangeBonus()
		{
				// Values 0 to 3 name the next bonus level and show the lock; 4 means every bonus
				// has been taken.
				if (PlayerPrefs.GetInt ("val") == 0) {
						BonusOnText.text = "Bonus on Level 3";
						BonusLocked.SetActive (true);
			
				}
				if (PlayerPrefs.GetInt ("val") == 1) {
						BonusOnText.text = "Bonus on Level 5";
						BonusLocked.SetActive (true);
						
				}
				if (PlayerPrefs.GetInt ("val") == 2) {
						BonusOnText.text = "Bonus on Level 7";
						BonusLocked.SetActive (true);
						
				}
				if (PlayerPrefs.GetInt ("val") == 3) {
						BonusOnText.text = "Bonus on Level 10";
						BonusLocked.SetActive (true);
			
				}
				if (PlayerPrefs.GetInt ("val") == 4) {
						BonusOnText.text = "you have received all bonuses";
						BonusUnlocked.SetActive (true);
						BonusUnlocked.SetActive (false);
				}

		}

	public void ReceiveBonus()
	{
	     
		UpdateChangeBonus ();
				CongratsPanel.SetActive (true);
				GameController gc = FindObjectOfType<GameController> ();
				if (gc != null) {
						gc.UpdateCash (500);
				}
				// The bonus is paid once: its button goes, and the locked one stays.
				BonusUnlocked.SetActive (false);

				BonusOnTitle.text = "Congratulations";
				CongratsPanelCenterText.text = "You have got 500 cash.Play next levels to get more bonus";

		     // The chained checks advance val exactly one step per call, from 0 up to 4; at 4 it
		     // stays.
		     if (PlayerPrefs.GetInt ("val") == 0) 
		     {
			                PlayerPrefs.SetInt ("val", 1);
		     }
		     else if (PlayerPrefs.GetInt ("val") == 1) 
		     {
			                PlayerPrefs.SetInt ("val", 2);
		     }
		     else if (PlayerPrefs.GetInt ("val") == 2) 
		     {
			                PlayerPrefs.SetInt ("val", 3);
		     }
		     else if (PlayerPrefs.GetInt ("val") == 3) 
		     {
			                PlayerPrefs.SetInt ("val", 4);
		     }

	}

	public void LockedBonusFunction()
	{
		CongratsPanel.SetActive (true);
				BonusOnTitle.text = "Sorry";
				CongratsPanelCenterText.text = "Unlocked required Level to get bonus";
		
	}

	public void CloseBonusPanel()
	{
		CongratsPanel.SetActive (false);

	}

	public void BonusInAppFunction()
	{
		// Opens the store if a ButtonClickActions exists, then pays out at the current multiplier
		// and hides this screen before reset destroys it.
		ButtonClickActions bc = FindObjectOfType<ButtonClickActions> ();
		if (bc!= null)
				{
			bc.actionOfButton("store");
				}

		collectReward();
		this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isBoost) 
		{
			// Scaled time, so the XP count advances one point per half second and stops while
			// timeScale is 0.
			timer+=Time.deltaTime;
			if(timer >=0.5f)
			{
			timer=0;
			xpBoost++;
			// xpBoost*1f forces float division: 50 of 200 fills 0.25.
			xpBar.fillAmount=xpBoost*1f/GameC.nextTargetXp;
			XPReward.text="LvL "+GameC.currentLvl.ToString();
			XPNeededTxt.text=xpBoost.ToString()+ "/" + GameC.nextTargetXp.ToString();
			// Stops once either the level cap or the earned XP is reached, and the collect button
			// appears.
			if(xpBoost>=GameC.nextTargetXp)
			{
				xpBar.fillAmount=1;
				isBoost=false;
				CollectButtton.SetActive(true);
				if(LvLParticles!=null)
					LvLParticles.Play(true);
				XPReward.text="LvL "+GameC.currentLvl.ToString();


			}
			if(xpBoost>=targetXp)
			{
				xpBoost=targetXp;
				isBoost=false;
				CollectButtton.SetActive(true);
			}
			}


		}

	}

	private float timer;
	public void collectReward()
	{
		// Cash, gold, LevelBonus and score are all multiplied by counter, as the screen shows them.
		GameC.UpdateCash (PlayerPrefs.GetInt("CashReward")*counter + PlayerPrefs.GetInt ("LevelBonus")*counter);
		GameC.UpdateGold (PlayerPrefs.GetInt("GoldReward")*counter);
		GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore")*counter);
		
		// Clearing the static flag lets the next level's countdown run.
		GamePlayController.isOver = false;
		reset();

				 
	}

	public void doubleReward(string msg)
	{
	
		messageBox.SetActive (true);
	
		// "failed" and "incomplete" only show a message; only "completed" raises counter and
		// redraws the four amounts at the new multiple.
		if (msg.Equals ("failed")) 
		{
						messageBox.GetComponent<MessageBoxZalrotro> ().UpdateMessage ("failed! reward can't be doubled.");
				} 
		else if (msg.Equals ("completed"))
		{

			 messageBox.GetComponent<MessageBoxZalrotro>().UpdateMessage("congrats! reward has been doubled.");
			 counter++;
			 LevelRewardCash.text = (PlayerPrefs.GetInt("CashReward")*counter).ToString();
			 LevelRewardGold.text = (PlayerPrefs.GetInt("GoldReward")*counter).ToString();
			 BonusRewardCash.text = (PlayerPrefs.GetInt("LevelBonus")*counter).ToString();
			ScoreTxt.text = (PlayerPrefs.GetInt ("PlayerGameScore")*counter).ToString();


				} 
		else if (msg.Equals ("incomplete")) 
		{
						messageBox.GetComponent<MessageBoxZalrotro> ().UpdateMessage ("Interupted! reward can't be doubled");
				}
	}

	public void doublerewardBtn()
	{
		AllAds.Instance.doubleYourRewardHeyApp();
	}

	public void Continue()
	{
		// Pays only the bonus cash and the score, without CashReward, GoldReward or the
		// multiplier.
		GameC.UpdateCash (PlayerPrefs.GetInt("LevelBonus"));
		GameC.UpdateScore(PlayerPrefs.GetInt("PlayerGameScore"));

		GamePlayController.isOver = false;
		reset ();
	}

	private void reset()
	{
		// BroadcastMessage runs the UpdateRecords handlers before returning, so they run while the
		// result keys below still exist.
		updateAchAndTasks ();
		PlayerPrefs.DeleteKey ("CashReward");
		PlayerPrefs.DeleteKey ("GoldReward");
		PlayerPrefs.DeleteKey ("LevelBonus");
		PlayerPrefs.DeleteKey ("GameStatus");
		PlayerPrefs.DeleteKey ("XpReward");
		PlayerPrefs.DeleteKey ("PlayerGameScore");

		// ReviewCount rises on every Start, so the popup appears on the third showing while Review
		// is still NotDone; resetting the count to 0 brings it back three showings later.
		if (PlayerPrefs.GetString ("Review") == "NotDone" && PlayerPrefs.GetInt ("ReviewCount")>2) {
						GameObject pop = Instantiate (GameC.popup) as GameObject;
						pop.GetComponent<PopUp> ().setPopUp ("Do you like the game?", "Please take a minute of your time to Review our game on the Google Playstore!", "REVIEW", "review");
						pop.gameObject.transform.SetParent (GameC.gameObject.transform, false);
						PlayerPrefs.SetInt ("ReviewCount", 0);
				}
				
		 // Destroy removes this result screen at the end of the frame, after all payouts above.
		 Destroy (gameObject);
	}

	private void updateAchAndTasks()
	{
		GameC.gameObject.BroadcastMessage ("UpdateRecords");
	}
}
