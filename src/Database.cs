/*
 * Reads five text assets from Resources (Buki, Dungeon, Enemy, Skill, Text) into static lists,
 * with one string array per line split on commas. Other scripts index these as [row][column] and
 * parse numbers with int.Parse. Load must run before any of them read the lists, and a missing
 * asset leaves DataLoad null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class Database : MonoBehaviour {

	public static List<string[]> BDatas = new List<string[]>();

	public static List<string[]> DDatas = new List<string[]>();

	public static List<string[]> EDatas = new List<string[]>();

	public static List<string[]> SDatas = new List<string[]>();

	public static List<string[]> TDatas = new List<string[]>();

	private int height;
	private string DataFile;

	private TextAsset DataLoad;

	public void Load () {


		DataFile = "Buki";

		DataLoad  = Resources.Load(DataFile) as TextAsset;

		StringReader reader = new StringReader(DataLoad.text);

		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			// Split keeps empty fields, so "a,,b" gives three cells with an empty middle one,
			// which the empty-cell check in TurnChange relies on.
			BDatas.Add(line.Split(','));
			height++;
		}

		DataFile = "Dungeon";

		DataLoad  = Resources.Load(DataFile) as TextAsset;

		reader = new StringReader(DataLoad.text);

		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			DDatas.Add(line.Split(','));
			height++;
		}

		DataFile = "Enemy";

		DataLoad  = Resources.Load(DataFile) as TextAsset;

		reader = new StringReader(DataLoad.text);

		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			EDatas.Add(line.Split(','));
			height++;
		}

		DataFile = "Skill";

		DataLoad  = Resources.Load(DataFile) as TextAsset;

		reader = new StringReader(DataLoad.text);

		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			SDatas.Add(line.Split(','));
			height++;
		}

		DataFile = "Text";

		DataLoad  = Resources.Load(DataFile) as TextAsset;

		reader = new StringReader(DataLoad.text);

		while (reader.Peek() > -1) {
			string line = reader.ReadLine();
			TDatas.Add(line.Split(','));
			height++;
		}

	}
}
