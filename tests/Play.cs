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

	public static void Click (params string[] handlers) {
		foreach (string handler in handlers) {
			Assert.True(Host.Click(handler), handler);
		}
	}
}
