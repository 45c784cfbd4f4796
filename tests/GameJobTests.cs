using System.Linq;
using System.Threading.Tasks;
using Heyzap;
using QuadaNex;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>One test a job of the game scene, run through the start's commands.</summary>
public class GameJobTests
{
	[Fact]
	public void Launch_WritesDefaultsOnceThenOnlyRaisesTheVersion()
	{
		// A first launch writes the defaults: version 2, only the first skin open, and sound on.
		// It also sets up ads and the promo and connects Google Play.
		Launch();
		Assert.Equal(2, SavingData.GetData("GameVersion"));
		Assert.Equal("1,0,0,0,0,0,0,0,0,0", EncryptedPlayerPrefs.GetString("OpenSkins"));
		Assert.Equal(1, SavingData.GetData("SoundEnable"));
		Assert.Equal("release-publisher", HeyzapAds.PublisherId);
		Assert.True(HZIncentivizedAd.IsAvailable());
		Assert.Contains("RequestKetchappPromo", KetchappPromo.Calls);
		Assert.Equal(GPConnectionState.STATE_CONNECTED, GooglePlayConnection.State);

		// These values seed a save from version 1. The reload below must raise the version but
		// keep every other stored value.
		SavingData.SetData("GameVersion", 1);
		SavingData.SetData("BestScore", 7);
		SavingData.SetData("CurrentLevel", 1);
		SavingData.SetData("LevelIsFlip", 1);
		SavingData.SetData("EnvironmentColor", 2);
		Host.LoadScene("Game");
		Host.Run(1);
		Assert.Equal(2, SavingData.GetData("GameVersion"));
		Assert.Equal(7, SavingData.GetData("BestScore"));
		// The best label shows because a best score of 7 is stored.
		Assert.Equal(1f, Host.Find<UILabel>("BestLabel").alpha);
		// Level 1 with its flip flag set maps to Path3, the same pairing the level order test
		// reaches.
		Assert.Equal("Path3", Path.name);
		Assert.Equal("1", Host.Find<UILabel>("LevelLabel").text);
		// EnvironmentColor 2 picks GUI colour 2 as the camera's colour tween target.
		Assert.Equal(ColorManager.Instance._guiColors[2], Host.Find<Camera>("Main Camera").GetComponent<TweenColorCamera>().to);

		// Signed in afresh, the saved best goes out before the leaderboard list has come.
		Scenes.Start("Game", true);
		Host.Run(1);
		Assert.Contains(7L, GooglePlayManager.Instance.Board("board_best").Scores);
	}

	[Fact]
	public void Play_StartsARunWithThreeColoursRollingInAndTheHelpOnTheFirstRun()
	{
		Launch();
		Do("click Play", "wait 3");
		Assert.Equal(EGameState.GameWait, GameController.Instance.GameState);
		Assert.Equal("0", Host.Find<UILabel>("ScoreLabel").text);
		// Reads the private palette by reflection, because it is not exposed.
		var palette = Field<int[]>(BallsFactory.Instance, "_bubblesColors");
		Assert.Equal(3, palette.Distinct().Count());
		Assert.True(Path.BallSequence.Count > 3);
		Assert.All(Ids, id => Assert.Contains(id, palette));
		// The first ball must lie within one ball spacing of the path start, with a tolerance of
		// 0.1.
		Assert.True(Vector3.Distance(Path.BallSequence[0].transform.position, Path.PathNodes[0]) < BallsFactory.Instance.DistanceBetweenBalls + 0.1f);
		// Neither of the first two words of the cannon's description may read "-".
		Assert.DoesNotContain("-", Session.Cannon().Split(' ').Take(2));
		Assert.Equal(1f, Host.Find<UIPanel>("Howto").alpha);
		Assert.Equal(0, SavingData.GetData("FirstRun"));

		// A level of three balls of three colours is won once they are cleared; the next palette
		// keeps all three.
		Launch();
		// These limits are set before Play, so the run starts with exactly three balls.
		BallsFactory.Instance.GeneratedBallsAmount = 3;
		BallsFactory.Instance.ColorsInLevel = 3;
		Do("click Play", "wait 3");
		Assert.Equal(3, Path.BallSequence.Count);
		foreach (var ball in Path.BallSequence.ToArray()) Path.DestroyBall(ball, 0, 4);
		Host.Step();
		Assert.True(BallsTrap._win);
		// Runs on a worker with a two-second limit, so a palette call that never returns fails the
		// test instead of hanging it.
		Assert.True(Task.Run(() => Call(BallsFactory.Instance, "GenerateColorPalete")).Wait(2000));
		// The palette is sorted before comparing, since only its members matter.
		Assert.Equal(new[] { 0, 1, 2 }, Field<int[]>(BallsFactory.Instance, "_bubblesColors").OrderBy(c => c));
	}

