using UnityEngine;
using Xunit;

public class BattleTest {

	[Fact]
	public void SkillButtonsFollowTheirOwnUses () {
		Play.NewGame();
		Play.Fight(1, 1);
		Play.Click("OnSkill");
		Assert.True(GameObject.Find("2") != null);
		Assert.Equal("2回", Play.Text("2"));
		Assert.Null(GameObject.Find("1"));
	}
}
