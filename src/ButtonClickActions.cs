/*
 * Handles main-menu button clicks and the sound and music toggles. Awake defaults both preferences
 * to "True" and applies them to the toggles and music source before any click, and Start then
 * finds the GameController and analytics tracker. actionOfButton dispatches on a string key: it
 * logs screens, plays the click sound, and asks GameController to open menus or tasks, change
 * currencies or go back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickActions : MonoBehaviour {
	
	public GameController GC;
	public Toggle Sounds,Musics;
	public AudioSource MusicSource;
	public AudioClip ClickSound;
	
	public GoogleAnalyticsV4 googleAnalytics;
	
	void Awake(){
		// Missing keys default to on, so a first launch plays music and click sounds.
		if(!PlayerPrefs.HasKey("Sounds")){
			PlayerPrefs.SetString("Sounds","True");
		}
		if (!PlayerPrefs.HasKey("Musics")) {
			PlayerPrefs.SetString ("Musics", "True");
		}
		musicSetting ();
		soundSetting ();
	}
	
	// Use this for initialization
	void Start () {
		GC = FindObjectOfType<GameController> ();
		googleAnalytics = FindObjectOfType<GoogleAnalyticsV4> ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void click(){
		
		// The click plays only while Sounds is "True", and it uses this object's own AudioSource,
		// not MusicSource.
		if(PlayerPrefs.GetString("Sounds").Equals("True")){
			GetComponent<AudioSource>().PlayOneShot(ClickSound);
		}
		
		
	}
	void musicSetting(){
		if(PlayerPrefs.GetString("Musics").Equals("True")){
			MusicSource.Play ();
			Musics.isOn = true;
		}
		else{
			MusicSource.Stop();
			Musics.isOn = false;
		}
	}
	void soundSetting(){
		if(PlayerPrefs.GetString("Sounds").Equals("True")){
			Sounds.isOn = true;
		}
		else{
			Sounds.isOn = false;
		}
	}
	/// <summary>
	/// bool.ToString gives "True" or "False", which matches the "True" checks elsewhere. Sound
	/// needs no immediate reapply because click reads the preference each time.
	/// </summary>
	public void setSound(bool s){
		PlayerPrefs.SetString("Sounds",s.ToString());
		print ("Sound is " + s.ToString());
	}
	/// <summary>
	/// Music is reapplied at once, so toggling starts or stops playback immediately.
	/// </summary>
	public void setMusic(bool m){
		PlayerPrefs.SetString("Musics",m.ToString());
		musicSetting ();
		print ("Music is "+m.ToString()) ;
	}
	
	/// <summary>
	/// Unknown keys do nothing. The currency keys add fixed amounts (50 cash, 100 gold, 10 XP, 1
	/// energy) without a click sound.
	/// </summary>
	public void actionOfButton(string btn_type){
		
		if(btn_type=="store"){
			
			if(googleAnalytics!=null){
				googleAnalytics.LogScreen("Store Screen");
			}
			
			click ();
			GC.OpenMenu ("GameStore");
		}
		else if(btn_type=="play_to_levels"){
			
			googleAnalytics.LogScreen("Season Selection Screen");
			
			click ();
			GC.OpenMenu ("SeasonSelection");
		}
		else if(btn_type == "game_tasks"){
			click ();
			GC.OpenMenu ("Tasks");
			GC.OpenTask("DailyTasks");
		}
		else if(btn_type == "achievements"){
			googleAnalytics.LogScreen("Game Achevements Screen");
			click ();
			GC.OpenTask ("GameAch");
		}else if(btn_type=="leaderboard"){
			click ();
			// Loads the scene at build index 3.
			Application.LoadLevel(3);
		}else if(btn_type=="daily_tasks"){
			googleAnalytics.LogScreen("Daily Task Screen");
			click ();
			GC.OpenTask("DailyTasks");
		}
		else if(btn_type=="back_to_main"){
			googleAnalytics.LogScreen("Home Screen");
			click ();
			GC.OpenMenu("MainMenu");
		}
		else if(btn_type=="GunStore"){
			googleAnalytics.LogScreen("Gun Store Screen");
			click ();
			GC.OpenMenu ("GunStore");
		}
		else if(btn_type == "settings")
		{
			GC.OpenMenu("Settings");
			click();
		}
		else if(btn_type=="cash"){
			GC.UpdateCash(50);
		}
		else if(btn_type=="gold"){
			GC.UpdateGold(100);
		}
		else if(btn_type=="xp"){
			GC.UpdateXP(10);
		}
		else if(btn_type=="energy"){
			GC.UpdateEnergy(1);
		}
		else if(btn_type=="back"){
			click();
			GC.Back();
		}
		else if(btn_type=="PopUpBeforeVideo"){
			click ();
			// Offers a rewarded video through a popup named WatchVideo whose action word is
			// RewardedVideo.
			GameObject tempPop = Instantiate(GC.popup) as GameObject;
			tempPop.name = "WatchVideo";
			tempPop.GetComponent<PopUp>().setPopUp("Watch Video!","Watch Video and get reward of 100 Cash", "Watch Now", "RewardedVideo");
			tempPop.gameObject.transform.SetParent (GC.gameObject.transform, false);
		}else if(btn_type=="rateus"){
			click ();
			// Opens the store page for this app's bundle identifier.
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.bundleIdentifier);
		}
	}
}
