/*
 * Checks the daily task panel: three distinct ids from 1 to 12 drawn per day, cards built from
 * them with progress and awards, a new day clearing progress and award flags, one payout per
 * finished task, and per-user clearing. Ids and progress are set through taskData or PrefsTool,
 * and the panel is closed and reopened to show them.
 */
using System;
using System.Linq;
using Xunit;

public class TaskTest : GameTest
{
	const string Cards = "TaskBack/View/Content";

	[Fact]
	public void TheTaskPanelShowsTheDaysTasksWithProgressAndAwards()
	{
		StartGame();
		Click("MainPanel(Clone)/taskBtn");
		int[] drawn = Game.dataMng.taskData.GetTaskIds();
		Assert.Equal(3, drawn.Distinct().Count(id => id >= 1 && id <= 12));
		Assert.Equal(drawn.Select(id => "Card" + id), Children(Cards));

		Game.dataMng.taskData.SetTaskIds("1|9|11");
		Game.dataMng.taskData.SetTaskMsg(1, false, 2);
		Game.dataMng.taskData.SetTaskMsg(9, true, 1);
		Click("TaskPanel(Clone)/Root/closeBtn");
		Click("MainPanel(Clone)/taskBtn");

		Assert.Equal(new[] { "Card1", "Card9", "Card11" }, Children(Cards));
		Assert.True(Shown("Card1/NameBack/NameTxt \"击杀番茄\""));
		Assert.True(Shown("Card1/DecTxt \"击杀5个番茄\""));
		// Progress 2 out of task 1's five kills fills 0.40 of the bar.
		Assert.True(Shown("Card1/Progress/Back/Fill fill=0.40"));
		Assert.True(Shown("Card1/Content/Gold/Count \"X100\""));
		Assert.True(Shown("Card1/Content/Exp/Count \"X50\""));
		Assert.True(Shown("Card9/IsPass"));
		Assert.False(Shown("Card11/IsPass"));
		NoExceptions();
	}

	[Fact]
	public void ANewDayClearsProgressAndAwardsWhileTheSameDayKeepsThem()
	{
		PrefsTool.SetTaskDate(Yesterday);
		PrefsTool.SetTaskMsg(1, true, 5);
		PrefsTool.SetTaskAwardId(1, true);
		StartGame();

		Click("MainPanel(Clone)/taskBtn");
		// Progress reads done|count, so a new day resets task 1 to 0|0 and its award flag to 0.
		Assert.Equal("0|0", PrefsTool.GetTaskMsg(1));
		Assert.Equal("0", PrefsTool.GetTaskAwardId(1));
		Assert.Equal(DateTime.Now.Date.ToString(), PrefsTool.GetTaskDate());

		int[] drawn = Game.dataMng.taskData.GetTaskIds();
		Game.dataMng.taskData.SetTaskMsg(drawn[0], false, 1);
		Click("TaskPanel(Clone)/Root/closeBtn");
		Click("MainPanel(Clone)/taskBtn");
		// On the same day, the drawn ids and the progress 0|1 survive a reopen.
		Assert.Equal(drawn, Game.dataMng.taskData.GetTaskIds());
		Assert.Equal("0|1", PrefsTool.GetTaskMsg(drawn[0]));
	}

	[Fact]
	public void EachDoneTaskPaysItsOwnAwardOnce()
	{
		StartGame();
		Click("MainPanel(Clone)/taskBtn");
		Game.dataMng.taskData.SetTaskIds("9|10|11");

		// what a battle's end runs; stage and endless tasks read no fighter
		Game.gameMng.taskSystem.TaskCast(null);
		Game.gameMng.taskSystem.TaskCast(null);

		// Two TaskCast calls still pay each task once, so gold ends at 300, diamonds at 5 and task
		// 11's flag at 1.
		Assert.Equal(300, Capital(CapitalType.Gold));
		Assert.Equal(5, Capital(CapitalType.Diamond));
		Assert.Equal("1", PrefsTool.GetTaskAwardId(11));
	}

	[Fact]
	public void ClearingAnotherUsersTasksClearsHisAwardFlags()
	{
		PrefsTool.SetTaskAwardId(1, true);
		PrefsTool.SetTaskAwardId(1, true, 1002);

		PrefsTool.TaskClear(1002);

		// Only user 1002's flag is cleared, and the default user's flag stays 1.
		Assert.Equal("0", PrefsTool.GetTaskAwardId(1, 1002));
		Assert.Equal("1", PrefsTool.GetTaskAwardId(1));
	}
}
