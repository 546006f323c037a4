/*
 * Fights single battles through the host. Each test starts a new game, adjusts Save.sa or
 * Status.skill, and enters a battle with Play.Fight. It then checks HP, skill uses and screen
 * objects after each click.
 */
using UnityEngine;
using Xunit;

public class BattleTest {

	[Fact]
	public void SkillButtonsFollowTheirOwnUses () {
		Play.NewGame();
		Play.Fight(1, 1);
		Play.Click("OnSkill");
		// Only skill buttons with uses left are shown, labelled with their count.
		Assert.True(GameObject.Find("2") != null);
		Assert.Equal("2回", Play.Text("2"));
		Assert.Null(GameObject.Find("1"));
	}

	[Fact]
	public void AttackHitsAndTheEnemyAnswersWithItsActionsInTurn () {
		Play.NewGame();
		Save.sa.status = new[] { 100, 100 };
		// コウモリ: attack 2, defence 0, then Atack, Charge, and round again.
		Play.Fight(1, 2);
		Battle.HP = 100;
		Play.Click("OnAtack");
		// (1 × 4 − 0) × 0.9 to 1.1 from the enemy, (2 × 4 − 1 × 2) × 0.9 to 1.1 back.
		Assert.InRange(100 - Battle.HP, 3, 4);
		Assert.InRange(100 - Save.sa.status[0], 5, 6);
		Play.Click("OnAtack");
		Assert.InRange(100 - Save.sa.status[0], 5, 6);
		// Charge costs the player no HP but shows the enemy's state panel; the next hit then lands
		// at 10 to 12, about double.
		Assert.True(GameObject.Find("敵ステート") != null);
		int hp = Save.sa.status[0];
		Play.Click("OnAtack");
		Assert.InRange(hp - Save.sa.status[0], 10, 12);
	}

	[Fact]
	public void DefenseQuartersTheNextHit () {
		Play.NewGame();
		Save.sa.status = new[] { 200, 200 };
		// 闇の騎士: (19 × 4 − 1 × 2) × 0.9 to 1.1 is 66 to 81, a quarter 16 to 20.
		Play.Fight(1, 21);
		Play.Click("OnDefense");
		Assert.InRange(200 - Save.sa.status[0], 16, 20);
	}

	[Fact]
	public void SkillWithoutUsesSpendsNoTurn () {
		Play.NewGame();
		Save.sa.Level = 2;
		Play.Fight(1, 1);
		Play.Click("OnSkill", "OnSkill1", "OnDo");
		Assert.Equal("回数が残っていない！", Play.Text("戦闘"));
		Assert.Equal(20, Save.sa.status[0]);
		// OnDo is still clickable, so the skill panel stayed open and no turn passed.
		Assert.True(Host.Click("OnDo"));
	}

	[Fact]
	public void BarrierBlocksFire () {
		Play.NewGame();
		Save.sa.Level = 2;
		Save.sa.status = new[] { 200, 200 };
		Status.skill[0] = 2;
		// 大魔法使い puts up its barrier first.
		Play.Fight(1, 8);
		Play.Click("OnDefense", "OnSkill", "OnSkill1", "OnDo");
		// Fire spends a use but leaves the enemy's HP at 100.
		Assert.Equal(100, Battle.HP);
		Assert.Equal(1, Status.skill[0]);
	}

	[Fact]
	public void DeathFailsOnImmuneEnemiesAndWinsOtherwise () {
		Play.NewGame();
		Save.sa.Level = 9;
		Status.skill[4] = 2;
		Play.Fight(1, 4);
		Play.Click("OnSkill", "OnSkill5", "OnDo");
		// Enemy 4 resists Death and keeps its 30 HP; enemy 1 falls to it at once.
		Assert.Equal(30, Battle.HP);
		Play.Meet(1);
		Play.Click("OnSkill", "OnSkill5", "OnDo");
		Assert.StartsWith("モンスターを倒した！", Play.Text("メッセージ"));
		Assert.Null(GameObject.Find("Battle"));
	}
}
