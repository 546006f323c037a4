/*
 * A new game passes through Title into City with the tables loaded and level 1 stats shown.
 */
using UnityEngine;
using Xunit;

public class StartTest {

	[Fact]
	public void TitleLoadsTablesAndReachesCityWithNewGame () {
		Play.NewGame();
		Assert.Equal("City", Engine.scene);
		Assert.Equal(26, Database.EDatas.Count);
		Assert.Equal("Lv1　HP20　0G", Play.Text("ステータス"));
	}
}
