/*
 * Plays the dungeon from the town's adventure menu. The chapter decides which areas can be picked.
 * Each area's row of Database.DDatas gives its step count and how many money finds, battles and
 * full heals it holds. Healing and going back ask for confirmation first.
 */
using UnityEngine;
using Xunit;

public class DungeonTest {

	[Fact]
	public void ChapterMenuFollowsTheChapterAndOpensTheArea () {
		Play.NewGame();
		Save.sa.chapter = 2;
		Play.Click("OnAdventure");
		// Chapter 2 lists just the first two area buttons.
		Assert.Contains("[OnMove1] [OnMove2]\n", Host.Screen());
		Play.Click("OnMove2");
		Assert.Equal(Database.TDatas[0][2], Play.Text("説明"));
		Play.Click("OnOK");
		Assert.Equal("Dungeon", Engine.scene);
		Assert.Equal(2, Adventure.DSelect);
	}

	[Fact]
	public void EachAreaWalksItsRowToTheBoss () {
		Play.NewGame();
		Save.sa.chapter = 6;
		for (int area = 1; area <= 6; area++) {
			Play.Click("OnAdventure", "OnMove" + area, "OnOK");
			int steps = int.Parse(Database.DDatas[area][0]);
			int[] found = new int[4];
			for (int step = 1; step <= steps; step++) {
				// Setting HP to 1 before each step makes a full heal show as HP reaching its
				// maximum.
				Save.sa.status[0] = 1;
				Play.Click("OnMove");
				Assert.Equal(step * 10 + "m", Play.Text("距離"));
				string message = Play.Text("メッセージ");
				if (step == steps) {
					Assert.Equal(area * 4, Dungeon.EnemyNo);
				} else if (GameObject.Find("Battle") != null) {
					// Ordinary battles draw from the area's first three enemies, so area 2 gives 5
					// to 7; the boss is area × 4.
					Assert.InRange(Dungeon.EnemyNo, area * 4 - 3, area * 4 - 1);
					found[2]++;
				}
				if (GameObject.Find("Battle") != null) {
					while (Engine.scene == "Dungeon" && GameObject.Find("Battle") != null) {
						Play.Win();
					}
				} else if (message.EndsWith("G手に入れた！")) {
					// Money is 15 × area − 5, plus or minus 20 percent, so area 1 gives 8 to 12.
					Assert.InRange(int.Parse(message.Split('G')[0]), (15 * area - 5) * 8 / 10, (15 * area - 5) * 12 / 10);
					found[1]++;
				} else if (message == "HPが全回復した！") {
					Assert.Equal(Save.sa.status[1], Save.sa.status[0]);
					found[3]++;
				}
				// The warning comes exactly one step before the boss.
				Assert.Equal(step == steps - 1, message == "嫌な予感がする");
			}
			Assert.Equal(area < 6 ? "City" : "Ending", Engine.scene);
			for (int column = 1; column <= 3; column++) {
				Assert.Equal(int.Parse(Database.DDatas[area][column]), found[column]);
			}
		}
	}

	[Fact]
	public void HealAndReturnAskFirst () {
		Play.NewGame();
		Play.Click("OnAdventure", "OnMove1", "OnOK");
		Save.sa.status[0] = 5;
		Play.Click("OnHeel", "NoHeel");
		Assert.Equal(5, Save.sa.status[0]);
		Play.Click("OnHeel", "YesHeel");
		Assert.Equal(new[] { 20, 1 }, new[] { Save.sa.status[0], Status.skill[1] });
		Status.skill[1] = 0;
		Play.Click("OnHeel");
		Assert.Equal("スキルの使用回数が無い", Play.Text("メッセージ"));
		// Without uses left, the confirmation never opens.
		Assert.False(Host.Click("YesHeel"));

		Play.Click("OnBack", "NoBack");
		Assert.Equal("Dungeon", Engine.scene);
		Play.Click("OnBack", "YesBack");
		Assert.Equal("City", Engine.scene);
	}
}
