/*
 * Checks single game rules apart from full rounds by calling Nut and the sound manager directly.
 * The tests also move the bolt so the nut sits in a given band, and set the private timer by
 * reflection before sending CreateResult. Each test still begins with Start or StartRound, so it
 * gets a fresh scene and save.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the jobs rest on: class thresholds, swipe bounds, the bands, the result and the
/// sound fades.
/// </summary>
public class RuleTests : Play
{
	[Fact]
	public void ClassIsTheFirstWhoseClearTimeIsNotExceeded()
	{
		Start();
		Nut nut = GameObject.Find("Stage/NutSet/Nut").GetComponent<Nut>();
		Assert.Equal("Bolt Legend", nut.GetClassList(3.5f));
		// A clear time of exactly 10.0 keeps Bolt Legend and 10.001 drops to Spin Emperor, so each
		// threshold is inclusive, and times past the last threshold give Stone.
		Assert.Equal("Bolt Legend", nut.GetClassList(10.0f));
		Assert.Equal("Spin Emperor", nut.GetClassList(10.001f));
		Assert.Equal("Stone", nut.GetClassList(99.9f));
		Assert.Equal("Stone", nut.GetClassList(150.0f));
	}

	[Theory]
	[InlineData(281, 0, true)]
	[InlineData(280, 0, false)]
	[InlineData(300, 23, true)]
	[InlineData(300, -24, false)]
	[InlineData(-300, 0, false)]
	public void GoodSwipeGoesFarRightAndStaysLevel(int dx, int dy, bool good)
	{
		StartRound();
		Assert.Equal(good, Run("swipe 200 400 " + dx + " " + dy + " 10").Contains("NiceSwipe"));
	}

	[Fact]
	public void SpaceBandPushesBackUntilAFastFlickCrossesIt()
	{
		StartRound();
		Transform bolt = GameObject.Find("Stage/BoltSet").transform;
		// With the bolt at -3.8 the nut reads height 3.600 and stays there; a slow 50-pixel swipe
		// can't carry it across, but a 300-pixel flick in 2 steps passes 4.0.
		bolt.position = new Vector3(0, -3.8f, 0);
		Assert.Contains("height=3.600", Run("wait 0.5"));
		Assert.Contains("height=3.600", Run("swipe 100 400 50 0 10", "wait 1"));
		Assert.True(Read(Run("swipe 100 400 300 0 2", "wait 1"), "height=") > 4.0f);
	}

	[Fact]
	public void SlowBandClimbsSlowerWithSmoke()
	{
		StartRound();
		Transform bolt = GameObject.Find("Stage/BoltSet").transform;
		bolt.position = new Vector3(0, -6.0f, 0);
		// One good swipe from height 6 sets the normal two-second climb; the same swipe from 9.7
		// must gain less than half of it.
		float normal = Read(Run(GoodSwipe, "wait 2"), "height=") - 6.0f;
		bolt.position = new Vector3(0, -9.7f, 0);
		Assert.True(Read(Run(GoodSwipe, "wait 2"), "height=") - 9.7f < normal / 2);
		Assert.Contains("Smoke(Clone)", Run(GoodSwipe, GoodSwipe, GoodSwipe, GoodSwipe, GoodSwipe, GoodSwipe));
	}

	[Fact]
	public void ResultRoundsUpToTheMillisecondAndKeepsTheLowestTime()
	{
		StartRound();
		Nut nut = GameObject.Find("Stage/NutSet/Nut").GetComponent<Nut>();
		FieldInfo timer = typeof(Nut).GetField("m_Timer", BindingFlags.Instance | BindingFlags.NonPublic);
		// Rounding is upward: 12.3451 s is 12345.1 ms, which becomes 12346, where rounding to the
		// nearest value would give 12345.
		timer.SetValue(nut, 12.3451f);
		nut.SendMessage("CreateResult");
		Assert.Contains("gui: 12.346 sec | Spin Emperor | NEW RECORD | [Retry]", Run("wait 0.1"));
		Assert.Equal(12346, CustomSaveData.save_field.highScoreClearTime);
		timer.SetValue(nut, 13.0f);
		nut.SendMessage("CreateResult");
		// 13.0 s is slower than the saved 12346 ms, so the result shows no new record and the best
		// time stays as it was.
		Assert.Contains("gui: 13.000 sec | Spin King | [Retry]", Run("wait 0.1"));
		Assert.Equal(12346, CustomSaveData.save_field.highScoreClearTime);
	}

	[Fact]
	public void SoundsFadeInAndOutAndPauseHolds()
	{
		Start();
		App.Sound.PlayBGM("RESULT", 0.5f, SoundManager.SOUND_KIND.BGM_00);
		// A 0.5 s fade-in is at half volume after 0.25 s and at full volume after 0.75 s.
		Assert.Contains("sound: RESULT 0.50", Run("wait 0.25"));
		Assert.Contains("sound: RESULT 1.00", Run("wait 0.5"));
		App.Sound.StopBGM("GAME_00", 0.4f, SoundManager.SOUND_KIND.BGM_00);
		App.Sound.StopBGM("RESULT", 0.4f, SoundManager.SOUND_KIND.BGM_00);
		// Stopping GAME_00, which isn't playing, changes nothing; RESULT fades out over 0.4 s, at
		// half volume by 0.2 s and gone by 0.45 s.
		Assert.Contains("sound: RESULT 0.50", Run("wait 0.2"));
		Assert.Contains("sound: \n", Run("wait 0.25"));
		int rotate = App.Sound.PlaySE("ROTATE", 0.4f, 0.0f, true);
		App.Sound.PauseSE(rotate, true);
		Assert.Contains("sound: ROTATE 0.40 paused", Run("wait 2"));
		App.Sound.PauseSE(rotate, false);
		App.Sound.PlaySE("OK", -1.0f, 0.0f, false);
		// The OK sound was given a volume of -1 but shows 1.00, and being non-looping it ends
		// within 1.1 s while the looping ROTATE goes on.
		Assert.Contains("sound: ROTATE 0.40 | OK 1.00", Run("wait 0.5"));
		Assert.Contains("sound: ROTATE 0.40\n", Run("wait 0.6"));
		App.Sound.StopSE("ROTATE", 0.0f);
		Assert.Contains("sound: \n", Run("wait 0.1"));
	}
}
