using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Helpers shared by the tests: a new game from the Title scene with its save in a folder of its own.
public static class Play {

	public static void NewGame () {
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "dungeon-rpg-tests");
		Directory.CreateDirectory(Application.persistentDataPath);
		File.Delete(SaveFile);
		Host.Start();
	}

	public static string SaveFile { get { return Path.Combine(Application.persistentDataPath, "save.csv"); } }

	public static string Text (string name) {
		return GameObject.Find(name).GetComponent<Text>().text;
	}

	// From town into the area's dungeon, then into a battle with the enemy, as a step would start it.
	public static void Fight (int area, int enemy) {
		Click("OnAdventure", "OnMove" + area, "OnOK");
		Meet(enemy);
	}

	public static void Meet (int enemy) {
		Dungeon.EnemyNo = enemy;
		GameObject.Find("Dungeon").GetComponent<Dungeon>().StartCoroutine("BattleIn");
		Host.Run();
	}

	// The enemy falls to the next attack.
	public static void Win () {
		Battle.HP = 1;
		Click("OnAtack");
	}

	public static void Click (params string[] handlers) {
		foreach (string handler in handlers) {
			Assert.True(Host.Click(handler), handler);
		}
	}
}
