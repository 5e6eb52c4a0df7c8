/*
 * Runs one level of play: it reads the chosen season, series and level from PlayerPrefs, activates
 * the matching level object, plays a timed intro, then counts the level timer down while the
 * player shoots. Kill, score, hit and health reports come in through the public get, add and
 * Reduce methods. Reaching the target count starts OnGameUp, while the timer running out or health
 * reaching zero starts OnGameOver. Both end sequences write GameStatus to PlayerPrefs, show a
 * result panel and then load the Main scene through showLoadingBar. The static isOver flag and the
 * isTimeUp field let only the first ending to start run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Advertisements;


public class GamePlayController : MonoBehaviour {

	/// <summary>
	/// Static, so it keeps its value across scene loads; Update stops the countdown while it is
	/// true, and GameUp clears it in collectReward and Continue.
	/// </summary>
	public static bool isOver = false;
	public int size = 0;
	public AudioClip click;
	public AudioClip HeadShotSOund;
	public GameObject pauseMenu;
	public NavMeshAgent agent;
	public int Terrorists;
	public int Killer;
	public float time;
	public GoogleAnalyticsV4 googleAnalytics;
	public AudioSource Musics;
	public AudioSource HeadShotsVoices;
	public GameObject PopObj;

	public GameObject[] Levels;

	public Image HealthFiller;
	public GameObject FadeOutImage;
	public GameObject FadeInImage;
	public GameObject LevelUpObj;
	public GameObject LevelFailObj;
	public GameObject Player;
	public GameObject InitialAnimation_Obj;
	public Text GameTimerTxt;
	public int total_target = 0;
	public GameObject LoadingObj;
	public GameObject ControllerObj;
	public Text hitText;
	public Text targetText;
	public Text scoreTxt;
	public Image blacky;
	public Text attackTXT;
	public GameObject CanvasObj;
	public bool isPause = false;
	/// <summary>
	/// Set by getCountForAnimal in Start and cleared when an ending begins or the timer reaches
	/// zero; the countdown runs only while this is true and isPause is false.
	/// </summary>
	private bool isGameStarted;
	private bool isLoading = false;
	/// <summary>
	/// Holds the pause-menu choice, "replay" or "main", for showLoadingBar's "paused" branch; the
	/// end sequences store "gameover" or "gameup" here instead.
	/// </summary>
	private string action;
	private int targetKilled = 0;
	/// <summary>
	/// Set by the first ending to start; OnGameOver and both target counters check it, so a second
	/// ending cannot begin.
	/// </summary>
	private bool isTimeUp = false;
	public Text progressTxt;
	private int targetKilledShotgun = 0;
	private int myScore = 0;
	private int myBonus = 0;

	void EnableLevel()
	{
		print ("'***********************************************'");
		// The level number is stored under season + series + "_Level" and is 1-based: a stored 3
		// activates Levels[2].
		int e = PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level");
		Levels [e - 1].SetActive (true);
	}

	void Awake()
	{
		if (PlayerPrefs.GetString ("Musics").Equals ("True")) 
		{
			Musics.Play ();
		} 
		else 
		{
			Musics.Stop ();
		}

		
		// Drops the black overlay's alpha to zero almost at once; the last argument makes the fade
		// ignore timeScale.
		blacky.CrossFadeAlpha(0.0f, 0.01f, true);
		InitialAnimation_Obj.SetActive (true);
		// isPause holds the countdown in Update still during the intro; Wait_To_StartGame clears
		// it.
		isPause = true;
		CanvasObj.transform.GetChild (0).transform.GetChild (2).transform.gameObject.SetActive (false);

		Player.SetActive (false);
		_FadeOut ();
		StartCoroutine (Wait_To_StartGame());

	}

	/// <summary>
	/// Intro timeline: 9 seconds of intro animation, a fade-in, 2 more seconds, then the intro is
	/// hidden, the timer is released and the player and controls are enabled; the fade-out image
	/// goes off 1.5 seconds later. WaitForSeconds uses scaled time, so timeScale 0 stretches this.
	/// </summary>
	IEnumerator Wait_To_StartGame()
	{
		yield return new WaitForSeconds (9);
		_FadeIn ();
		yield return new WaitForSeconds (2);
		InitialAnimation_Obj.SetActive (false);
		isPause = false;
		_FadeOut ();
		Player.SetActive (true);
		ControllerObj.SetActive (true) ;
		blacky.CrossFadeAlpha(0.0f, 0.01f, true);
		yield return new WaitForSeconds (1.5f);
		FadeOutImage.SetActive (false);
	}

	/// <summary>
	/// _FadeIn and _FadeOut each turn one fade overlay on and the other off.
	/// </summary>
	void _FadeIn()
	{
		FadeInImage.transform.gameObject.SetActive (true);
		FadeOutImage.transform.gameObject.SetActive (false);
	}
	void _FadeOut()
	{
		FadeInImage.transform.gameObject.SetActive (false);
		FadeOutImage.transform.gameObject.SetActive (true);
	}

	public void Start()
	{
		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4>();
		if (googleAnalytics != null) 
		{
			googleAnalytics.LogScreen ("Game Play Screen");
			googleAnalytics.LogEvent(new EventHitBuilder()
			                         .SetEventCategory("Game Play  "+PlayerPrefs.GetString("GPSeries") + " Level " + PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString())
			                         .SetEventAction("Playing"));

		}
		// Loads the level time and marks the game started, but the countdown still waits for the
		// intro to clear isPause.
		getCountForAnimal ();
		print ("==========================================");
		print ("Mission "+PlayerPrefs.GetString("GPSeason"));
		print ("Series "+PlayerPrefs.GetString("GPSeries"));
		print ("Level "+PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_Level").ToString());
		print ("Level Completed "+PlayerPrefs.GetInt(PlayerPrefs.GetString("GPSeason") + PlayerPrefs.GetString("GPSeries") + "_LevelComp").ToString());
		print ("Terrorists "+PlayerPrefs.GetInt("GPTerrorists"));
		print ("Killers "+PlayerPrefs.GetInt("GPKiller"));
		print ("Main Target "+PlayerPrefs.GetString("GPTarget"));
		print ("==========================================");
		EnableLevel ();
		Terrorists = PlayerPrefs.GetInt ("GPTerrorists");
		Killer = PlayerPrefs.GetInt ("GPKiller");
		// The target count key is "GP" followed by the stored target name.
		total_target = PlayerPrefs.GetInt ("GP" + PlayerPrefs.GetString ("GPTarget"));
		// LevelBonus starts each level at zero; addBonus and addScoreBonus build it up for GameUp
		// to read.
		PlayerPrefs.SetInt ("LevelBonus", 0);
	
		// Restores normal speed, which Hud sets to 0 when pausing.
		Time.timeScale = 1f;

	}

	private void Update()
	{

		if (isPause) {
			return;
		}
		if (isGameStarted && !isOver) {
						time -= Time.deltaTime;
						// Example: time 125.4 gives minutes 2, hours 0 and seconds 5, shown as
						// "00:2:05"; minutes is the total count of whole minutes.
						float minutes = Mathf.FloorToInt ((time / 60));
						float hours = Mathf.FloorToInt (minutes / 60);
						float seconds = Mathf.FloorToInt (time - minutes * 60);
						string timerLoop = string.Format ("{00:00}:{01:0}:{02:00}", hours, minutes, seconds);
						GameTimerTxt.text = timerLoop;
						// Below one second the timer is clamped to 0 and isGameStarted is cleared
						// before OnGameOver starts, so this branch fires once.
						if (time < 1) {
								time = 0;
								isGameStarted = false;
								StartCoroutine (OnGameOver ());
						}
				} 
			}

	public void getCountForAnimal()
	{

		time = PlayerPrefs.GetFloat ("GPTime");
		isGameStarted = true;

	}

	public IEnumerator OnGameOver()
	{
		// A level already won or lost is not lost again.
		if (isTimeUp)
			yield break;
		// GameUp's Start reads GameStatus to choose the failed or completed layout.
		PlayerPrefs.SetString ("GameStatus", "GameOver");
		GamePlayController.isOver = true;
		isTimeUp = true;
		isGameStarted = false;
		ControllerObj.SetActive (false);

		// Loss timeline: 2 seconds, fade in, 2 seconds, then the player is hidden and the fail
		// panel shown, then 6 seconds before Main loads.
		yield return new WaitForSeconds (2);
		
		FadeInImage.SetActive(true);

		yield return new WaitForSeconds (2);
		Player.SetActive(false);

		FadeOutImage.SetActive(true);

		LevelFailObj.SetActive (true);

		FadeInImage.SetActive(false);

		yield return new WaitForSeconds(6);
		showLoadingBar("gameover");
	}

	public void addBonus(int value)
	{
		PlayerPrefs.SetInt("LevelBonus", PlayerPrefs.GetInt("LevelBonus") + value);
	}

	public void getHitPoint(string name)
	{
		hitText.text = name + " Shot";
		hitText.CrossFadeAlpha (1.0f, 0.2f, true);
		// Each call starts its own coroutine that fades the hit text out two seconds later.
		StartCoroutine (delayed());
		if (name.Equals ("Head") && PlayerPrefs.GetString("Sounds")=="True") 
		{
			HeadShotsVoices.clip=HeadShotSOund;
			HeadShotsVoices.PlayOneShot(HeadShotSOund);
		}
	}

	 IEnumerator delayed()
	{
		yield return new WaitForSeconds (2f);
		hitText.CrossFadeAlpha (0.0f, 0.2f, true);
	}

	public void getTarget(int count)
	{
		// Kills reported here and through getTargetKilledShotgun are counted apart, and each total
		// is compared with total_target on its own. Example: total_target 5, getTarget(2) then
		// getTarget(3) shows "0" and starts the win.
		targetKilled = targetKilled + count;
		targetText.text = (total_target - targetKilled).ToString();
		progressTxt.text = PlayerPrefs.GetString("GPTarget")+" Remaining";

		// isTimeUp, set once the loss or the win sequence starts, keeps the win sequence from
		// starting after time is out or a second time.
		if (targetKilled >= total_target) 
		{
			if(!isTimeUp)
			StartCoroutine(OnGameUp());
		}
	}

	public void getTargetKilledShotgun(int kills)
	{
		targetKilledShotgun = targetKilledShotgun + kills;
		targetText.text = (total_target - targetKilledShotgun).ToString();
		progressTxt.text = " Remaining";
		if (targetKilledShotgun >= total_target) 
		{
			if(!isTimeUp)
			StartCoroutine(OnGameUp());
		}
	}

	public void getScore(int score)
	{
		myScore = myScore + score;
		scoreTxt.text = myScore.ToString ();
		// The running score is saved on every call so GameUp can show it after the scene changes.
		PlayerPrefs.SetInt ("PlayerGameScore", myScore);
	}

	private IEnumerator OnGameUp()
	{
		isOver = true;
		isTimeUp = true;
		ControllerObj.SetActive (false);
		PlayerPrefs.SetString ("GameStatus", "GameUp");
		isGameStarted = false;
		// The completed counter under season + series + "_LevelComp" grows by one only when it is
		// exactly one above the level just played. Example: level 3 with LevelComp 4 makes it 5;
		// level 2 with LevelComp 4 leaves it at 4.
		if (PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") - PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_Level") == 1) {
						PlayerPrefs.SetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp", PlayerPrefs.GetInt (PlayerPrefs.GetString ("GPSeason") + PlayerPrefs.GetString ("GPSeries") + "_LevelComp") + 1);
				}
		// Same fade timeline as OnGameOver, except the level-up panel stays for 7 seconds before
		// Main loads.
		yield return new WaitForSeconds (2);

		
		FadeInImage.SetActive(true);

		yield return new WaitForSeconds (2);
		
		FadeOutImage.SetActive(true);

		LevelUpObj.SetActive (true);

		FadeInImage.SetActive(false);
		yield return new WaitForSeconds (7);
		showLoadingBar ("gameup");
	}

	public void showLoadingBar(string gameStatus)
	{
		// "paused" comes from the pause menu and acts on action: "replay" reloads the current
		// scene, "main" loads Main and sets GameStatus to NONE. Both first add the time spent in
		// this scene to the stored Timer total.
		if (gameStatus.Equals ("paused")) 
		{
			GameObject loading = Instantiate (LoadingObj)as GameObject;
			loading.name = "Loading...";
			if(action.Equals("replay"))
			{
				PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer")+Time.timeSinceLevelLoad);
				loading.GetComponent<Loading>().levelName(Application.loadedLevelName);
			}
			else if(action.Equals("main"))
			{
				PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer")+Time.timeSinceLevelLoad);
				loading.GetComponent<Loading>().levelName("Main");
				PlayerPrefs.SetString("GameStatus", "NONE");
			}
			// worldPositionStays false keeps the loading object's UI layout under the canvas.
			loading.gameObject.transform.SetParent (CanvasObj.transform, false);
		} 
		else if (gameStatus.Equals ("gameover")||gameStatus.Equals ("gameup")) 
		{
			// Both endings load Main; the GameStatus written earlier tells the next screen which
			// result to show.
			action = gameStatus;
			GameObject loading = Instantiate (LoadingObj)as GameObject;
			loading.name = "Loading...";
			PlayerPrefs.SetFloat("Timer", PlayerPrefs.GetFloat("Timer")+Time.timeSinceLevelLoad);
			loading.GetComponent<Loading>().levelName("Main");
			loading.gameObject.transform.SetParent (CanvasObj.transform, false);		
		}
	}

	public void pauseButtonsAction(string type)
	{
		// The click plays only when Sounds is stored as "True".
		if (PlayerPrefs.GetString ("Sounds").Equals ("True")) 
		{
			GetComponent<AudioSource>().PlayOneShot(click);
		}

		if(type.Equals("replay"))
		{
			action = type;
			showLoadingBar("paused");
		}
		else if(type.Equals("main"))
		{
			action = type;
			showLoadingBar("paused");
		}
	}

	public void setPauseStatus(bool status)
	{
		isPause = status;
	}
	
	public bool getPauseStatus()
	{
		return isPause;
	}

	public void Hud(string name)
	{
		if (name.Equals ("pause")) {

			if(PlayerPrefs.GetString("Sounds")=="True")
			{
				GetComponent<AudioSource>().PlayOneShot(click);
			}
			// isPause stops the countdown, and timeScale 0 below freezes scaled time and
			// coroutines; Start sets timeScale back to 1 on the next scene load.
			isPause = true;
			GameObject tmpPause = Instantiate(pauseMenu)as GameObject;
			tmpPause.transform.SetParent(CanvasObj.transform, false);
			tmpPause.name="PauseMenu";
			if (Advertisement.IsReady ()) //if Unity Ads are ready to show ...
				Advertisement.Show (); //... show an ad
			Time.timeScale=0;
		}
	}

	public void addScoreBonus(int score, int bonus)
	{
		myScore = myScore + score;
		myBonus = myBonus + bonus;
		scoreTxt.text = myScore.ToString ();
		PlayerPrefs.SetInt ("PlayerGameScore",myScore);
		// LevelBonus is set to the running bonus, which overwrites whatever addBonus had stored.
		PlayerPrefs.SetInt ("LevelBonus", myBonus);
	}

	public void ReducePlayerHealth(float OriginalHealth, float CurrentHealth)
	{
		// Example: 30 of 100 health fills the bar to 0.3; at 0 or below OnGameOver starts, and
		// further calls end at once on isTimeUp.
		HealthFiller.fillAmount = CurrentHealth / OriginalHealth;
		if(HealthFiller.fillAmount <=0)
		StartCoroutine (OnGameOver ());
	}

	public void GameIsOver()
	{
		// Lets other objects start the loss sequence, with the same isTimeUp guard.
		StartCoroutine (OnGameOver ());
	}
	

}