	[Fact]
	public void Aim_ALongDragShowsTheLineAndTargetAShortOneHidesThem()
	{
		Launch();
		Do("click Play", "wait 3", "drag -300 -300");
		Assert.StartsWith("2 segment(s) from (0.00, -1.00, 0.00), target (", Session.LastAim);
		Do("drag 0 -100");
		Assert.Equal("none", Session.LastAim);
	}

	[Fact]
	public void Shoot_TheBulletColourJoinsTheChainAndTheCannonMovesUp()
	{
		Launch();
		Do("click Play");
		var bullet = Field<int>(BallsCannon.Instance, "_currentIndex");
		var next = Field<int>(BallsCannon.Instance, "_nextIndex");
		// Chain colours alternate between the two colours after the bullet's, modulo 4, so nothing
		// matches the bullet. For example, bullet 2 gives 3, 0, 3, 0 and so on.
		Chain(Enumerable.Range(0, 8).Select(i => (bullet + 1 + i % 2) % 4).ToArray());
		BallsFactory.Instance.StartFactory();
		Do("drag 0 -400");
		// The shot is the ball that carries the Trail object as its child.
		var shot = Host.Find<TrailRenderer>("Trail").transform.parent.GetComponent<QuadaNex.Ball>();
		// The factory pauses while a shot is in flight.
		Assert.False(BallsFactory.Instance.IsFactoring());
		// Steps at most 60 frames until the shot joins the chain, which takes it from 8 balls to
		// 9.
		for (int i = 0; i < 60 && !Path.BallSequence.Contains(shot); i++) Host.Step();
		Assert.Equal(9, Path.BallSequence.Count);
		Host.Step();
		// The factory only resumes one step after the shot lands.
		Assert.True(BallsFactory.Instance.IsFactoring());
		Assert.Equal(bullet, shot.BallId);
		// The next slot's colour moves up to become the current bullet.
		Assert.Equal(next, Field<int>(BallsCannon.Instance, "_currentIndex"));

		// Freed from the chain and shot again, it is dropped when its time is up.
		Path.DestroyBall(shot, 0, 4);
		// A shot length of 0.1 lets the shot time out within the 0.2 second wait. A dropped ball
		// is parked beyond x 999.
		BallsCannon.Instance.ShootLength = 0.1f;
		Do("drag 0 -400", "wait 0.2");
		Assert.Equal(shot.transform, Host.Find<TrailRenderer>("Trail").transform.parent);
		Assert.True(shot.transform.position.x > 999);
	}

	[Fact]
	public void Shoot_BouncesOffBothWallsAndLeavesThroughTheTopGapAsATimedOutShotIsDropped()
	{
		Launch();
		// A single ball keeps the chain far from the shot's route.
		Chain(1);
		BallsFactory.Instance.StartFactory();
		// This aim reports three segments, one for each side wall hit plus the exit.
		Do("drag 350 -250");
		Assert.StartsWith("3 segment(s)", Session.LastAim);
		var shot = Host.Find<TrailRenderer>("Trail").transform.parent;
		var last = shot.position;
		// Steps until the shot is parked, keeping its last position before the jump. The limit of
		// 120 frames stops a shot that never leaves from looping forever.
		for (int i = 0; i < 120 && shot.position.x < 999; i++)
		{
			last = shot.position;
			Host.Step();
		}
		// Its last visible height above 14 shows it left through the top gap.
		Assert.True(last.y > 14);
		Assert.True(Path.BounceDestroyBall);
		Assert.True(Played(12));
		// The chain is untouched: a shot that bounces out takes no ball with it.
		Assert.Equal(new[] { 1 }, Ids);
		Host.Step();
		Assert.True(BallsFactory.Instance.IsFactoring());

		BallsCannon.Instance.ShootLength = 0.1f;
		Do("drag 350 -250", "wait 0.2");
		shot = Host.Find<TrailRenderer>("Trail").transform.parent;
		Assert.True(shot.position.x > 999);
		Assert.True(BallsFactory.Instance.IsFactoring());
	}

