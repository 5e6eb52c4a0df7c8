using System.Linq;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class LevelTests
{
	static GamePlayController Gpc { get { return Play.Get<GamePlayController>(); } }
	static FPSInputControllerMobile Input { get { return Play.Get<FPSInputControllerMobile>(); } }
	/// <summary>
	/// Finds an enemy by its scene object name; the names used below are WalkingEnemy, StillEnemy,
	/// PatrolEnemy and Hijacker.
	/// </summary>
	static TrainEnemyBehaviour Enemy(string name) { return Play.Find(name).GetComponent<TrainEnemyBehaviour>(); }

	/// <summary>A level past its 11 s intro, the player in control.</summary>
	static void Ready(float time = 120, int count = 4)
	{
		Play.Level(time: time, count: count);
		// 11.2 s leaves a margin past the 11 s intro, so Player and Controls exist when the test
		// acts.
		Host.Run(11.2f);
	}

	[Fact]
	public void LevelStartsWithMusicIntroFadesAndTheTimer()
	{
		// Play.Out returns what the action logged, so sounds appear as "[sound] Name" lines.
		string log = Play.Out(() => { Play.Level(time: 60); Host.Run(9.5f); });
		Assert.Contains("[sound] GameMusic", log);
		Assert.NotNull(Play.Find("Intro"));
		Assert.NotNull(Play.Find("FadeIn"));
		// At 9.5 s the intro is still running, so no player has been placed yet.
		Assert.Null(Play.Find("Player"));
		Assert.NotNull(Play.Find("Level1"));
		// 3.1 s more makes 12.6 s. That is 1.6 s past the intro, so the 60 s timer is expected to
		// read 58.
		Host.Run(3.1f);
		Assert.Null(Play.Find("Intro"));
		Assert.Null(Play.Find("FadeOut"));
		Assert.NotNull(Play.Find("Player"));
		Assert.NotNull(Play.Find("Controls"));
		Assert.Equal("00:0:58", Play.Text("Timer"));
	}

	[Fact]
	public void ShootingEveryTargetWinsAndUnlocksTheNextLevel()
	{
		Ready();
		// Automatic fire is held for 3 s, which is expected to bring the default count of 4
		// targets down to 0.
		Input.assualtShooting(true);
		Host.Run(3);
		Input.assualtShooting(false);
		Assert.Equal("0", Play.Text("Targets"));
		Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
		// A win is expected to raise this key to 3, while the loss test below finds it at 2.
		Assert.Equal(3, PlayerPrefs.GetInt("Season1Primary_LevelComp"));
		Assert.Null(Play.Find("Controls"));
		Host.Run(4.5f);
		Assert.True(Play.Find("LevelUp").activeSelf);
		Gpc.getTarget(1); // a kill past the target starts no second win sequence
		Gpc.ReducePlayerHealth(100, 0); // nor does a fatal hit after the win start the loss
		// After the win no FadeIn reappears and no LevelFail panel shows, so the win stays the
		// only outcome.
		Host.Run(2.5f);
		Assert.Null(Play.Find("FadeIn"));
		Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
		Assert.Null(Play.Find("LevelFail"));
		Host.Run(5.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		// Main is expected to open on the results panel.
		Assert.True(Play.Find("GameUp").activeSelf);
	}

	[Fact]
	public void TimeRunningOutShowsTheFailPanelThenMain()
	{
		Ready(time: 5);
		// With a 5 s level, 4.5 s after Ready puts the clock past its end.
		Host.Run(4.5f);
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
		Assert.True(GamePlayController.isOver);
		Gpc.getTarget(4); // the target reached after time is out wins nothing
		Host.Frame();
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
		Assert.Equal(2, PlayerPrefs.GetInt("Season1Primary_LevelComp"));
		Host.Run(4.5f);
		// The fail panel shows 4.5 s after the loss and the player is removed; another 6.5 s leads
		// to Main.
		Assert.True(Play.Find("LevelFail").activeSelf);
		Assert.Null(Play.Find("Player"));
		Host.Run(6.5f);
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.True(Play.Find("GameUp").activeSelf);
	}

	[Fact]
	public void HealthAtZeroEndsTheGame()
	{
		Ready();
		// A second argument of 40 leaves the game running, and one of -5 ends it, so a value below
		// zero also ends the game.
		Gpc.ReducePlayerHealth(100, 40);
		Host.Frame();
		Assert.False(GamePlayController.isOver);
		Gpc.ReducePlayerHealth(100, -5);
		Host.Frame();
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void PauseFreezesTimeAndMainLeavesThroughLoading()
	{
		Ready();
		Gpc.Hud("pause");
		string timer = Play.Text("Timer");
		// Over 3 s of pause the timer text must not change while timeScale stays 0.
		Host.Run(3);
		Assert.NotNull(Play.Find("PauseMenu"));
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(timer, Play.Text("Timer"));
		Gpc.pauseButtonsAction("main");
		Host.Frame();
		Assert.Equal("Main", Application.loadedLevelName);
		// Leaving through the main button is expected to clear the run's status to "NONE".
		Assert.Equal("NONE", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void ReplayReloadsTheLevelAndRestoresTime()
	{
		Ready();
		Gpc.Hud("pause");
		Gpc.pauseButtonsAction("replay");
		// Replay reloads Train with timeScale back at 1 and the intro showing again.
		Host.Run(0.1f);
		Assert.Equal("Train", Application.loadedLevelName);
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Play.Find("Intro"));
	}

	[Fact]
	public void HitsScoreAndBonusesAreShownAndStored()
	{
		Ready();
		string log = Play.Out(() => Gpc.getHitPoint("Head"));
		Assert.Equal("Head Shot", Play.Text("Hit"));
		Assert.Contains("[sound] HeadShot", log);
		// The stub's CrossFadeAlpha sets alpha to its target at once, so alpha 0 shows only that a
		// fade-out was started by 2.1 s.
		Host.Run(2.1f);
		Assert.Equal(0, Play.Find("Hit").GetComponent<UnityEngine.UI.Text>().alpha);
		Gpc.getScore(100);
		Gpc.addBonus(30);
		Gpc.addBonus(20);
		Assert.Equal(50, PlayerPrefs.GetInt("LevelBonus"));
		// The expected 120 is the 100 from getScore plus 10 from each of the two addScoreBonus
		// calls. After those calls LevelBonus is expected to fall from 50 to 10.
		Gpc.addScoreBonus(10, 5);
		Gpc.addScoreBonus(10, 5);
		Assert.Equal("120", Play.Text("RunScore"));
		Assert.Equal(120, PlayerPrefs.GetInt("PlayerGameScore"));
		Assert.Equal(10, PlayerPrefs.GetInt("LevelBonus"));
	}

	[Fact]
	public void ShotgunKillsCountApartFromTargets()
	{
		Ready(count: 2);
		// With a count of 2, one target and one shotgun kill do not win, but a second shotgun kill
		// does, so the two tallies are counted apart.
		Gpc.getTarget(1);
		Gpc.getTargetKilledShotgun(1);
		Host.Frame();
		Assert.False(GamePlayController.isOver);
		Gpc.getTargetKilledShotgun(1);
		Host.Frame();
		Assert.Equal("GameUp", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void EnemiesFollowTheirRoutesAndShootOnceAlerted()
	{
		Ready();
		TrainEnemyBehaviour walking = Enemy("WalkingEnemy"), still = Enemy("StillEnemy"), patrol = Enemy("PatrolEnemy");
		// Before the first shot the walking enemy is expected at z 25 and the patrol enemy away
		// from z 35, already walking.
		Assert.Equal(25, walking.transform.position.z, 2);
		Assert.NotEqual(35, patrol.transform.position.z, 1);
		Assert.True(patrol.GetComponent<Animator>().GetBool("IsWalkInitial"));
		Input.assualtShooting(true);
		Input.assualtShooting(false);
		Host.Run(1.5f);
		Assert.True(walking.GetComponent<Animator>().GetBool("Run"));
		Host.Run(6.5f);
		// 8 s after the shot the still enemy is expected near z 18 and shooting. The walking enemy
		// must be within 0.1 of one of three route points, z 20, 30 or 26.
		Assert.Equal(18, still.transform.position.z, 1);
		Assert.True(still.GetComponent<Animator>().GetBool("Shoot"));
		Assert.Contains(new[] { 20f, 30f, 26f }, z => System.Math.Abs(walking.transform.position.z - z) < 0.1f);
		Assert.True(walking.GetComponent<Animator>().GetBool("Shoot"));
		Assert.NotEmpty(Host.Objects.Where(g => g.name == "EnemyBullet(Clone)"));
	}

	[Fact]
	public void DamageHitsThenKills()
	{
		Ready();
		TrainEnemyBehaviour walking = Enemy("WalkingEnemy");
		// Two hits of 60 are used: the first plays the hit sound and leaves the enemy active, and
		// the second deactivates it.
		string log = Play.Out(() => walking.ApplyDamage(60));
		Assert.Contains("[sound] EnemyHit", log);
		Assert.True(walking.gameObject.activeSelf);
		walking.ApplyDamage(60);
		Assert.False(walking.gameObject.activeSelf);
	}

	[Fact]
	public void HijackerKillsTheHostageAfter40SecondsAndEndsTheGame()
	{
		// No Ready is used here, so the 40 s count is checked against 41.5 s from loading, intro
		// included.
		Play.Level(time: 200);
		Host.Run(1);
		GameObject hostage = Play.Get<CivilianHandler>().Civilian.First(c => c.activeSelf);
		string log = Play.Out(() => Host.Run(40.5f));
		Assert.True(hostage.GetComponent<Animator>().GetBool("Die1"));
		// The scream is chosen by whether the hostage's name starts with "Man".
		Assert.Contains(hostage.name.StartsWith("Man") ? "[sound] MaleScream" : "[sound] FemaleScream", log);
		Assert.Contains("[sound] HijackerFire", log);
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void ShotHijackerFreesTheHostageWhoEscapes()
	{
		Ready();
		CivilianHandler handler = Play.Get<CivilianHandler>();
		GameObject hostage = handler.Civilian.Single(c => c.activeSelf);
		// Before the hijacker is shot the hostage's "Help" calls appear in the log.
		string log = Play.Out(() => Host.Run(3));
		Assert.Contains("Help", log);
		Input.shoot();
		Host.Run(1);
		Assert.Null(Play.Find("Hijacker"));
		Assert.NotNull(Play.Find("HijackerRagdoll(Clone)"));
		Assert.True(hostage.GetComponent<Animator>().GetBool("Escape"));
		// Shooting the hijacker counts as a target, taking 4 down to 3. The freed hostage stops
		// calling and is expected to reach x 8 within 3 s.
		Assert.Equal("3", Play.Text("Targets"));
		log = Play.Out(() => Host.Run(3));
		Assert.DoesNotContain("Help", log);
		Assert.Equal(8, hostage.transform.position.x, 1);
	}

	[Fact]
	public void DyingHijackerEndsTheGame()
	{
		Ready();
		// The hijacker's own death is expected to end the game rather than count as a win.
		Enemy("Hijacker").DieHijackingEnemy();
		Host.Frame();
		Assert.Null(Play.Find("Hijacker"));
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void TrainSoundsDoorsAndWheels()
	{
		string log = Play.Out(() => { Play.Level(); Host.Run(12); });
		Assert.Contains("[sound] TrainSound", log);
		Assert.Contains("[sound] HeliSound", log);
		Assert.Contains("[sound] Horn", log);
		Assert.Contains("[sound] HeliVoice", log);
		// The wheels are expected to have turned away from identity within 12 s.
		Assert.NotEqual(Quaternion.identity.w, Play.Find("Wheels").transform.localRotation.w);
		DoorAnims doors = Play.Get<DoorAnims>();
		doors.OpenAllDoors();
		log = Play.Out(() => Host.Run(1.1f));
		Assert.All(doors.Doors, d => Assert.True(d.enabled));
		Assert.Contains("[sound] DoorOpening", log);
		// PlayerPrefs is changed after the level started, so the check also covers sounds that
		// were already scheduled.
		PlayerPrefs.SetString("Sounds", "False"); // sounds turned off: none of the train's plays, nor the hostage's calls
		doors.OpenAllDoors();
		log = Play.Out(() => Host.Run(15.1f));
		foreach (string sound in new[] { "HeliVoice", "Horn", "DoorOpening", "Help" })
			Assert.DoesNotContain(sound, log);
	}

	[Theory]
	[InlineData(3, "Primary", "Cargo1")]
	[InlineData(6, "Support", "Cargo2")]
	[InlineData(8, "Primary", "Cargo3")]
	[InlineData(10, "Support", "Cargo1")]
	public void CargoFollowsTheLevelAndLookTheSeries(int level, string series, string cargo)
	{
		Play.Level(level: level, series: series);
		Host.Frame();
		DoorAnims doors = Play.Get<DoorAnims>();
		// Distinct over the active cargos must give exactly the expected name, so several active
		// copies of it pass but a second cargo kind fails.
		Assert.Equal(new[] { cargo }, doors.Cargos.Where(c => c.activeSelf).Select(c => c.name).Distinct());
		// The skybox and the jungle environment depend on the series alone: Primary gives SnowSky,
		// Support gives JungleSky with JungleEnviro active.
		Assert.Equal(series == "Primary" ? "SnowSky" : "JungleSky", RenderSettings.skybox.name);
		Assert.Equal(series == "Support", doors.JungleEnviro.activeSelf);
	}

	[Fact]
	public void KillerTargetOpensTheDoorsAtStart()
	{
		Play.Level(target: "Killer");
		// 2.1 s is still inside the intro, so a Killer target opens the doors before the player is
		// placed.
		Host.Run(2.1f);
		Assert.All(Play.Get<DoorAnims>().Doors, d => Assert.True(d.enabled));
	}

	[Fact]
	public void FirstShotAlertsEnemiesAndOpensDoorsOnce()
	{
		Ready();
		Input.assualtShooting(true);
		Host.Frame();
		Input.assualtShooting(false);
		string log = Play.Out(() => Host.Run(1.1f));
		// Assert.Single requires exactly one DoorOpening line in the 1.1 s after the first shot;
		// the second shot must add none.
		Assert.Single(log.Split('\n'), l => l.Contains("DoorOpening"));
		Assert.True(Animal.Alert);
		Input.assualtShooting(true);
		Input.assualtShooting(false);
		log = Play.Out(() => Host.Run(1.1f));
		Assert.DoesNotContain("DoorOpening", log);
	}

	[Fact]
	public void FKeyFiresButNotAfterTheGameIsOver()
	{
		Ready();
		Host.HoldKey(KeyCode.F, true);
		Host.Run(0.3f);
		// Holding F for 0.3 s is expected to take one target, 4 down to 3.
		Assert.Equal("3", Play.Text("Targets"));
		float health = Enemy("StillEnemy").health;
		// With isOver forced on, a further second of held F must leave the still enemy's health
		// unchanged.
		GamePlayController.isOver = true;
		Host.Run(1);
		Host.HoldKey(KeyCode.F, false);
		Assert.Equal(health, Enemy("StillEnemy").health);
	}

	[Fact]
	public void SniperZoomEasesTheFieldOfViewAndShowsTheSlider()
	{
		Play.Level();
		// The test removes Rifle_CurrentGunName and names MK 11 as the sniper gun before the intro
		// ends.
		PlayerPrefs.DeleteKey("Rifle_CurrentGunName");
		PlayerPrefs.SetString("Sniper_CurrentGunName", "MK 11");
		Host.Run(11.2f);
		Camera cam = Camera.main;
		Input.zoomToggle();
		Assert.True(Play.Find("ZoomSlider").activeSelf);
		Assert.Null(Play.Find("SwitchButton"));
		Host.Run(1);
		// Zooming is expected to ease the field of view to 40 within 1 s and back to 60 within 1 s
		// after the second toggle.
		Assert.Equal(40, cam.fieldOfView);
		Input.zooming(1.5f);
		Assert.Equal("1.5x", Play.Text("ZoomValue"));
		Input.zoomToggle();
		Host.Run(1);
		Assert.Equal(60, cam.fieldOfView);
		Assert.True(Play.Find("SwitchButton").activeSelf);
		// weaponChange is expected to swap MK 11 for M 107, replacing the scene object too.
		Input.weaponChange();
		Assert.Equal("M 107", Play.Get<GunHanddle>().CurrentGun.name);
		Assert.NotNull(Play.Find("M 107"));
		Assert.Null(Play.Find("MK 11"));
	}

	[Fact]
	public void SwitchButtonHidesWithOneSniperGun()
	{
		Play.Level();
		PlayerPrefs.SetString("Sniper_CurrentGunName", "MK 11");
		GameObject player = Gpc.Player;
		// Removing the first sniper gun before the intro leaves one, so the switch button forced
		// on here must be hidden by 11.2 s.
		player.GetComponent<GunHanddle>().Sniper.RemoveAt(0);
		player.GetComponent<FPSInputControllerMobile>().SwitchButton.SetActive(true);
		Host.Run(11.2f);
		Assert.Null(Play.Find("SwitchButton"));
	}

	[Fact]
	public void BulletCamSlowsTimeFollowsTheShotAndExplodes()
	{
		Play.Level();
		PlayerPrefs.SetString("Sniper_CurrentGunName", "M 107");
		Host.Run(11.2f);
		// With the hijacker hidden, the camera checks below aim at a point 1.2 units above the
		// still enemy.
		Enemy("Hijacker").gameObject.SetActive(false);
		Input.shoot();
		Host.Run(0.1f);
		// The shot slows time to 0.05 and already reports a body hit while the enemy is still
		// active.
		Assert.Equal(0.05f, Time.timeScale, 2);
		Assert.Equal("Body Shot", Play.Text("Hit"));
		Assert.True(Enemy("StillEnemy").gameObject.activeSelf);
		Bullet_Preset_Controller bullet = Play.Get<Bullet_Preset_Controller>();
		Host.Run(2.6f); // mid-flight: time speeds back up under motion blur
		Assert.True(bullet.Cam.GetComponent<MotionBlur>().enabled);
		Assert.True(Time.timeScale > 0.9f);
		Host.Run(1.5f); // near the end: slowed again, the camera pulled off the bullet and looking at the body
		Assert.False(bullet.Cam.GetComponent<MotionBlur>().enabled);
		Assert.True(Time.timeScale < 0.1f);
		Transform cam = bullet.Cam.transform;
		Assert.True(Vector3.Distance(cam.position, bullet.transform.position) > 0.2f);
		Vector3 body = Enemy("StillEnemy").transform.position + Vector3.up * 1.2f;
		// The difference between unit vectors must be under 0.01, so the camera must face that
		// point almost exactly.
		Assert.True(Vector3.Distance(cam.forward, (body - cam.position).normalized) < 0.01f);
		// Frames are stepped, at most 300, until the explosion shows. Then time runs at 0.5 and
		// the bullet mesh is hidden; 8.2 s later time is back at 1 and the camera clone is gone.
		for (int i = 0; i < 300 && !bullet.Explosion.activeSelf; i++) Host.Frame();
		Assert.Equal(0.5f, Time.timeScale, 2);
		Assert.False(Play.Find("Bullet").GetComponent<MeshRenderer>().enabled);
		Host.Run(8.2f);
		Assert.Equal(1, Time.timeScale);
		Assert.Null(Play.Find("BulletCam(Clone)"));
	}

	[Fact]
	public void CalmAnimalWandersAndIdles()
	{
		Ready();
		Animal bear = Play.Get<Animal>();
		Vector3 start = bear.transform.position;
		Host.Run(1);
		// A calm animal is expected to idle or walk at first and, 10 s later, to be walking more
		// than 1 unit from where it started.
		Assert.True(bear.GetComponent<Animation>().IsPlaying("Idle") || bear.GetComponent<Animation>().IsPlaying("Walk"));
		Host.Run(10);
		Assert.True(bear.GetComponent<Animation>().IsPlaying("Walk"));
		Assert.True(Vector3.Distance(start, bear.transform.position) > 1);
	}

	[Fact]
	public void AlertedBearFleesThenChargesAndEndsTheGame()
	{
		Ready();
		Animal bear = Play.Get<Animal>();
		// The bear is placed at z 30 and alerted. It is expected to run at first without ending
		// the game, and to attack and end it within 30 s.
		bear.transform.position = new Vector3(0, 0, 30);
		Animal.Alert = true;
		Host.Run(1);
		Assert.True(bear.GetComponent<Animation>().IsPlaying("Run"));
		Assert.False(GamePlayController.isOver);
		Host.Run(30);
		Assert.True(bear.GetComponent<Animation>().IsPlaying("Attack"));
		Assert.Equal("GameOver", PlayerPrefs.GetString("GameStatus"));
	}

	[Fact]
	public void AlertedDeerRunsAwayWithoutAttacking()
	{
		Ready();
		Animal deer = Play.Get<Animal>();
		deer.TypeOfAnimal = Animal.Animals.Deer;
		// A deer alerted at z 4 is expected still to be running after 20 s, with the game not
		// over.
		deer.transform.position = new Vector3(0, 0, 4);
		Animal.Alert = true;
		Host.Run(20);
		Assert.True(deer.GetComponent<Animation>().IsPlaying("Run"));
		Assert.False(GamePlayController.isOver);
	}

	[Fact]
	public void TestLevelHidesAndShowsItsLevel()
	{
		Ready();
		TestLevel level = Play.Get<TestLevel>();
		// ActiveLevel(false) removes Level1 from the scene, and ActiveLevel(true) brings back its
		// enemies.
		level.ActiveLevel(false);
		Assert.Null(Play.Find("Level1"));
		level.ActiveLevel(true);
		Assert.NotNull(Play.Find("WalkingEnemy"));
	}
}
