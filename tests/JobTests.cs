/*
 * Plays the game end to end, each test opening a fresh run with Start or StartRound from Play and
 * then driving it with text commands such as click, wait, swipe, key, touch, send and type. The
 * screen text that each command returns is checked by substring or regex on its gui, ui, stage,
 * sound and log lines. Where the screen prints nothing useful, tests read the scene, the save data
 * or the sound manager directly. The waits add up to carry the game through its timed phases, so
 * changing a fade or countdown length means changing them.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, played through the example's scene and commands.
/// </summary>
public class JobTests : Play
{
	private const string Title = "gui: Spin the Nut | [Game Start] | [Ranking] | [Twitter] | [LINE] | [Facebook] | [Google+]";
	/// <summary>
	/// Moves 300 left with no vertical drift, so it fails the direction rule that GoodSwipe passes
	/// and counts as a bad swipe.
	/// </summary>
	private const string LeftSwipe = "swipe 400 400 -300 0 10";
	private const string PauseMenu = "gui: Menu | [Back] | [Retry] | [To Title]";

	[Fact]
	public void LaunchShowsTheTitleWithThePlayObjectsHidden()
	{
		string screen = Start();
		Assert.Contains(Title, screen);
		Assert.Contains("stage: hidden", screen);
		Assert.False(GameObject.Find("Game/GameUIRoot").activeSelf);
	}

	[Fact]
	public void GameStartFadesToTheGuideThenReadyGoThenUnlocksInput()
	{
		Start();
		// At 0.4 s after Game Start the stage is still hidden, and by 1.0 s the guide shows with
		// the timer at zero and GAME_00 at full volume.
		Assert.Contains("stage: hidden", Run("click Game Start", "wait 0.4"));
		string screen = Run("wait 0.6");
		Assert.Contains("ui: Timer=\"0.000\" NutMessage/StartGUide=start_guide", screen);
		Assert.Contains("face=face01", screen);
		Assert.Contains("sound: GAME_00 1.00", screen);
		screen = Run("wait 2.6");
		Assert.Contains("ReadyGo=ready_go", screen);
		Assert.DoesNotContain("StartGUide", screen);
		// At 3.6 s a good swipe still leaves the height at its starting 0.200, and 3 s later the
		// same swipe moves it, so input unlocks between those two points.
		Assert.Contains("height=0.200", Run(GoodSwipe));
		Assert.DoesNotContain("height=0.200", Run("wait 3", GoodSwipe));
	}

	[Fact]
	public void SwipesSpinTheNutUpTheBolt()
	{
		string before = StartRound();
		string screen = Run(GoodSwipe, GoodSwipe);
		Assert.True(Read(screen, "height=") > 0.5f);
		// A later Timer reading than the one StartRound returned shows that the clock runs once
		// the nut takes input.
		Assert.True(Read(screen, "Timer=") > Read(before, "Timer="));
		Assert.True(Read(screen, "fac_01=") < 0);
		Assert.DoesNotContain("bolt=(0.00,0.45,1.00)", screen);
		Assert.Matches("face=face0[23]", screen);
		Assert.Matches("ROTATE 0.[0-9][1-9]", screen);
		Assert.Contains("Wave(Clone)", screen);
		// After 4 s without swipes the face goes back to face01 and the rotation sound is gone.
		screen = Run("wait 4");
		Assert.Contains("face=face01", screen);
		Assert.DoesNotContain("ROTATE", screen);
	}

	[Fact]
	public void GoodSwipesComboAndBadSwipesBreakIt()
	{
		StartRound();
		Assert.Contains("NiceSwipe=nice_swipe", Run(GoodSwipe));
		// The second good swipe in a row shows the count 2 through the blue_2 sprite.
		Assert.Contains("Combo/ComboCount1=blue_2 Combo/ComboText=combo_01", Run(GoodSwipe));
		string screen = Run(LeftSwipe);
		Assert.DoesNotContain("Combo/", screen);
		Assert.Contains("face=faceBad", screen);
		Assert.Contains("nut=(0.50,0.50,1.00)", screen);
		// Plain leftward swipes break the combo without an advice message, while the next two
		// shapes each bring their own advice: 40 of drift for advice_01 and a 100-pixel reach for
		// advice_02.
		Assert.DoesNotContain("BadSwipe", Run(LeftSwipe, LeftSwipe));
		Assert.Contains("NutMessage/BadSwipe1/Message=advice_01", Run("swipe 100 400 300 40 10"));
		Assert.Contains("NutMessage/BadSwipe2/Message=advice_02", Run("swipe 100 400 100 0 10"));
		screen = Run(GoodSwipe, GoodSwipe, GoodSwipe, "wait 0.1");
		Assert.Contains("Combo/ComboCount1=blue_3", screen);
		Assert.Contains("Good=good", screen);
		Assert.Contains("nut=(1.00,0.76,0.76)", screen);
		// Find takes the first playing COMBO entry; if none is playing, the lookup gives null and
		// the test fails on the pitch read.
		Assert.Equal(2.0f, App.Sound.Playing().Find(sound => sound.name == "COMBO").source.pitch);
		Assert.DoesNotContain("Combo/", Run("wait 1.3"));
	}

	[Fact]
	public void ReachingTheTopShowsTheTimeAndClassAndSavesTheBest()
	{
		StartRound();
		string screen = Clear();
		Assert.Contains("gui: " + BestTime() + " sec | Bolt Legend | NEW RECORD | [Retry]", screen);
		// The save holds milliseconds, so a value under 10000 is under 10 s, which RuleTests
		// places in Bolt Legend.
		Assert.True(GameObject.Find("Stage/NutSet").transform.position.y > 200);
		Assert.True(CustomSaveData.save_field.highScoreClearTime < 10000);
	}

	[Fact]
	public void TimeUpEndsTheRoundAtOneHundredSeconds()
	{
		StartRound();
		string screen = Run("wait 100");
		Assert.Contains("TimeUp=time_up", screen);
		Assert.Contains("face=faceBad", screen);
		// The save is fresh, so even the full 100 s counts as a new record.
		Assert.Contains("gui: 100.000 sec | Stone | NEW RECORD", Run("wait 2.5"));
	}

	[Fact]
	public void MenuButtonEscapeAndNativePauseAndBackResumes()
	{
		Start();
		// Escape at 2 s, before the countdown ends, opens no menu.
		Assert.DoesNotContain(PauseMenu, Run("click Game Start", "wait 2", "key Escape"));
		Run("wait 5");
		// Each of the three ways to pause is checked the same way: a swipe starts the rotation
		// sound, then the pause must freeze sounds and timer until Back.
		foreach (string pause in new string[] { "touch Game/GameUIRoot/Panel Game/MenuButton", "key Escape", "send Stage/NutSet/Nut PauseButtonFromNative" }) {
			string screen = Run(GoodSwipe, pause);
			Assert.Contains(PauseMenu, screen);
			Assert.Matches("ROTATE [0-9.]+ paused .*GAME_00 1.00 paused", screen);
			exSpriteFont timer = GameObject.Find("Game/GameUIRoot/Panel Game/Timer").GetComponent<exSpriteFont>();
			string time = timer.text;
			// One second of pause adds no Timer value to the screen and leaves the font text
			// unchanged.
			Assert.DoesNotContain("Timer=", Run("wait 1"));
			Assert.Equal(time, timer.text);
			screen = Run("click Back");
			Assert.DoesNotContain("paused", screen);
			Assert.Contains("gui: \n", screen);
			Assert.NotEqual(time, timer.text);
		}
	}

	[Fact]
	public void RetryFromTheResultAndThePauseMenuStartsANewRound()
	{
		StartRound();
		Clear();
		// After Retry the RESULT music is still fading, below full volume, and by 0.4 s it has
		// stopped.
		Assert.Contains("sound: RESULT 0.", Run("wait 0.5", "click Retry"));
		Assert.DoesNotContain("RESULT", Run("wait 0.4"));
		string screen = Run("wait 0.7");
		// A retry goes straight to the countdown with the timer reset, without the start guide
		// that the first Game Start showed.
		Assert.Contains("ui: Timer=\"0.000\" ReadyGo=ready_go", screen);
		Assert.Contains("height=0.200", screen);
		Run("wait 3", GoodSwipe, "key Escape", "click Retry", "wait 1.1");
		Assert.Contains("ui: Timer=\"0.000\" ReadyGo=ready_go", Run("wait 0.1"));
	}

	[Fact]
	public void ToTitleFromTheResultAndThePauseMenuAndStartAgain()
	{
		StartRound();
		Clear();
		Assert.Contains(Title, Run("click To Title", "wait 1.1"));
		// ReadyGo already shows 1.1 s after Game Start, where the first start of a launch showed
		// the guide at that point.
		Assert.Contains("ReadyGo=ready_go", Run("click Game Start", "wait 1.1"));
		Assert.Contains(Title, Run("wait 3", "key Escape", "click To Title", "wait 1.1"));
		Assert.Contains("ReadyGo=ready_go", Run("click Game Start", "wait 1.1"));
	}

	[Fact]
	public void SharingPostsTheTitleTextsAndTheResultTexts()
	{
		string common = "Swipe the nut up the bolt against the clock! ";
		string url = "http://example.com/spin-the-nut/android";
		Start();
		// The same text is posted to each service in its own format: a hashtag appended, the link
		// on its own line, or name, text and link joined by " | ".
		Assert.Contains("log: Native.postTwitter: " + common + url + " #SpinTheNut\n", Run("click Twitter"));
		Assert.Contains("log: Native.postLine: " + common + "\n" + url + "\n", Run("click LINE"));
		Assert.Contains("log: Native.postFacebook: Spin the Nut | " + common + " | " + url + "\n", Run("click Facebook"));
		Assert.Contains("log: Native.postGooglePlus: " + common + "\n" + url + "\n", Run("click Google+"));
		Run("click Game Start", "wait 7");
		Clear();
		// After a clear, the title text is replaced by a sentence with the saved best time and its
		// class.
		string result = "My best time up the bolt: " + BestTime() + " sec, class Bolt Legend! ";
		Assert.Contains("log: Native.postTwitter: " + result + url + " #SpinTheNut\n", Run("click Twitter"));
		Assert.Contains("log: Native.postLine: " + result + "\n" + url + "\n", Run("click LINE"));
		Assert.Contains("log: Native.postFacebook: Spin the Nut | " + result + " | " + url + "\n", Run("click Facebook"));
		Assert.Contains("log: Native.postGooglePlus: " + result + "\n" + url + "\n", Run("click Google+"));
	}

	[Fact]
	public void RankingAsksForANameThenListsTheBestTimes()
	{
		// A rival time of 99000 ms, shown as 99.000, is sent first so the list has a second row to
		// rank below the player.
		RankingServer.Send("Other", 99000);
		StartRound();
		Clear();
		Assert.Contains("gui: Enter the name for the ranking | <> | [OK] | [Cancel]", Run("click Ranking"));
		// OK with an empty name keeps the prompt open, adds a warning and drops Cancel.
		Assert.Contains("gui: Enter the name for the ranking | Please enter your name. | <> | [OK]", Run("click OK"));
		Run("type Sam");
		string best = BestTime();
		Assert.Contains("gui: Ranking | Best Score " + best + " | 1 Sam " + best + " | 2 Other 99.000 | [Back]", Run("click OK"));
		Assert.Contains(" sec | Bolt Legend | NEW RECORD", Run("click Back"));
		// Once a name is given, Ranking opens the list directly.
		Assert.Contains("gui: Ranking | Best Score", Run("click Ranking"));
	}

	[Fact]
	public void TheFifthResultAsksForAReviewOnce()
	{
		StartRound();
		// Each result adds one to the count, so starting from 3 these three clears are results 4,
		// 5 and 6, and only the fifth logs goReview.
		CustomSaveData.save_field.resultCount = 3;
		Assert.DoesNotContain("goReview", Clear());
		Run("click Retry", "wait 5");
		Assert.Contains("log: Native.goReview", Clear());
		Run("click Retry", "wait 5");
		Assert.DoesNotContain("goReview", Clear());
	}

	[Fact]
	public void TheBestTimeAndCountsSurviveARestart()
	{
		StartRound();
		Clear();
		string best = BestTime();
		// Start clears the in-memory save but keeps this instance's prefs path, so an unchanged
		// best time and a count of 1 must come from the saved file.
		Start();
		Assert.Equal(best, BestTime());
		Assert.Equal(1, CustomSaveData.save_field.resultCount);
		Assert.Contains("BestScore/Score=\"" + best + " sec\"", Run("click Game Start", "wait 3.6"));
	}

	[Fact]
	public void DebugBuildSwitchesTheNutToMouseInput()
	{
		Assert.DoesNotContain("[Normal]", Start());
		StartRound(true);
		Assert.Contains("[Debug]", Run("click Normal"));
		// In debug input a swipe with no movement at all still counts as nice and raises the nut.
		string screen = Run("swipe 400 400 0 0 5");
		Assert.Contains("NiceSwipe=nice_swipe", screen);
		Assert.True(Read(screen, "height=") > 0.2f);
	}
}
