/*
 * Each test saves an account with a chosen last attendance date and counters, starts again on that
 * save folder, and reaches the attendance scene from the title. Rewards are checked in memory and
 * again after another restart, which shows what the scene itself saved. The last test opens the
 * cumulative viewer from the support menu and only lists a box.
 */
using System;
using AccountData;
using UnityEngine;
using Xunit;

// The daily attendance scene and the cumulative-attendance viewer.
public class AttendanceTests
{
	// A saved account whose last attendance was daysAgo days ago, with claimed streak days and cumulative days.
	static void SaveAttendance(int daysAgo, uint streakDays, uint everyDays)
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		AccountDataInfo account = dataManager.GetAccountData;
		account.finishTutorialGame = true;
		// A date one day back continues the streak; three days back breaks it (see the missed-day
		// test).
		account.dateData.dateTime = DateTime.Today.AddDays(-daysAgo);
		account.dateData.giftPresentIndex.Value = streakDays;
		account.dateData.everydayIndex.Value = everyDays;
		dataManager.SaveToPlayerPrefabs();
	}

	// The next start: the title's Stage button reaches the attendance scene on the first run of the day.
	static AccountDataInfo Attend()
	{
		Game.Restart();
		Game.StartBehindTitle();
		EngineHost.Find<TitleScene>().OnStageBtn();
		// One step lets the scene load issued by the button take effect before the attendance
		// scene is looked for.
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<Attendance>());
		return DataManager.Instance.GetAccountData;
	}

	static AccountDataInfo Saved()
	{
		Game.Restart();
		return Game.StartBehindTitle().GetAccountData;
	}

	[Fact]
	public void TheThirdDayInARowGrantsItsRewardAndTheThreeDayBoxThenGoesToTheLobby()
	{
		// Last attendance was yesterday with two days claimed, so today is the third day of both
		// counts. Day 3 is also a cumulative box day, so the receive button is shown.
		SaveAttendance(1, 2, 2);
		AccountDataInfo account = Attend();
		Assert.Equal(3u, account.dateData.giftPresentIndex.Value);
		Assert.Equal(3u, account.dateData.everydayIndex.Value);
		Assert.Equal(2u, account.itemData.shopItem[0].Value);
		Assert.True(PopupManager.Instance.IsOpenPopup("RewardConfirm"));
		Attendance attendance = EngineHost.Find<Attendance>();
		Assert.True(attendance.OnReceive_Button.activeSelf);

		EngineHost.SendMessage("Attendance", "OnReceive", null);
		Assert.False(attendance.OnReceive_Button.activeSelf);
		// 50000 + the box's 5000 jewels. Skill charges go from 3 to 4, and Ray and revive coupons
		// go to 1: the day-3 contents the viewer test lists.
		Assert.Equal(55000u, account.jewel.Value);
		Assert.Equal(1u, account.RatText.Value);
		Assert.Equal(4u, account.itemData.skillChargeCount.Value);
		Assert.Equal(1u, account.itemData.respawnCount.Value);

		EngineHost.SendMessage("Attendance", "OnNextLevel", null);
		EngineHost.Step();
		Assert.NotNull(EngineHost.Find<MainMenuScene>());
		// Reloading shows that the scene saved the rewards and today's date before leaving for the
		// lobby.
		account = Saved();
		Assert.Equal(55000u, account.jewel.Value);
		Assert.Equal(2u, account.itemData.shopItem[0].Value);
		Assert.Equal(DateTime.Today, account.dateData.dateTime);
		Assert.DoesNotContain(EngineHost.LogLines, line => line.Contains("Exception"));
	}

	// The sixth day in a row adds two score-up items (the third shop item) to the one held; the three skill charges stay.
	[Fact]
	public void TheSixthDayInARowGrantsTwoScoreUpItems()
	{
		SaveAttendance(1, 5, 5);
		AccountDataInfo account = Attend();
		Assert.Equal(3u, account.itemData.shopItem[2].Value);
		Assert.Equal(3u, account.itemData.skillChargeCount.Value);
	}

	[Fact]
	public void AMissedDayRestartsTheStreakButNotTheCumulativeCount()
	{
		// Last attendance was three days ago, so the streak restarts at 1 and its 1000 jewels are
		// granted and saved on arrival. Day 11 is not a box day, so nothing is left to receive.
		SaveAttendance(3, 4, 10);
		AccountDataInfo account = Attend();
		Assert.Equal(1u, account.dateData.giftPresentIndex.Value);
		Assert.Equal(11u, account.dateData.everydayIndex.Value);
		Assert.Equal(51000u, account.jewel.Value);
		Assert.False(EngineHost.Find<Attendance>().OnReceive_Button.activeSelf);
		Assert.Equal(51000u, Saved().jewel.Value);
	}

	[Theory]
	[InlineData(8, 61000u, 2u, 14, 0u)]
	[InlineData(12, 66000u, 3u, 4, 2u)]
	[InlineData(20, 71000u, 4u, 24, 0u)]
	[InlineData(30, 76000u, 5u, 4, 2u)]
	public void EachCumulativeBoxGrantsItsFixedContents(int day, uint jewel, uint ray, int material1, uint respawn)
	{
		// A streak of 0 and day - 1 cumulative days make today the first streak day and exactly
		// the box's day. For day 20: 50000 + 1000 for the first streak day + 20000 from the box =
		// 71000 jewels, Ray 4, and material 1 from 4 to 24.
		SaveAttendance(1, 0, (uint)day - 1);
		Attend();
		EngineHost.SendMessage("Attendance", "OnReceive", null);
		AccountDataInfo account = Saved();
		Assert.Equal(jewel, account.jewel.Value);
		Assert.Equal(ray, account.RatText.Value);
		Assert.Equal(material1, account.GetMaterial(1));
		Assert.Equal(respawn, account.itemData.respawnCount.Value);
	}

	// The box lists what receiving it grants: day 3 jewels, Ray, a skill and a revive coupon; day 20 jewels, Ray and
	// materials 1 and 3.
	[Theory]
	[InlineData("Button3", "ko ST_28DAILYEVENT_0000018 x 5000|ko ST_28DAILYEVENT_0000023 x 1|ko ST_28DAILYEVENT_0000022 x 1|ko ST_REVIVE_POPUP_000001 x 1")]
	[InlineData("Button20", "ko ST_28DAILYEVENT_0000018 x 20000|ko ST_28DAILYEVENT_0000023 x 4|ko ST_28DAILYEVENT_0000019 x 20|ko ST_28DAILYEVENT_0000019 x 20")]
	public void TheViewerListsABoxsContentsWithoutGrantingThem(string button, string listed)
	{
		Game.Install();
		DataManager dataManager = Game.StartBehindTitle();
		EngineHost.Find<SupportMenu>().OnEveryDayAttendPopup();
		myEveryDayAttend viewer = PopupManager.Instance.FindSavePrefab("EveryDayAttend").GetComponent<myEveryDayAttend>();
		EngineHost.SendMessage(viewer.name, button, null);
		Assert.True(viewer.subPopup.gameObject.activeSelf);
		Assert.Equal("ko ST_28DAILYEVENT_0000015", viewer.subPopup.title.text);
		Assert.Equal(listed, string.Join("|", Array.ConvertAll(viewer.subPopup.itemType.itemName, name => name.text)));
		// The jewels are still the starting 50000, because listing a box's contents grants
		// nothing.
		Assert.Equal(50000u, dataManager.GetAccountData.jewel.Value);
	}
}
