using UnityEngine;
using System.IO;

// The player's progress. exp is the EXP still needed for the next level; status[0] is HP and
// status[1] max HP; weapon[0] and weapon[1] are columns of the Buki table.
public class SaveData {
	public int Level = 1;
	public int exp = 10;
	public int money = 0;
	public int chapter = 1;
	public int[] status = { 20, 20 };
	public int[] weapon = { 0, 0 };
}

public class Save : MonoBehaviour {

	public static SaveData sa = new SaveData();

	static string FilePath () {
		return Path.Combine(Application.persistentDataPath, "save.csv");
	}

	public void SaveToLocal () {
		File.WriteAllText(FilePath(), string.Join(",", sa.Level, sa.exp, sa.money, sa.chapter, sa.status[0], sa.status[1], sa.weapon[0], sa.weapon[1]));
	}

	// A saved game goes on; without one a new game starts.
	public static void LoadFromLocal () {
		sa = new SaveData();
		if (!File.Exists(FilePath())) {
			return;
		}
		string[] data = File.ReadAllText(FilePath()).Split(',');
		sa.Level = int.Parse(data[0]);
		sa.exp = int.Parse(data[1]);
		sa.money = int.Parse(data[2]);
		sa.chapter = int.Parse(data[3]);
		sa.status = new int[] { int.Parse(data[4]), int.Parse(data[5]) };
		sa.weapon = new int[] { int.Parse(data[6]), int.Parse(data[7]) };
	}
}