	[Fact]
	public void Match_ARowOfThreeBurstsScoresTwoABallAndPassesTheBest()
	{
		Launch();
		// The best score of 4 is stored first, and the scene reloads so the GUI reads it.
		SavingData.SetData("BestScore", 4);
		Host.LoadScene("Game");
		Host.Run(2);
		Chain(0, 0, 1, 2);
		// A shot touching both balls of colour 0 at once.
		Shot(0, (Path.BallSequence[0].transform.position + Path.BallSequence[1].transform.position) / 2);
		Host.Step();
		// The shot and both colour-0 balls burst, leaving only colours 1 and 2.
		Assert.Equal(new[] { 1, 2 }, Ids);
		Assert.False(BallsFactory.Instance.IsFactoring());
		Host.Run(1);
		// Three burst balls at two points each make 6. That beats the stored best of 4, so the
		// best is saved and the crown shows.
		Assert.Equal(6, Score);
		Assert.Equal("6", Host.Find<UILabel>("ScoreLabel").text);
		Assert.Equal(6, SavingData.GetData("BestScore"));
		Assert.Equal(1f, Host.Find<UISprite>("Crown").alpha);
		Assert.True(Played(11) && Played(7));
		Assert.True(Host.Find<ParticleSystem>("RecordParticles1").isPlaying);
	}

	[Fact]
	public void Bonuses_ABombBurstsTwoEachSideAndShakesAColourBonusRecoloursThem()
	{
		Launch();
		Chain(3, 3, 1, 1, 2, 3, 3);
		Path.BallSequence[3].SetBallId(1, (int)EBonusType.Bomb);
		// The shot joins the two colour-1 balls, and the second of them is the bomb. The row
		// bursts and the bomb takes two balls on each side, so one colour-3 ball is left.
		Path.InsertBallInSequence(Shot(1, Path.BallSequence[2].transform.position), Path.BallSequence[2]);
		Assert.Equal(new[] { 3 }, Ids);
		Assert.Equal(1, Host.Find<EZCameraShake.CameraShaker>("Main Camera").Shakes);

		Chain(3, 3, 0, 1, 1, 2, 2);
		Path.BallSequence[4].SetBallId(1, (int)EBonusType.Color);
		// These are the two balls on each side of the pair of colour-1 balls. The colour bonus
		// should turn them to colour 1 before they burst.
		var sides = Path.BallSequence.Where((b, i) => i == 1 || i == 2 || i == 5 || i == 6).ToList();
		Path.InsertBallInSequence(Shot(1, Path.BallSequence[3].transform.position), Path.BallSequence[3]);
		Assert.Equal(new[] { 3 }, Ids);
		Assert.All(sides, b => Assert.Equal(1, b.BallId));
		// The colour bonus count on the field drops back to zero once it is used.
		Assert.Equal(0, Path.BonusOnField[(int)EBonusType.Color]);

		// Two rollbacks at once give the chain its own speed back when both are over.
		var bonuses = new GameObject("Bonuses").AddComponent<BonusesController>();
		Host.Step();
		// The second rollback starts 0.5 seconds into the first. The speed must return to 2.5 only
		// after both have run out.
		bonuses.RollbackEffect(1, -1);
		Do("wait 0.5");
		bonuses.RollbackEffect(1, -1);
		Do("wait 2");
		Assert.Equal(2.5f, Path.BallsSpeed);
	}

