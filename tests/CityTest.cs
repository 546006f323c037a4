/*
 * Checks the town's menus: saving through the yes/no panel, the status window, and shop purchases
 * with their effect on attack damage.
 */
using System.IO;
using Xunit;

public class CityTest {

	[Fact]
	public void SaveKeepsProgressOverARestartAndNoSaveWritesNothing () {
		Play.NewGame();
		Play.Click("OnSave", "NoSave");
		Assert.False(File.Exists(Play.SaveFile));

		Save.sa.Level = 3;
		Save.sa.money = 123;
		Save.sa.chapter = 2;
		Save.sa.weapon[1] = 2;
		Play.Click("OnSave", "YesSave");
		Assert.Equal("セーブしました", Play.Text("メッセージ"));
		Save.sa.money = 5;
		// Host.Start runs Title again, which reloads the file, so money returns to the saved 123.
		Host.Start();
		Assert.Equal(new[] { 3, 123, 2, 2 }, new[] { Save.sa.Level, Save.sa.money, Save.sa.chapter, Save.sa.weapon[1] });
	}

	[Fact]
	public void StatusShowsTheCurrentProgress () {
		Play.NewGame();
		Play.Click("OnStatus");
		Assert.Equal("Lv1\nHP20/20\n次のレベルまで10EXP\n0G\n武器：なし\n防具：なし", Play.Text("Window"));
		Save.sa.money = 70;
		Play.Click("OnShop", "OnItem2", "OnBuy", "OnStatus");
		Assert.Equal("Lv1\nHP20/20\n次のレベルまで10EXP\n20G\n武器：なし\n防具：革の鎧", Play.Text("Window"));
	}

	[Fact]
	public void ShopEquipsWhatTheMoneyCoversAndBattleCountsItsPower () {
		Play.NewGame();
		Save.sa.money = 100;
		Play.Click("OnShop", "OnItem1");
		Assert.Equal("銅の剣\n攻撃力+3\n60G", Play.Text("品物"));
		// Item 2 costs 50, as the status test's 70 to 20 shows. After paying 60G for item 1, the
		// 40G left falls short.
		Play.Click("OnBuy", "OnItem2", "OnBuy");
		Assert.Equal("お金が足りない！", Play.Text("品物"));
		Assert.Equal(new[] { 40, 1, 0 }, new[] { Save.sa.money, Save.sa.weapon[0], Save.sa.weapon[1] });

		// (level 1 + power 3) × 4 − defence 0 × 2 = 16, times 0.9 to 1.1.
		Play.Fight(1, 3);
		Battle.HP = 100;
		Play.Click("OnAtack");
		Assert.InRange(100 - Battle.HP, 14, 17);
	}
}
