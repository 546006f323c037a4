/*
 * Shows and sells six items. An OnItem handler stores the pick in Select. ItemSelect moves the
 * cursor and shows the item's name, bonus and price from Database.BDatas. OnBuy takes the price
 * from Save.sa.money and equips the item. ButtonChange clears the pick and hides 決定 until an item
 * is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class Shop : MonoBehaviour {

	public AudioClip SE; //効果音用のSE
	public AudioSource audioSource;
	public GameObject obj;

	public Text Item;

	private int Select;

	public void ButtonChange () {

		Select = 0;

		obj.transform.localPosition = new Vector3 (0f,500f,0f);

		transform.Find("Shop/決定").gameObject.SetActive(false);
	}

	public void ItemSelect () {
		// Three items per row: items 1 to 3 sit at x −140, 0 and 140 with y 290, and items 4 to 6
		// at the same x with y 140.
		obj.transform.localPosition = new Vector3 (-140f + (Select-1)%3 * 140f ,290f - Select/4 * 150f,0f);
		audioSource.PlayOneShot(SE);
		// Row 3 of the weapon table is the slot: 0 a weapon, 1 armour.
		Item.text = Database.BDatas[0][Select] + "\n" + (Database.BDatas[3][Select] == "0" ? "攻撃力+" : "防御力+") + Database.BDatas[1][Select] + "\n" + Database.BDatas[2][Select] + "G";
		transform.Find("Shop/決定").gameObject.SetActive(true);
	}

	public void OnItem1 () {
		Select = 1;
		ItemSelect ();
	}

	public void OnItem2 () {
		Select = 2;
		ItemSelect ();
	}

	public void OnItem3 () {
		Select = 3;
		ItemSelect ();
	}

	public void OnItem4 () {
		Select = 4;
		ItemSelect ();
	}

	public void OnItem5 () {
		Select = 5;
		ItemSelect ();
	}

	public void OnItem6 () {
		Select = 6;
		ItemSelect ();
	}

	public void OnBuy () {
		audioSource.PlayOneShot(SE);
		int price = int.Parse(Database.BDatas[2][Select]);
		if (Save.sa.money < price) {
			Item.text = "お金が足りない！";
		} else {
			Save.sa.money -= price;
			Save.sa.weapon[int.Parse(Database.BDatas[3][Select])] = Select;
			Item.text = Database.BDatas[0][Select] + "を装備した！";
		}
	}
}