	[Fact]
	public void GameOver_AChainBallAtTheTrapHidesTheCannonAndOffersToContinue()
	{
		Launch();
		// Sixteen seconds without a shot lets the chain reach the trap.
		Do("click Play", "wait 16");
		Assert.Equal(EGameState.GameOver, GameController.Instance.GameState);
		Assert.True(BallsTrap._gameOver);
		Assert.False(BallsCannon.Instance._canShoot);
		Assert.True(Played(8));
		Assert.Contains("ContinuePanel", Session.Describe());
		Assert.Contains("Counter", Session.Describe());
	}

	[Fact]
	public void Continue_AWatchedVideoGoesOnASkippedOneClosesTheOffer()
	{
		Launch();
		Do("click Play", "wait 16", "click Continue", "wait 1.5");
		Assert.Equal(EGameState.GameWait, GameController.Instance.GameState);
		Assert.True(BallsCannon.Instance._canShoot);
		Assert.False(BallsTrap._gameOver);

		Launch();
		// "ad skip" makes the video end unwatched. The offer then shows the NotWatched label and
		// closes to the menu 4 seconds later.
		Do("click Play", "wait 16", "ad skip", "click Continue", "wait 1.5");
		Assert.Equal(1f, Host.Find<UILabel>("NotWatched").alpha);
		Do("wait 4");
		Assert.Equal(EGameState.Menu, GameController.Instance.GameState);
	}

	[Fact]
	public void RunEnd_SubmitsTheScoreMovesColourAndLevelAndPlayStartsAgain()
	{
		Launch();
		SavingData.SetData("BestScore", 2);
		Host.LoadScene("Game");
		Host.Run(2);
		Chain(0, 0, 1);
		// The shot and the two colour-0 balls burst for 6 points, which is above the stored best
		// of 2.
		Path.InsertBallInSequence(Shot(0, Path.BallSequence[0].transform.position), Path.BallSequence[0]);
		Host.Run(1);
		Do("key escape");
		// Escape gives up the run. Up to 300 frames are stepped while it ends and returns to the
		// menu.
		for (int i = 0; i < 300 && GameController.Instance.GameState != EGameState.Menu; i++) Host.Step();
		Assert.Equal(1f, Host.Find<UILabel>("RecordLabel").alpha);
		Assert.Contains(6L, GooglePlayManager.Instance.Board("board_best").Scores);
		// The run end moves the environment colour on and turns the level's flip flag on, which
		// selects Path2.
		Assert.Equal(1, SavingData.GetData("EnvironmentColor"));
		Assert.Equal(1, SavingData.GetData("LevelIsFlip"));
		Assert.Equal("Path2", Path.name);
		Assert.Contains("showing: Menu", Session.Describe());
		Do("click Play", "wait 1");
		Assert.Equal(EGameState.GameWait, GameController.Instance.GameState);
		Assert.Equal("Path2", Path.name);
		Assert.True(Path.BallSequence.Count > 2);
	}

	[Fact]
	public void Escape_QuitsInTheMenuGivesUpInARunAndClosesTheOffer()
	{
		Launch();
		// In a run, Escape returns to the menu. A second Escape in the menu asks the application
		// to quit.
		Do("click Play", "wait 1", "key escape", "wait 3");
		Assert.DoesNotContain("ContinuePanel", Session.Describe());
		Assert.Equal(EGameState.Menu, GameController.Instance.GameState);
		Do("key escape");
		Assert.True(Application.QuitRequested);

		Launch();
		// Escape while the continue offer is open closes it and returns to the menu.
		Do("click Play", "wait 16", "key escape", "wait 3");
		Assert.DoesNotContain("ContinuePanel", Session.Describe());
		Assert.Equal(EGameState.Menu, GameController.Instance.GameState);
	}

