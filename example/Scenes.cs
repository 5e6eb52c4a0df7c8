/*
 * Registers the build's scenes with the host and, when the host loads one, builds its objects from
 * the game's components and fills their public fields. Main holds the menu canvas and its
 * controller, the popup and results panels, the sound controls and the ad objects. Train holds the
 * gameplay controller and HUD, the train, one level with enemies and civilians, the player with
 * guns and a bear, and a bullet camera. Objects handed to Host.Prefab leave the scene's lists and
 * serve only as templates for Instantiate, which copies them with their inner references remapped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using TapjoyUnity;

/// <summary>
/// The build's scenes, wired from the game's own classes as the editor's scenes would wire them.
/// Art is blank: named clips, materials and boxes.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Guards Register, since AddScene appends without a check and a second call would list every
	/// scene twice.
	/// </summary>
	static bool registered;

	public static void Register()
	{
		if (registered) return;
		registered = true;
		Host.AddScene(0, "Main", BuildMain);
		// Index 2 is left empty, so a load request by that index finds no scene and the host logs
		// that it is not in the build.
		Host.AddScene(1, "Train", BuildLevel);
		// The leaderboard's scene is not part of this code: a blank scene stands at its index.
		Host.AddScene(3, "Leaderboard", () => Cam(null, "Main Camera"));
	}

	/// <summary>The first live game object of that name.</summary>
	public static GameObject Find(string name) { return Host.Objects.FirstOrDefault(g => g.name == name); }

	/// <summary>
	/// Parents without keeping world position, so the child sits at the parent's origin, and sets
	/// activeness last; an object made with active false stays in the scene, but Find, which reads
	/// Host.Objects, passes over it while it is not Live.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent.transform, false);
		g.SetActive(active);
		return g;
	}

	static GameObject At(string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = Obj(name, parent);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Text defaults to empty, and Program.Screen prints no empty text, so such a label shows only
	/// after the game writes it.
	/// </summary>
	static Text Label(string name, GameObject parent, string text = "")
	{
		Text t = Obj(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static AudioSource Source(GameObject g, string clip = null)
	{
		AudioSource s = g.AddComponent<AudioSource>();
		if (clip != null) s.clip = new AudioClip(clip);
		return s;
	}

	static AudioClip[] Clips(params string[] names) { return names.Select(n => new AudioClip(n)).ToArray(); }

	static Camera Cam(GameObject parent, string name, string tag = "MainCamera")
	{
		GameObject g = Obj(name, parent);
		g.tag = tag;
		return g.AddComponent<Camera>();
	}

	/// <summary>
	/// Makes a cube collider of side size, centred at height y; Gun.Shoot treats a hit on a
	/// collider tagged Head, Body or Legs as a hit on that body part.
	/// </summary>
	static void Box(string name, GameObject parent, float y, float size, string tag)
	{
		GameObject g = At(name, parent, 0, y, 0);
		g.tag = tag;
		g.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
	}

	static void BuildMain()
	{
		Cam(null, "Main Camera");
		GameObject canvas = Obj("Canvas");
		GameController gc = canvas.AddComponent<GameController>();
		// Order matters: only MainMenu, at index 0, starts active, so GameController.Awake takes
		// it as the current menu, and Tasks at 3 and Settings at 5 are looked up by index below.
		gc.Menus = new[] { "MainMenu", "GameStore", "SeasonSelection", "Tasks", "GunStore", "Settings" }
			.Select((n, i) => Obj(n, canvas, i == 0)).ToArray();
		GameObject tasks = gc.Menus[3];
		gc.TaskTabs = new[] { Obj("DailyTasks", tasks), Obj("GameAch", tasks, false) };
		foreach (GameObject panel in gc.Menus.Concat(gc.TaskTabs)) Label(panel.name + "Text", panel, panel.name);
		// The amount labels start empty; GameController.Awake fills them all through ShowAll.
		gc.CashTxt = Label("Cash", canvas);
		gc.GoldTxt = Label("Gold", canvas);
		gc.XPTxt = Label("XP", canvas);
		gc.EnergyTxt = Label("Energy", canvas);
		gc.ScoreTxt = Label("Score", canvas);
		gc.LevelTxt = Label("Level", canvas);

		// The popup is a template: gc.popup points at it, and a copy made by Instantiate gets
		// Title, Message and ButtonText remapped to its own child labels.
		GameObject popup = Host.Prefab(Obj("PopUp"));
		PopUp pop = popup.AddComponent<PopUp>();
		pop.Title = Label("Title", popup);
		pop.Message = Label("Message", popup);
		pop.ButtonText = Label("Button", popup);
		gc.popup = popup;

		// Starts hidden; GameController.Start shows it when the stored GameStatus is GameUp or
		// GameOver.
		GameObject results = Obj("GameUp", canvas, false);
		gc.GameUpPanel = results;
		GameUp up = results.AddComponent<GameUp>();
		up.LevelRewardCash = Label("LevelRewardCash", results);
		up.LevelRewardGold = Label("LevelRewardGold", results);
		up.BonusRewardCash = Label("BonusRewardCash", results);
		up.XPReward = Label("XPReward", results);
		up.XPNeededTxt = Label("XPNeeded", results);
		up.LvLTxt = Label("LvL", results);
		up.ScoreTxt = Label("RunScore", results);
		up.xpBar = Obj("XPBar", results).AddComponent<Image>();
		up.xpBar.fillAmount = 0;
		up.CollectButtton = Obj("Collect", results, false);
		up.LvLParticles = Obj("LvLParticles", results).AddComponent<ParticleSystem>();
		up.messageBox = Obj("MessageBox", results, false);
		up.messageBox.AddComponent<MessageBoxZalrotro>().Message = Label("MessageText", up.messageBox);
		up.BonusLocked = Obj("BonusLocked", results);
		up.BonusUnlocked = Obj("BonusUnlocked", results, false);
		up.BonusOnText = Label("BonusOn", results);
		up.CongratsPanel = Obj("CongratsPanel", results, false);
		up.BonusOnTitle = Label("BonusTitle", up.CongratsPanel);
		up.CongratsPanelCenterText = Label("BonusText", up.CongratsPanel);

		GameObject buttons = Obj("ButtonClickActions");
		Source(buttons);
		ButtonClickActions bca = buttons.AddComponent<ButtonClickActions>();
		bca.ClickSound = new AudioClip("Click");
		bca.MusicSource = Source(Obj("Music"), "MenuMusic");
		// Both toggles sit under Settings, Menus[5], so they are active in the hierarchy only
		// while that panel is open.
		bca.Sounds = Obj("Sounds", gc.Menus[5]).AddComponent<Toggle>();
		bca.Musics = Obj("Musics", gc.Menus[5]).AddComponent<Toggle>();

		Obj("AllAds").AddComponent<AllAds>();
		Obj("GoogleAnalytics").AddComponent<GoogleAnalyticsV4>();
		GameObject sdk = Host.Prefab(Obj("TapjoySDK"));
		sdk.AddComponent<TapjoyComponent>();
		Obj("TapJoy").AddComponent<TapJoy_Controller>().TJ_Object = sdk;
	}

	/// <summary>
	/// Each number in route becomes a waypoint, a sibling of the enemy under parent at that z;
	/// WalkingEnemy's 20, 30, 26 give WalkingEnemyPoint0 to 2 at z 20, 30 and 26, while the
	/// hijacker, given none, gets an empty Positions.
	/// </summary>
	static GameObject Enemy(string name, GameObject parent, TrainEnemyBehaviour.Type type, float z, GameObject bullet, params float[] route)
	{
		GameObject e = At(name, parent, 0, 0, z);
		e.AddComponent<Animator>();
		Source(e);
		e.AddComponent<TrainEnimController>();
		TrainEnemyBehaviour t = e.AddComponent<TrainEnemyBehaviour>();
		t.EnemyType = type;
		t.health = 100;
		t.Positions = route.Select((p, i) => At(name + "Point" + i, parent, 0, 0, p).transform).ToArray();
		t.ShootPosition = At("Muzzle", e, 0, 1.4f, 0.5f).transform;
		t.Bullet = bullet;
		t.DieSound = Clips("EnemyDie1", "EnemyDie2");
		t.HitSound = new AudioClip("EnemyHit");
		t.FireSound = new AudioClip("EnemyFire");
		t.WalkSound = new AudioClip("EnemyWalk");
		t.HijackingFire = new AudioClip("HijackerFire");
		t.MaleDieSound = new AudioClip("MaleScream");
		t.FemaleDieSound = new AudioClip("FemaleScream");
		// Stacked hit boxes: with each size as the full side, legs cover 0.05 to 0.75, body 0.85
		// to 1.55 and head 1.6 to 1.9, leaving gaps a ray can pass through.
		Box("Head", e, 1.75f, 0.3f, "Head");
		Box("Body", e, 1.2f, 0.7f, "Body");
		Box("Legs", e, 0.4f, 0.7f, "Legs");
		return e;
	}

	static void BuildLevel()
	{
		GameObject gpcObj = Obj("GamePlayController");
		Source(gpcObj);
		GamePlayController gpc = gpcObj.AddComponent<GamePlayController>();
		gpc.click = new AudioClip("Click");
		gpc.HeadShotSOund = new AudioClip("HeadShot");
		gpc.Musics = Source(Obj("GameMusic"), "GameMusic");
		gpc.HeadShotsVoices = Source(Obj("HeadShotVoices"));

		GameObject canvas = Obj("Canvas");
		gpc.CanvasObj = canvas;
		GameObject hud = Obj("HUD", canvas);
		gpc.GameTimerTxt = Label("Timer", hud);
		gpc.targetText = Label("Targets", hud);
		Obj("Tip", hud);
		gpc.progressTxt = Label("Progress", canvas);
		gpc.hitText = Label("Hit", canvas);
		// The run score label starts at 0 rather than empty, so it is among the texts
		// Program.Screen can print from the first frame.
		gpc.scoreTxt = Label("RunScore", canvas, "0");
		gpc.attackTXT = Label("Attack", canvas);
		gpc.HealthFiller = Obj("Health", canvas).AddComponent<Image>();
		gpc.blacky = Obj("Blacky", canvas).AddComponent<Image>();
		gpc.FadeInImage = Obj("FadeIn", canvas, false);
		gpc.FadeOutImage = Obj("FadeOut", canvas, false);
		gpc.LevelUpObj = Obj("LevelUp", canvas, false);
		Label("LevelUpText", gpc.LevelUpObj, "Level Complete!");
		gpc.LevelFailObj = Obj("LevelFail", canvas, false);
		Label("LevelFailText", gpc.LevelFailObj, "Level Failed!");
		gpc.ControllerObj = Obj("Controls", canvas, false);
		// The intro root starts inactive with its own camera inside, so IntroCamera stays off
		// until the intro object is activated.
		gpc.InitialAnimation_Obj = Obj("Intro", null, false);
		Cam(gpc.InitialAnimation_Obj, "IntroCamera");
		gpc.pauseMenu = Host.Prefab(Obj("PauseMenu"));
		Label("PausedText", gpc.pauseMenu, "Paused");
		gpc.LoadingObj = Host.Prefab(Obj("Loading"));
		gpc.LoadingObj.AddComponent<Loading>();
		Label("LoadingText", gpc.LoadingObj, "Loading...");

		GameObject train = Obj("Train");
		DoorAnims doors = train.AddComponent<DoorAnims>();
		doors.Doors = new[] { Obj("DoorLeft", train), Obj("DoorRight", train) }.Select(d => d.AddComponent<Animator>()).ToArray();
		foreach (Animator a in doors.Doors) a.enabled = false;
		doors.Cargos = new[] { Obj("Cargo1", train, false), Obj("Cargo2", train, false), Obj("Cargo3", train, false) };
		doors._audioSource = Source(train);
		doors.HeliAudioSource = Source(Obj("Helicopter"));
		doors.HeliVoices_A_S = Source(Obj("HeliVoices"));
		doors.TrainSound = new AudioClip("TrainSound");
		doors.DoorOpeningSound = new AudioClip("DoorOpening");
		doors.HornSOund = new AudioClip("Horn");
		doors.HeliSound = new AudioClip("HeliSound");
		doors.HeliRunTimeVoices = Clips("HeliVoice1", "HeliVoice2");
		doors.SnowEnviro = Obj("SnowEnviro");
		doors.JungleEnviro = Obj("JungleEnviro", null, false);
		doors.Snow = new Material("SnowSky");
		doors.Jungle = new Material("JungleSky");
		Obj("Wheels", train).AddComponent<TrainWheelsRotation>().speed = 360;

		// Every level number plays the one level built here.
		GameObject level = Obj("Level1", null, false);
		level.AddComponent<TestLevel>();
		gpc.Levels = Enumerable.Repeat(level, 11).ToArray();
		GameObject bullet = Host.Prefab(Obj("EnemyBullet"));
		GameObject group = Obj("Hijack", level);
		// Civilians stand at x 1.5, z 12 inside the hijack group, level with the hijacker at z 12;
		// their escape point is at x 8 on the same z.
		GameObject civilians = At("Civilians", group, 1.5f, 0, 12);
		CivilianHandler ch = civilians.AddComponent<CivilianHandler>();
		ch.Civilian = new[] { "Man1", "Man2", "Woman1", "Woman2" }.Select(n => Obj(n, civilians, false)).ToArray();
		foreach (GameObject c in ch.Civilian) c.AddComponent<Animator>();
		ch.EscapePosition = At("EscapePoint", level, 8, 0, 12).transform;
		ch.MaleHelpVoice = Clips("MaleHelp1", "MaleHelp2");
		ch.FemaleHelpVoice = Clips("FemaleHelp1", "FemaleHelp2");
		// The hijacker gets no route; Gun.Shoot counts any hit on a Hijacking enemy as a take-out
		// and calls EscapeCivilian instead of applying damage.
		TrainEnemyBehaviour hijacker = Enemy("Hijacker", Obj("Hijackers", group), TrainEnemyBehaviour.Type.Hijacking, 12, bullet).GetComponent<TrainEnemyBehaviour>();
		hijacker.RagDollOfHijacking = Host.Prefab(Obj("HijackerRagdoll"));
		Enemy("StillEnemy", level, TrainEnemyBehaviour.Type.Still, 22, bullet, 18);
		Enemy("WalkingEnemy", level, TrainEnemyBehaviour.Type.Walking, 25, bullet, 20, 30, 26);
		Enemy("PatrolEnemy", level, TrainEnemyBehaviour.Type.WalkingAtStart, 35, bullet, 40, 45, 36);

		GameObject player = Obj("Player");
		player.tag = "Player";
		gpc.Player = player;
		// The animal comes alive with the player, whom it looks for by tag at its start.
		GameObject animal = At("Bear", player, 30, 0, 120);
		Animal bear = animal.AddComponent<Animal>();
		bear.TypeOfAnimal = Animal.Animals.Bear;
		// The walk, run, idle and attack names match the clips added to the Animation below.
		bear.walkAnim = new[] { "Walk" };
		bear.runAnim = new[] { "Run" };
		bear.idleAnim = new[] { "Idle" };
		bear.attackAnim = "Attack";
		Animation anim = animal.AddComponent<Animation>();
		foreach (string n in new[] { "Walk", "Run", "Idle", "Attack" }) anim.AddClip(new AnimationClip(n), n);
		animal.AddComponent<NavMeshAgent>();
		bear.Skin = animal.AddComponent<SkinnedMeshRenderer>();
		bear.Skin.sharedMaterials = new[] { new Material("Fur") };
		bear.Mats = new[] { new Material("Fur1"), new Material("Fur2") };

		// A template that only the M 107, given it below, spawns from Gun.Shoot at the player's
		// camera.
		GameObject bulletCam = Host.Prefab(Obj("BulletCam"));
		Bullet_Preset_Controller bc = bulletCam.AddComponent<Bullet_Preset_Controller>();
		bulletCam.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.3f);
		bc.Cam = Cam(bulletCam, "BulletCamera", "Untagged").gameObject;
		bc.Cam.AddComponent<MotionBlur>().enabled = false;
		bc.ChildBullet = Obj("Bullet", bulletCam);
		bc.ChildBullet.AddComponent<MeshRenderer>();
		bc.Explosion = Obj("Explosion", bulletCam, false);
		bc.Extras = new[] { Obj("Trail", bulletCam) };

		// GunHanddle.Awake needs Sniper or Assault filled; LoadPending wakes the scene's
		// behaviours after this build returns, by which time the lists below are set.
		FPSInputControllerMobile input = player.AddComponent<FPSInputControllerMobile>();
		GunHanddle guns = player.AddComponent<GunHanddle>();
		player.AddComponent<FPSController>();
		Camera cam = Cam(player, "Main Camera");
		cam.transform.localPosition = new Vector3(0, 1.2f, 0);
		Gun m107 = Obj("M 107", cam.gameObject).AddComponent<Gun>();
		m107.fireInterval = 1.5f;
		m107.BulletCam = bulletCam;
		Gun mk11 = Obj("MK 11", cam.gameObject).AddComponent<Gun>();
		// MK 11's damage equals the enemies' starting health of 100.
		mk11.damage = 100;
		mk11.fireInterval = 1.5f;
		Gun m16 = Obj("M 16", cam.gameObject).AddComponent<Gun>();
		m16.damage = 25;
		m16.fireInterval = 0.1f;
		// With no gun names saved, GunHanddle.Awake picks Assault[0], so M 16 starts as the
		// current gun and both snipers are hidden.
		guns.Sniper = new List<Gun> { m107, mk11 };
		guns.Assault = new List<Gun> { m16 };
		foreach (Gun g in guns.Sniper.Concat(guns.Assault))
		{
			g.NormalCamera = cam;
			g.hipPosition = new Vector3(0.3f, -0.3f, 0.5f);
			g.aimPosition = new Vector3(0, -0.2f, 0.4f);
			// Guns start at the hip position, the one ChangeState picks while Zooming is false.
			g.transform.localPosition = g.hipPosition;
		}
		input.doorAnims = doors;
		input.randomPoints = new Transform[0];
		input.left = At("Left", null, -3, 0, 0).transform;
		input.right = At("Right", null, 3, 0, 0).transform;
		input.zoomSliderObj = Obj("ZoomSlider", gpc.ControllerObj, false);
		input.ZoomerSlider = input.zoomSliderObj.AddComponent<Slider>();
		input.ZoomerSlider.value = 2;
		input.zoomValueTxt = Label("ZoomValue", input.zoomSliderObj);
		input.SwitchButton = Obj("SwitchButton", gpc.ControllerObj, false);
	}
}
