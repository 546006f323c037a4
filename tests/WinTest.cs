/*
 * Checks what the end of a battle does: rewards and level ups, the chapter rising only for the
 * newest area's boss, the final boss leading into one more fight and then the Ending, and a loss
 * returning the player to town healed.
 */
using UnityEngine;
using Xunit;

public class WinTest {

	[Fact]
	public void WinBringsExpMoneyAndLevels () {
		Play.NewGame();
		Save.sa.exp = 1;
		// ミイラ: 35 EXP and 40G. 1 − 35 = −34, +10 for level 2, +15 for 3, +10 + 5 × 4 for 4.
		Play.Fight(1, 9);
		Play.Win();
		// −34 + 10 + 15 + 30 leaves 21 EXP to go. Max HP gains 5 a level, from 20 to 35, and HP is
		// filled.
		Assert.Equal(new[] { 4, 21, 40, 35, 35 }, new[] { Save.sa.Level, Save.sa.exp, Save.sa.money, Save.sa.status[0], Save.sa.status[1] });
		Assert.Null(GameObject.Find("Battle"));
		Assert.Equal("Dungeon", Engine.scene);
	}

	[Fact]
	public void OnlyTheNewestAreasBossRaisesTheChapter () {
		Play.NewGame();
		Save.sa.chapter = 2;
		Play.Fight(1, 4);
		Play.Win();
		Assert.Equal("City", Engine.scene);
		Assert.Equal(2, Save.sa.chapter);
		Play.Fight(2, 8);
		Play.Win();
		Assert.Equal("City", Engine.scene);
		Assert.Equal(3, Save.sa.chapter);
	}

	[Fact]
	public void TheFinalBossFollowsAndEndsTheGame () {
		Play.NewGame();
		Save.sa.chapter = 6;
		Play.Fight(6, 24);
		Play.Win();
		Assert.Equal(25, Dungeon.EnemyNo);
		Assert.Equal(int.Parse(Database.EDatas[25][1]), Battle.HP);
		Play.Win();
		Assert.Equal("Ending", Engine.scene);
	}

	[Fact]
	public void LosingReturnsToTownWithFullHp () {
		Play.NewGame();
		Save.sa.status[0] = 1;
		Play.Fight(1, 21);
		Play.Click("OnDefense");
		Assert.Equal("City", Engine.scene);
		Assert.Equal(20, Save.sa.status[0]);
	}
}
