using UnityEngine;
using UnityEngine.UI;

public class Status : MonoBehaviour {

	// Uses left of Fire, Heel, Boost, Barrier, Death and Flare.
	public static int[] skill = new int[6];

	public void Stat () {
		GetComponent<Text>().text = "Lv" + Save.sa.Level
			+ "\nHP" + Save.sa.status[0] + "/" + Save.sa.status[1]
			+ "\n次のレベルまで" + Save.sa.exp + "EXP"
			+ "\n" + Save.sa.money + "G"
			+ "\n武器：" + Database.BDatas[0][Save.sa.weapon[0]]
			+ "\n防具：" + Database.BDatas[0][Save.sa.weapon[1]];
	}
}