	[Fact]
	public void Buttons_RateLeaderboardsFacebookShareAndOtherGames()
	{
		Launch();
		var shown = GooglePlayManager.Instance.LeaderboardsShown;
		// "dialog yes" answers the confirmation that the Facebook button opens before its page is
		// shown.
		Do("click Rate", "click Leaderboards", "click Facebook", "dialog yes", "click OtherGames", "click Share", "wait 0.5");
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.game", Application.OpenedURLs);
		Assert.Equal(shown + 1, GooglePlayManager.Instance.LeaderboardsShown);
		Assert.Contains("fb://facewebmodal/f?href=https://www.facebook.com/example", Application.OpenedURLs);
		Assert.Contains("https://play.google.com/store/apps/details?id=com.example.othergame", Application.OpenedURLs);
		// The shared text carries the current score, which is 0 because no run was played.
		Assert.Equal("I scored 0! Can you beat it? https://play.google.com/store/apps/details?id=com.example.game", AndroidSocialGate.Shared.Last());
	}

	[Fact]
	public void Console_ResetsTheSaveAndDrivesAdsAndThePromo()
	{
		Launch();
		SavingData.SetData("BestScore", 9);
		var shown = HeyzapAds.MediationTestShown;
		// The reset also marks the next run as the first run again.
		Do("console ResetAllData", "wait 1");
		Assert.Equal(0, SavingData.GetData("BestScore"));
		Assert.Equal(1, SavingData.GetData("FirstRun"));
		Do("console MediationTest", "console KetchappSquareShow 10 20", "console KetchappSquareHide", "console KetchappSquareShowWOPosition", "console GetScreenResolution");
		Assert.Equal(shown + 1, HeyzapAds.MediationTestShown);
		// Only the last four promo calls are compared, in the order the console commands were
		// given.
		Assert.Equal(new[] { "ShowKetchappSquare 10 20", "RemoveKetchappSquare", "FetchKetchappSquare", "ShowKetchappSquare 0 0" }, KetchappPromo.Calls.Skip(KetchappPromo.Calls.Count - 4));
		Assert.Contains("Screen resolution 1920 * 1080", Host.Log);
	}

	[Fact]
	public void HiddenTrigger_TwentyThreeSettingsClicksOpenTheMediationTestOnce()
	{
		Launch();
		// The hidden trigger ignores clicks on a first run, so FirstRun is cleared.
		SavingData.SetData("FirstRun", 0);
		var shown = HeyzapAds.MediationTestShown;
		// Thirty clicks one second apart reach the 23rd click once. The counter must not open the
		// test a second time.
		for (int i = 0; i < 30; i++) Do("click Settings", "wait 1");
		Assert.Equal(shown + 1, HeyzapAds.MediationTestShown);
		// Opening it also stores the release build flag as 1.
		Assert.Equal(1, SavingData.GetData(DebugSettings.RELEASE_BUILD));
	}

	[Fact]
	public void ThirdShot_ReloadsTheBanner()
	{
		Launch();
		Do("click Play", "wait 3");
		var calls = HZBannerAd.Calls.Count;
		// Every third shot destroys the banner and shows it again at the bottom.
		for (int i = 0; i < 3; i++) Do("drag 0 -400", "wait 1");
		Assert.Equal(new[] { "Destroy", "Show bottom" }, HZBannerAd.Calls.Skip(calls));
	}

	[Fact]
	public void Ads_MuteTheSoundWhileShowingAndRestoreTheSavedSetting()
	{
		Launch();
		// The video starts half a second after Continue. While it plays the state is Ads and sound
		// is off, and a second later the saved setting is back.
		Do("click Play", "wait 16", "click Continue", "wait 0.5");
		Assert.Equal(EGameState.Ads, GameController.Instance.GameState);
		Assert.False(SoundController.Instance.SoundEnabled);
		Do("wait 1");
		Assert.True(SoundController.Instance.SoundEnabled);
	}

	[Fact]
	public void SignOut_IsSavedAndLaterLaunchesSkipSignIn()
	{
		Launch();
		GooglePlayConnection.SignOut();
		Assert.Equal(1, SavingData.GetData("DisableGooglePlay"));
		var connects = GooglePlayConnection.ConnectCalls;
		Host.LoadScene("Game");
		Host.Run(1);
		// No new connect calls after the reload show that the saved sign-out skips sign-in.
		Assert.Equal(connects, GooglePlayConnection.ConnectCalls);
	}
}
