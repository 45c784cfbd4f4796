/*
 * Checks the rules beneath the jobs: colour choice and bonus spacing in the factory, insertion and
 * matching in the chain, gap closing, dropped shots, saved data that fails its check, pool reuse,
 * level order, ad frequency, the continue offer and the hidden trigger. Where a rule depends on
 * private members, it is driven through reflection helpers. Runs begun through StandingFactory
 * have no factory output, so every ball comes from the test.
 */
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using QuadaNex;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RulesTests
{
	/// <summary>
	/// Returns the length of the longest stretch of equal neighbours. For example, 1,1,2,2,2 gives
	/// 3, and an empty list gives 0.
	/// </summary>
	private static int LongestRun(IList<int> ids)
	{
		int longest = 0, run = 0;
		for (int i = 0; i < ids.Count; i++)
		{
			run = i > 0 && ids[i] == ids[i - 1] ? run + 1 : 1;
			longest = Mathf.Max(longest, run);
		}
		return longest;
	}

	/// <summary>A run begun with the factory standing, so only the test makes balls.</summary>
	private static BallsFactory StandingFactory()
	{
		// Chain with no colours empties the chain. The factory is started for its palette and then
		// stopped.
		Chain();
		var factory = BallsFactory.Instance;
		factory.StartGame();
		factory.StopFactory();
		return factory;
	}

	[Fact]
	public void Factory_ColoursComeFromADistinctPaletteInRunsNoLongerThanAllowed()
	{
		Launch();
		var factory = StandingFactory();
		var palette = Field<int[]>(factory, "_bubblesColors");
		Assert.Equal(3, palette.Distinct().Count());
		// Sets the generated count to 0 through 19 before each call, to sample the opening of a
		// run, where runs stay one or two long.
		var start = Enumerable.Range(0, 20).Select(i => { factory.GeneratedBalls = i; return factory.GetNextId(); }).ToList();
		Assert.InRange(LongestRun(start), 1, 2);
		// From ball 1000 on, runs of five to seven of one colour are expected.
		factory.GeneratedBalls = 1000;
		var later = Enumerable.Range(0, 400).Select(i => factory.GetNextId()).ToList();
		Assert.All(later, id => Assert.Contains(id, palette));
		Assert.InRange(LongestRun(later), 5, 7);
	}

	[Fact]
	public void Factory_TheFirstBonusIsABombNoThirdBombRunsAndOneColourBonusAtATime()
	{
		Launch();
		var factory = StandingFactory();
		// Bonus period bounds of 1 and 2 make bonuses come often enough that 60 balls show all the
		// rules.
		Path._PeriodCreateBonusMin = 1;
		Path._PeriodCreateBonusMax = 2;
		var bonuses = new List<EBonusType>();
		for (int i = 0; i < 60; i++)
		{
			// Each new ball goes in at index 0 and is removed again, so the next ball is generated
			// beside an empty chain.
			Call(factory, "GenerateNewBall");
			var ball = Path.BallSequence[0];
			if (ball.BonusType != EBonusType.None) bonuses.Add(ball.BonusType);
			Path.DestroyBall(ball, 0, 4);
		}
		Assert.Equal(EBonusType.Bomb, bonuses[0]);
		Assert.Contains(EBonusType.Color, bonuses);
		// No window of three bonuses in a row may all be bombs.
		Assert.DoesNotContain(Enumerable.Range(2, bonuses.Count - 2), i => bonuses.Skip(i - 2).Take(3).All(b => b == EBonusType.Bomb));

		// These balls are kept, so that more than one colour bonus could show up on the chain if
		// the factory allowed it.
		for (int i = 0; i < 60; i++)
		{
			Call(factory, "GenerateNewBall");
			Assert.True(Path.BallSequence.Count(b => b.BonusType == EBonusType.Color) <= 1);
		}
	}

	[Fact]
	public void Chain_AShotGoesInOnTheSideItCameFromAndARowNeedsTouchingBalls()
	{
		Launch();
		Chain(0, 1, 2);
		var middle = Path.BallSequence[1];
		// A shot at the far ball's position goes in after the middle ball. A shot at the near
		// ball's position goes in before it.
		Path.InsertBallInSequence(Shot(3, Path.BallSequence[2].transform.position), middle);
		Assert.Equal(new[] { 0, 1, 3, 2 }, Ids);
		Path.InsertBallInSequence(Shot(3, Path.BallSequence[0].transform.position), middle);
		Assert.Equal(new[] { 0, 3, 1, 3, 2 }, Ids);

		Chain(2, 0, 0, 1, 1, 0, 0, 2);
		// Removing index 3 twice takes out both colour-1 balls, leaving 2,0,0,0,0,2 with a gap in
		// the middle.
		Path.DestroyBall(Path.BallSequence[3], 0, 4);
		Path.DestroyBall(Path.BallSequence[3], 0, 4);
		// Only the two 0s on the shot's side burst with it. The 0s beyond the gap do not touch
		// them and stay.
		Path.InsertBallInSequence(Shot(0, Path.BallSequence[0].transform.position), Path.BallSequence[1]);
		Assert.Equal(new[] { 2, 0, 0, 2 }, Ids);
	}

	[Fact]
	public void Chain_AGapClosesAsTheBackPushesUpToTheFront()
	{
		Launch();
		Chain(1, 0, 0, 2, 3, 1);
		// The shot and the two colour-0 balls burst, which opens a gap.
		Path.InsertBallInSequence(Shot(0, Path.BallSequence[1].transform.position), Path.BallSequence[1]);
		var front = Path.BallSequence.Last().transform.position;
		Host.Run(0.5f);
		// The front half holds still while the back pushes up. Within 3.5 seconds the spacing is
		// back to one ball, and then the front moves again.
		Assert.Equal(front, Path.BallSequence.Last().transform.position);
		Host.Run(3);
		var balls = Path.BallSequence;
		Assert.All(Enumerable.Range(1, balls.Count - 1), i =>
			Assert.True(Vector3.Distance(balls[i].transform.position, balls[i - 1].transform.position) <= BallsFactory.Instance.DistanceBetweenBalls + 0.01f));
		Assert.NotEqual(front, balls.Last().transform.position);
	}

	[Fact]
	public void Chain_AShotAtABallOutsideIsDroppedABallLeavesOnceAndTheMenuComesAfterTheChainAndTheLevelAreGone()
	{
		Launch();
		Chain(0, 1, 2);
		var first = Path.BallSequence[0];
		Path.DestroyBall(first, 0.5f, 0);
		// Destroying the same ball twice scores it only once: 2 points.
		Path.DestroyBall(first, 0.5f, 0);
		Host.Run(1);
		Assert.Equal(2, Score);

		var shot = Shot(2, Vector3.zero);
		// The target ball is not in the chain, so the shot is dropped to 1000 and the chain stays
		// 1, 2.
		Path.InsertBallInSequence(shot, Shot(2, Vector3.zero));
		Assert.Equal(new[] { 1, 2 }, Ids);
		Assert.Equal(new Vector3(1000, 1000, 1000), shot.transform.position);

		BallsFactory.Instance.StopFactory();
		Path.MoveToDestroyAll();
		Host.Run(3);
		Assert.Empty(Path.BallSequence);
		// An empty chain alone leaves the run going. The menu only comes after the level has
		// changed too.
		Assert.Equal(EGameState.GameWait, GameController.Instance.GameState);
		LevelsManager.Instance.ChangeLevel();
		Host.Run(2);
		Assert.Equal(EGameState.Menu, GameController.Instance.GameState);
	}

	[Fact]
	public void Save_AValueChangedBehindItsBackReadsAsMissing()
	{
		Launch();
		SavingData.SetData("BestScore", 12);
		Assert.Equal(12, SavingData.GetData("BestScore"));
		// A raw write bypasses the check value, so the key reads as missing and the default of 5
		// is returned.
		PlayerPrefs.SetString("BestScore", "999");
		Assert.False(EncryptedPlayerPrefs.HasKey("BestScore"));
		Assert.Equal(5, SavingData.GetData("BestScore", 5));
		// Under a different key, existing entries also fail their check.
		EncryptedPlayerPrefs.SetPrivatKey = "another key";
		Assert.False(EncryptedPlayerPrefs.HasKey("GameVersion"));
	}

	[Fact]
	public void Pool_HandsOutFreeCopiesReusesFreedOnesAndGrowsWhenAllAreBusy()
	{
		Launch();
		var pool = PoolCollection.GetPool(3);
		var taken = Enumerable.Range(0, 5).Select(i => pool.GetElement()).ToList();
		Assert.Equal(5, taken.Select(e => e._transform).Distinct().Count());
		Assert.All(taken, e => Assert.True(e.IsBusy && e._transform.gameObject.activeSelf && e._script is BounceEffect));
		// With all five copies busy, the pool grows a new copy.
		var extra = pool.GetElement();
		Assert.DoesNotContain(extra, taken);
		pool.FreeElement(taken[2]._transform);
		Assert.False(taken[2]._transform.gameObject.activeSelf);
		// A freed copy is deactivated and handed out first on the next request.
		Assert.Same(taken[2], pool.GetElement());
	}

	[Fact]
	public void Levels_GoLevelMirrorNextAndWrapToTheFirstSavingEachStep()
	{
		Launch();
		var order = new List<string>();
		for (int i = 0; i < 4; i++)
		{
			LevelsManager.Instance.ChangeLevel();
			Host.Run(2);
			order.Add(Path.name + " " + SavingData.GetData("CurrentLevel") + SavingData.GetData("LevelIsFlip"));
		}
		// Starting at level 0 plain, the order runs level 0 mirrored, level 1, level 1 mirrored,
		// then back to level 0. The level and flip are saved at each step.
		Assert.Equal(new[] { "Path2 01", "Path1 10", "Path3 11", "Path0 00" }, order);
		Assert.Equal(Vector3.zero, Path.transform.position);
		// The current path sits at the origin while the others are parked at -100.
		Assert.Equal(new Vector3(-100, -100, -100), Host.Find("Path3").transform.position);
	}

	[Fact]
	public void Ads_AnInterstitialEveryThirdRunEndAPromoOnEveryThirdOtherOneAndNoneWithNoAds()
	{
		Launch();
		var interstitials = new List<int>();
		var promos = new List<int>();
		for (int i = 1; i <= 9; i++)
		{
			// An interstitial is fetched before each run end, so that only the counting rule
			// decides whether one shows.
			HZInterstitialAd.Fetch();
			Host.Run(HeyzapAds.FetchSeconds + 0.1f);
			int shown = HZInterstitialAd.Shown, squares = KetchappPromo.Calls.Count(c => c.StartsWith("ShowKetchappSquare"));
			Call(GUIController.Instance, "AdsManager");
			Host.Run(1);
			if (HZInterstitialAd.Shown > shown) interstitials.Add(i);
			if (KetchappPromo.Calls.Count(c => c.StartsWith("ShowKetchappSquare")) > squares) promos.Add(i);
		}
		// Interstitials come on run ends 1, 4 and 7. A promo comes only on 6, the third run end
		// that had no interstitial.
		Assert.Equal(new[] { 1, 4, 7 }, interstitials);
		Assert.Equal(new[] { 6 }, promos);

		// No Ads is reset in finally, so later tests see ads again even if an assertion fails.
		IAPController.NoAdsPurchased = true;
		try
		{
			var requests = KetchappPromo.Calls.Count;
			AdsController.Instance.KetchappInitialize();
			AdsController.Instance.ShowInterstitial();
			AdsController.Instance.ReloadBanners();
			Host.Run(1.5f);
			Assert.Equal(requests, KetchappPromo.Calls.Count);
			// The interstitial count stays at the 3 from above.
			Assert.Equal(3, HZInterstitialAd.Shown);
			Assert.False(HZBannerAd.Showing);
		}
		finally
		{
			IAPController.NoAdsPurchased = false;
		}
	}

	[Fact]
	public void ContinueOffer_ComesOnceARunNeedsAReadyVideoAndClosesByCountdownOrButton()
	{
		Launch();
		// Once the countdown runs out the offer closes on its own and play returns to the menu.
		Do("click Play", "wait 16", "wait 8");
		Assert.DoesNotContain("ContinuePanel", Session.Describe());
		Assert.Equal(EGameState.Menu, GameController.Instance.GameState);

		// After one continue the run ends again, and no second offer comes.
		Do("wait 2", "click Play", "wait 16", "click Continue", "wait 1.5", "wait 17");
		Assert.DoesNotContain("ContinuePanel", Session.Describe());

		Do("wait 3", "click Play");
		// No ready video means no offer.
		HZIncentivizedAd.Withdraw();
		Do("wait 16");
		Assert.DoesNotContain("ContinuePanel", Session.Describe());

		Do("wait 3", "click Play", "wait 16");
		Assert.Contains("ContinuePanel", Session.Describe());
		Do("click CloseContinue", "wait 0.5");
		Assert.DoesNotContain("ContinuePanel", Session.Describe());
	}

	[Fact]
	public void HiddenTrigger_NeedsEachClickWithinThreeSecondsAndNotTheFirstRun()
	{
		Launch();
		var shown = HeyzapAds.MediationTestShown;
		for (int i = 0; i < 23; i++) Do("click Settings");
		Assert.Equal(shown, HeyzapAds.MediationTestShown);
		SavingData.SetData("FirstRun", 0);
		// Gaps of 2.9 seconds keep the count going, but the 3.1 second gap before the 23rd click
		// starts it again. The 22 quick clicks below then bring it to 23.
		for (int i = 0; i < 22; i++) Do("click Settings", "wait 2.9");
		Do("wait 0.2", "click Settings");
		Assert.Equal(shown, HeyzapAds.MediationTestShown);
		for (int i = 0; i < 22; i++) Do("click Settings");
		Assert.Equal(shown + 1, HeyzapAds.MediationTestShown);
	}
}
