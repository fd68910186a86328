/*
 * Runs xUnit tests that play a simulated Unity game through text commands sent to Program.Command:
 * click, wait, touch, release, hit, gui, key, timer and speed. The tests then check the game's
 * static state in AchievementsManager, GameInfo, PlayerPrefs and the scene objects. Output
 * captures what the game writes to the console, such as sound names and scene loads, so tests can
 * assert on it. Parallel test runs are disabled because every test shares static game state and
 * Console.Out.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts a fresh game in the menu of the example's scenes and plays it by its commands.
public class GameTests
{
	/// <summary>
	/// xUnit creates a new instance for each test, so this reset runs before every test and each
	/// one starts from the menu.
	/// </summary>
	public GameTests()
	{
		// DebugButtonsAddProgressXPAndGold turns debug on and calls Program.Start again itself.
		Program.debug = false;
		GameInfo.shop = false;
		Program.Start();
		// Lets one game step pass after the restart, before the test sends its own commands.
		Run("wait 1");
	}

	static string Output(Action action)
	{
		// The previous writer is kept so the finally block can put it back even if the action
		// throws. Without that, later tests would write into an abandoned StringWriter.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		// Holds everything printed during the action, for example the "sound: catch" line checked
		// after a catch.
		return output.ToString();
	}

	/// <summary>
	/// Sends each line to Program.Command in the given order and returns only the output of this
	/// call.
	/// </summary>
	static string Run(params string[] lines) => Output(() => lines.ToList().ForEach(Program.Command));
	static GameObject Find(string name) => GameObject.Find(name);
	static Achievement Ach(string id) => AchievementsManager.GetAchievementByID(id);
	/// <summary>
	/// Goes from the menu into a level and waits one step so the level's objects exist before the
	/// test looks them up.
	/// </summary>
	static void Play() => Run("click LevelsButton", "click PlayButton", "wait 1");
	static AchievementPanel Notification => AchievementsUI.Instance.notification;

	static AchievementPanel Panel(string id)
	{
		Transform container = AchievementsUI.Instance.profileWindowHorizontal.achievementsContainer.transform;
		// Single throws when no panel, or more than one panel, carries the id, so a bad lookup
		// fails the test.
		return Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).GetComponent<AchievementPanel>()).Single(p => p.achievement.id == id);
	}

	[Fact]
	public void AchievementsAndLevelsLoadFromXmlAtStart()
	{
		// Empties the loaded data first, so the assertions below can only pass if Program.Start
		// loads it again.
		AchievementsManager.achs.Clear();
		Array.Clear(AchievementsManager.PlayerLevels);
		Program.Start();
		Run("wait 1");
		Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "7" }, AchievementsManager.achs.Select(a => a.id));
		Assert.Equal(900, AchievementsManager.PlayerLevels[3]);
	}

	[Fact]
	public void UnlockShowsANoticeForThreeRealSecondsAndGivesItsXP()
	{
		AchievementsManager.AddProgress("7", 1);
		Run("wait 1");
		Assert.True(Ach("7").Unlocked);
		Assert.Equal(50, AchievementsManager.CurrentXP);
		Assert.Equal("Cleaner", Notification.nameField.text);
		// With timeScale at 0, the notice is still shown after 140 steps and hidden by 160, so its
		// timing does not follow game time.
		Time.timeScale = 0;
		Run("wait 140");
		Assert.True(Notification.gameObject.activeSelf);
		Run("wait 20");
		Assert.False(Notification.gameObject.activeSelf);
		// An unknown id writes a message to the console instead of throwing.
		Assert.Contains("Achievement with given id not found.", Output(() => AchievementsManager.AddProgress("99", 1)));
	}

	[Fact]
	public void XPRaisesSeveralLevelsAtOnceUpToTheTopLevel()
	{
		AchievementsManager.AddXP(900);
		Run("wait 1");
		// 900 XP gives CurrentLvl 3, while the notice text shows level 4.
		Assert.Equal(3, AchievementsManager.CurrentLvl);
		Assert.Equal("Your level now is: 4", Notification.descriptionField.text);
		// A huge grant stops at level 98, and the XP is clamped to that level's threshold.
		AchievementsManager.AddXP(1000000000);
		Assert.Equal(98, AchievementsManager.CurrentLvl);
		Assert.Equal(AchievementsManager.PlayerLevels[98], AchievementsManager.CurrentXP);
	}

	[Fact]
	public void PurchaseAboveTheGoldBalanceIsIgnored()
	{
		AchievementsManager.AddGold(100);
		// Taking 150 from a balance of 100 changes nothing, while taking exactly 100 brings the
		// balance down to 0.
		AchievementsManager.RemoveGold(150);
		Assert.Equal(100, AchievementsManager.CurrentGold);
		AchievementsManager.RemoveGold(100);
		Assert.Equal(0, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void ProfileWindowShowsPanelsAndStatsAndPausesUntilClosed()
	{
		AchievementsManager.AddGold(70);
		Run("click ProfileButton");
		Assert.Equal(7, AchievementsUI.Instance.profileWindowHorizontal.achievementsContainer.transform.childCount);
		Assert.Equal(new[] { "1", "0 / 100", "70" }, new[] { "Level", "XP", "Gold" }.Select(n => Find(n).GetComponent<Text>().text));
		Assert.Equal("Catch 5 fish.", Panel("4").descriptionField.text);
		// The open profile window sets timeScale to 0; both the close button and the escape key
		// set it back to 1.
		Assert.Equal(0, Time.timeScale);
		Run("click CloseButton");
		Assert.Null(Find("ProfileWindowHorizontal"));
		Assert.Equal(1, Time.timeScale);
		Run("click ProfileButton", "key escape");
		Assert.Null(Find("ProfileWindowHorizontal"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void ClaimedRewardsGiveGoldAndRepeatedOnesGoOnToTheirNextLevel()
	{
		AchievementsManager.AddProgress("1", 1);
		AchievementsManager.AddProgress("2", 1);
		AchievementsManager.AddProgress("3", 1);
		Run("click ProfileButton");
		Assert.Equal("+20", Panel("3").rewardButton.GetComponentInChildren<Text>().text);
		// Calls Setup a second time on the same panel; the count check below shows the container
		// still holds seven panels.
		Panel("1").Setup(Ach("1"));
		foreach (string id in new[] { "1", "2", "3" })
		{
			Panel(id).rewardButton.onClick.Invoke();
			Run("wait 1");
		}
		// Gold from the three claimed rewards, written as its parts.
		Assert.Equal(50 + 10 + 20, AchievementsManager.CurrentGold);
		Assert.Equal(7, AchievementsUI.Instance.profileWindowHorizontal.achievementsContainer.transform.childCount);
		Assert.True(Ach("1").rewardReceived);
		// The repeated achievements 2 and 3 move on to their next target, and achievement 3's
		// reward flag is cleared for that target.
		Assert.Equal("Catch 2 fish.", Panel("2").descriptionField.text);
		Assert.Equal("Collect 3 DNA.", Panel("3").descriptionField.text);
		Assert.False(Ach("3").rewardReceived);
		Assert.All(new[] { "1", "2", "3" }, id => Assert.False(Panel(id).rewardButton.gameObject.activeSelf));
	}

	[Fact]
	public void RepeatedTargetsFollowTheFunctionOrTheManualLevels()
	{
		Achievement function = Ach("2"), manual = Ach("3");
		function.NextLevel();
		function.NextLevel();
		// Two NextLevel calls on the function-driven achievement give target 3, 30 gold and 60 XP.
		Assert.Equal((3, 30, 60), (function.MaxProgress, function.RewardedGold, function.RewardedXP));
		manual.NextLevel();
		Assert.Equal((3, 40, 30), (manual.MaxProgress, manual.RewardedGold, manual.RewardedXP));
		// A further NextLevel after the last manual level leaves the achievement unlocked with 0
		// gold.
		manual.NextLevel();
		Assert.True(manual.Unlocked);
		Assert.Equal(0, manual.RewardedGold);
		Assert.Equal(5, Ach("4").MaxProgress);
	}

	[Fact]
	public void DebugButtonsAddProgressXPAndGold()
	{
		Program.debug = true;
		Program.Start();
		// Each gui command clicks a debug button by its screen position. Together they add
		// progress to achievement 1, XP and 10000 gold.
		Assert.Contains("Added 10000 Gold", Run("wait 1", "gui 10 60", "gui 700 25", "gui 700 75"));
		Assert.Equal(1, Ach("1").CurrentProgress);
		Assert.Equal(100 + 10000, AchievementsManager.CurrentXP);
		Assert.Equal(10000, AchievementsManager.CurrentGold);
	}

	[Fact]
	public void TouchMovesTheBoatAndLowersTheHookWithinTheirBorders()
	{
		Play();
		Transform boat = Find("Boat").transform, rope = Find("Rope").transform;
		// After 10 steps of touching at 600, the boat is at x 1.1 and the rope has dropped 0.66
		// below y 2.
		Run("touch 600", "wait 10");
		Assert.Equal(1.1f, boat.position.x, 3);
		Assert.Equal(2 - 0.66f, rope.position.y, 3);
		Assert.Null(Find("RopeSegment1"));
		Run("wait 300");
		// After 300 more steps, the boat is stopped near x 7 and the rope at y -4. Rope segments
		// have been added as it lengthened.
		Assert.InRange(boat.position.x, 7, 7.1f);
		Assert.Equal(-4, rope.position.y);
		Assert.NotNull(Find("RopeSegment1"));
		Assert.NotNull(Find("RopeSegment2"));
		Run("touch 100", "wait 10");
		Assert.Equal(5.9f, boat.position.x, 3);
		// Releasing draws the rope back to y 2 or above and removes the extra segments.
		Run("release", "wait 300");
		Assert.True(rope.position.y >= 2);
		Assert.Null(Find("RopeSegment2"));
	}

	[Fact]
	public void CaughtFishGivesXPDNAAndProgressAndCostsEnergy()
	{
		Play();
		Assert.Contains("sound: catch", Run("hit Fish", "wait 2"));
		Assert.Null(Find("Fish"));
		Assert.Equal(1, GameInfo.DNAs[0]);
		Assert.Equal(4, PlayerPrefs.GetInt("Energy", 0));
		Assert.Equal(4, GameManager.Instance.currentEnergy);
		Assert.Equal(2, FishSpawner.Instance.currentFishes);
		// The XP from one catch, written as its parts.
		Assert.Equal(20 + 10 + 100 + 20 + 10, AchievementsManager.CurrentXP);
		Assert.False(Ach("6").Unlocked);
		Run("hit RareFish", "wait 2");
		// The rare fish stores its DNA under the key DNA3 and unlocks achievement 6.
		Assert.Equal(1, PlayerPrefs.GetInt("DNA3", 0));
		Assert.True(Ach("6").Unlocked);
	}

	[Fact]
	public void CaughtGarbageStunsTheControls()
	{
		Play();
		Assert.Contains("sound: electricity", Run("hit Garbage", "wait 2"));
		Assert.True(Ach("7").Unlocked);
		Assert.Equal(0, GameInfo.DNAs.Sum());
		// After 40 steps of touching, the stunned boat has not moved; by 60 steps it has.
		Run("touch 600", "wait 40");
		Assert.Equal(0, Find("Boat").transform.position.x);
		Run("wait 20");
		Assert.True(Find("Boat").transform.position.x > 0);
		Assert.True(Find("Lightning").GetComponent<Animator>().GetBool("Ready"));
	}

	[Fact]
	public void ObstacleFailsTheThrowUntilTheHookIsBack()
	{
		Play();
		Run("hit Obstacle");
		// Hitting an obstacle turns the hook red and leaves energy at 4.
		Assert.Equal(Color.red, Find("Hook").GetComponent<SpriteRenderer>().color);
		Assert.Equal(4, GameInfo.energy);
		Run("hit Fish", "wait 2");
		// A fish hit after the obstacle is not hooked, and the hook turns white again once it is
		// back.
		Assert.False(PlayerController.Instance.hooked);
		Assert.Equal(Color.white, Find("Hook").GetComponent<SpriteRenderer>().color);
	}

	[Fact]
	public void LevelEndsOnTheLevelsScreenWhenEnergyOrCatchRunsOut()
	{
		Play();
		GameManager.Instance.currentEnergy = 1;
		// Losing the last point of energy loads scene 0, which shows the levels panel rather than
		// the shop.
		Assert.Contains("scene loaded: 0", Run("hit Obstacle", "wait 1"));
		Assert.NotNull(Find("LevelsPanel"));
		Assert.False(GameInfo.shop);
		Play();
		// Catching the last remaining fish also ends the level.
		FishSpawner.Instance.currentFishes = 1;
		Run("hit Fish", "wait 3");
		Assert.NotNull(Find("LevelsPanel"));
	}

	[Fact]
	public void BackgroundScrollsWithThePlayerAndLoopsItsParts()
	{
		Play();
		Run("speed -10", "wait 100");
		// 100 steps at speed -10 leave the background at x -20.2. The parts have reordered, and
		// each part is 800/48 units wide.
		Assert.Equal(-20.2f, Find("Background").transform.position.x, 3);
		Assert.True(Find("BackgroundPart0").transform.position.x > Find("BackgroundPart2").transform.position.x);
		Assert.Equal(800 / 48f, Find("BackgroundPart1").GetComponent<MSprite>().width, 3);
	}

	[Fact]
	public void SellingDNATakesTheAmountForItsPrice()
	{
		GameInfo.DNAs[0] = 2;
		GameInfo.DNAs[3] = 1;
		// The asserts below expect 10 gold and one stored DNA0 left, with the DNA3 count still at
		// 1.
		Assert.Contains("sound: buy", Run("click ShopButton", "click SellDNA0", "click SellDNA3"));
		Assert.Equal(10, AchievementsManager.CurrentGold);
		Assert.Equal(1, PlayerPrefs.GetInt("DNA0", 0));
		Assert.Equal(1, GameInfo.DNAs[3]);
	}

	[Fact]
	public void ShopButtonSwapsTheLevelsForTheShopAndTheMonsterPanelStartsHidden()
	{
		Assert.Null(Find("MonsterCreationPanel"));
		Run("click LevelsButton", "click ShopButton");
		Assert.NotNull(Find("ShopPanel"));
		Assert.Null(Find("LevelsPanel"));
	}

	[Fact]
	public void LowEnergyOpensTheMiniShopOnceBeforeTheLevel()
	{
		// With energy at 2, the first press of Play opens the mini shop instead of the level; a
		// second press starts the level.
		GameInfo.energy = 2;
		Run("click LevelsButton", "click PlayButton");
		Assert.NotNull(Find("MiniShopPanel"));
		Assert.Null(Find("GameManager"));
		Run("click PlayButton");
		Assert.NotNull(Find("GameManager"));
	}

	[Fact]
	public void TimerTicksCountTimesAtItsInterval()
	{
		// Run returns only the output of its own call, so each EndsWith checks the latest tick: 1
		// after 4 steps and 3 after 40 more.
		Assert.EndsWith("timer tick 1\n", Run("timer 3 100", "wait 4"));
		Assert.EndsWith("timer tick 3\n", Run("wait 40"));
	}

	[Fact]
	public void AddedAchievementIsSavedAndLoadedUntilDeleted()
	{
		// AddAchievement adds an entry with the id "id". Saving and reloading keeps it, along with
		// the existing levels and player thresholds, and deleting it and saving again brings the
		// count back to 7.
		AchievementsManager.AddAchievement();
		AchievementsManager.Save();
		AchievementsManager.LoadAchievements();
		Assert.Equal(8, AchievementsManager.achs.Count);
		Assert.Equal(2, Ach("3").achLevels.Count);
		Assert.Equal(900, AchievementsManager.PlayerLevels[3]);
		AchievementsManager.DeleteAchievement(Ach("id"));
		AchievementsManager.Save();
		AchievementsManager.LoadAchievements();
		Assert.Equal(7, AchievementsManager.achs.Count);
	}
}
