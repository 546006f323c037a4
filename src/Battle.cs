/*
 * Runs a turn-based fight against the enemy row picked by Dungeon.EnemyNo, and every action is a
 * coroutine started by name. Attacks and damaging spells use the turn flag to set ATK and DEF,
 * then Damage applies them, and every path ends in TurnChange. TurnChange checks for a loss, then
 * a win, and otherwise flips the turn, ticks the effect counters and starts the next enemy action
 * named in that row.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement; //シーンマネージャを使うには必要

using UnityEngine.UI;

public class Battle : MonoBehaviour {

	public Text Battletxt;

	public GameObject Enemy;

	private int Select;
	private int ATK;
	private int DEF;
	private int DMG;
	/// <summary>
	/// Enemy HP: Damage subtracts from it on the player's turn, and TurnChange calls a win at 0 or
	/// below.
	/// </summary>
	public static int HP = 0;

	/// <summary>
	/// Set by Defense and cleared when the next enemy turn ends, so it quarters exactly one enemy
	/// hit.
	/// </summary>
	private bool Guard;

	public GameObject obj;

	public AudioSource audioSource;
	public AudioClip[] BSE = new AudioClip[6];

	public SpriteRenderer PStateImag;
	public SpriteRenderer EStateImag;
	public Sprite[] State = new Sprite[3];

	private bool turn=true;

	/// <summary>
	/// Index [0] is the effect kind (1 boost, 2 barrier, 3 charge, 0 none) and [1] is the turns
	/// left; each side has one slot, so a new effect replaces the old one.
	/// </summary>
	private int[] PState = new int[2];
	private int[] EState = new int[2];
	/// <summary>
	/// Offset from column 7 of the enemy row for the next enemy action; TurnChange advances it and
	/// wraps it.
	/// </summary>
	private int EnemySkill=0;
	void Start () {
	}

	public void OnAtack () {

		transform.Find("Status").gameObject.SetActive(false);

		audioSource.PlayOneShot(BSE[0]);

		transform.Find("Skill").gameObject.SetActive (false);
		// Wait stays up until TurnChange hides it at the end of the enemy's turn.
		transform.Find("Wait").gameObject.SetActive (true);

		StartCoroutine ("Atack");
	}


	public void OnSkill () {
		transform.Find("Status").gameObject.SetActive(false);

		audioSource.PlayOneShot(BSE[0]);
		transform.Find("Skill").gameObject.SetActive (true);
		ButtonChange ();
	
	}

	public Text[] Skill = new Text[6];

	public void ButtonChange () {

		Select = 0;

		obj.transform.localPosition = new Vector3 (0f,500f,0f);

		transform.Find("Skill/決定").gameObject.SetActive(false);
	
		// A button and its uses label are shown only for skills whose allowance in the SDatas row
		// for the player's level is positive.
		for (int x = 0; x < 6 ; x++) {
			if (int.Parse (Database.SDatas [Save.sa.Level] [x]) > 0) {
				transform.Find ("Skill/" + (x + 1)).gameObject.SetActive (0 < int.Parse (Database.SDatas [Save.sa.Level] [x]));
				Skill [x].text = Status.skill [x] + "回";
			}
		}
	}

	public void OnSkill1 () {
		Select = 1;
		SkillSelect();
	}

	public void OnSkill2 () {
		Select = 2;
		SkillSelect();
	}

	public void OnSkill3 () {
		Select = 3;
		SkillSelect();
	}
	public void OnSkill4 () {
		Select = 4;
		SkillSelect();
	}

	public void OnSkill5 () {
		Select = 5;
		SkillSelect();
	}

	public void OnSkill6 () {
		Select = 6;
		SkillSelect();
	}

	public void SkillSelect () {
		// Uses the same grid as the destination cursor: Select 4 gives (-140, 140).
		obj.transform.localPosition = new Vector3 (-140f + (Select-1)%3 * 140f ,290f - Select/4 * 150f,0f);
		audioSource.PlayOneShot(BSE[0]);
		transform.Find("Skill/決定").gameObject.SetActive(true);

		Battletxt.text = Database.TDatas[1][Select];
	}
		
	public void OnDo () {

		audioSource.PlayOneShot(BSE[0]);

		// Select-1 indexes the remaining uses in Status.skill, so Select must be 1 to 6 here; a
		// use is spent only while one remains.
		if (0 < Status.skill [Select - 1]) {

			Status.skill [Select - 1]--;	

			transform.Find("Skill").gameObject.SetActive (false);
			audioSource.PlayOneShot(BSE[0]);
			transform.Find("Wait").gameObject.SetActive (true);
			// Each case names a coroutine whose name the enemy table can also hold, since
			// TurnChange starts enemy actions by string.
			switch (Select) {
			case 1:
				StartCoroutine ("Fire");
				break;

			case 2:
				StartCoroutine ("Heel");
				break;

			case 3:
				StartCoroutine ("Boost");
				break;

			case 4:
				StartCoroutine ("Barrier");
				break;

			case 5:
				StartCoroutine ("Death");
				break;

			case 6:
				StartCoroutine ("Flare");
				break;
			}
		} else {
			Battletxt.text = "回数が残っていない！";
		}
	}




	IEnumerator Atack() {
		// The player hits with level plus the BDatas row 1 value at weapon[0] against enemy column
		// 3; the enemy hits with column 2 against level plus the value at weapon[1].
		if (turn) {
			Battletxt.text = "あなたの攻撃！";
			ATK = Save.sa.Level + int.Parse(Database.BDatas[1][Save.sa.weapon[0]]);
			DEF = int.Parse(Database.EDatas[Dungeon.EnemyNo][3]);	
		} else {
			Battletxt.text = Database.EDatas[Dungeon.EnemyNo][0] + "の攻撃！";
			ATK = int.Parse(Database.EDatas[Dungeon.EnemyNo][2]) ;
			DEF = Save.sa.Level + int.Parse(Database.BDatas[1][Save.sa.weapon[1]]);	
		}
		yield return new WaitForSeconds (0.5f);
		StartCoroutine ("Damage");
	}


	IEnumerator Fire() {

		audioSource.PlayOneShot(BSE[2]);

		// Same values as Atack with 4 added to ATK; Flare adds 10 instead.
		if (turn) {
			Battletxt.text = "あなたはファイアを唱えた！";
			ATK = Save.sa.Level + int.Parse(Database.BDatas[1][Save.sa.weapon[0]]) + 4;
			DEF = int.Parse(Database.EDatas[Dungeon.EnemyNo][3]);	
		} else {
			Battletxt.text = Database.EDatas[Dungeon.EnemyNo][0] + "はファイアを唱えた！";
			ATK = int.Parse(Database.EDatas[Dungeon.EnemyNo][2]) + 4 ;
			DEF = Save.sa.Level + int.Parse(Database.BDatas[1][Save.sa.weapon[1]]);	
		}
		yield return new WaitForSeconds (1f);

		// A barrier on the defending side (EState on the player's turn, PState on the enemy's)
		// blocks the spell and skips Damage; Atack has no such check.
		if ((turn & EState[0] == 2) | (!turn & PState[0] == 2) ) {
			Battletxt.text += "\nしかし魔法は光の壁に防がれた！";
			yield return new WaitForSeconds (1f);
			TurnChange();
		} else {
			StartCoroutine ("Damage");
		}
	}

	IEnumerator Heel() {

		audioSource.PlayOneShot(BSE[2]);

		Battletxt.text = "あなたはヒールを唱えた！";

		yield return new WaitForSeconds (1f);

		audioSource.PlayOneShot(BSE[3]);

		Battletxt.text += "\nあなたの体力が回復した！";

		// Sets current HP back to status[1].
		Save.sa.status[0] = Save.sa.status[1];

		yield return new WaitForSeconds (0.6f);

		TurnChange();
	}


	IEnumerator Boost() {

		audioSource.PlayOneShot(BSE[2]);

		Battletxt.text = "あなたはブーストを唱えた！";

		yield return new WaitForSeconds (1f);

		Battletxt.text += "\nあなたの能力が上がった！";

		PState [0] = 1;
		// The counter drops to 4 as this turn ends and the effect clears after the enemy turn in
		// which it reaches 0, so the boost covers the next four player attacks and five enemy
		// turns.
		PState [1] = 5;

		PStateImag.sprite = State [0];
		transform.Find ("自分ステート").gameObject.SetActive (true);

		audioSource.PlayOneShot(BSE[4]);

		yield return new WaitForSeconds (0.8f);

		TurnChange();

	}

	IEnumerator Barrier() { 

		audioSource.PlayOneShot(BSE[2]);

		if (turn) {
			Battletxt.text = "あなたはバリアを唱えた！";
			yield return new WaitForSeconds (1f);
			Battletxt.text += "\n魔法を防ぐ壁を張った！";

			PState [0] = 2;
			PState [1] = 5;

			PStateImag.sprite = State [1];
			transform.Find ("自分ステート").gameObject.SetActive (true);

			audioSource.PlayOneShot (BSE [5]);

			yield return new WaitForSeconds (0.8f);
		} else {
			Battletxt.text = Database.EDatas[Dungeon.EnemyNo][0] + "はバリアを唱えた！";
			yield return new WaitForSeconds (1f);
			Battletxt.text += "\n魔法を防ぐ壁を張った！";

			EState [0] = 2;
			EState [1] = 5;

			EStateImag.sprite = State [1];
			transform.Find ("敵ステート").gameObject.SetActive (true);

			audioSource.PlayOneShot (BSE [5]);

			Enemy.GetComponent<SpriteRenderer> ().color = new Color (255, 255, 0, 1);	

			yield return new WaitForSeconds (0.8f);

			Enemy.GetComponent<SpriteRenderer> ().color = new Color (255, 255, 255, 1);	
		}
		TurnChange();	

	}

	IEnumerator Death() {

		audioSource.PlayOneShot(BSE[2]);

		Battletxt.text = "あなたはデスを唱えた！";

		yield return new WaitForSeconds (1f);

		if ((turn & EState[0] == 2) | (!turn & PState[0] == 2) ) {
			Battletxt.text += "\nしかし魔法は光の壁に防がれた！";
			yield return new WaitForSeconds (1f);
			TurnChange();
		} else {
			// A value of 1 in column 4 makes the enemy immune to Death.
			if (int.Parse (Database.EDatas [Dungeon.EnemyNo] [4]) == 1) {
				Battletxt.text += "\n" + Database.EDatas [Dungeon.EnemyNo] [0] + "には効かないようだ";
				yield return new WaitForSeconds (0.8f);
				TurnChange ();
			} else {
				Battletxt.text += "\n" + Database.EDatas [Dungeon.EnemyNo] [0] + "の息の根を止めた！";
				audioSource.PlayOneShot (BSE [1]);
				// Setting HP to 0 lets TurnChange route to Win without a Damage pass.
				HP = 0;
				yield return new WaitForSeconds (0.8f);
				TurnChange ();
			}
		}
	}

	IEnumerator Flare() {

		audioSource.PlayOneShot(BSE[2]);

		if (turn) {
			Battletxt.text = "あなたはフレアを唱えた！";
			ATK = Save.sa.Level + int.Parse(Database.BDatas[1][Save.sa.weapon[0]]) + 10;
			DEF = int.Parse(Database.EDatas[Dungeon.EnemyNo][3]);	
		} else {
			Battletxt.text = Database.EDatas[Dungeon.EnemyNo][0] + "はフレアを唱えた！";
			ATK = int.Parse(Database.EDatas[Dungeon.EnemyNo][2]) +10 ;
			DEF = Save.sa.Level + int.Parse(Database.BDatas[1][Save.sa.weapon[1]]);	
		}
		yield return new WaitForSeconds (1f);

		if ((turn & EState[0] == 2) | (!turn & PState[0] == 2) ) {
			Battletxt.text += "\nしかし魔法は光の壁に防がれた！";
			yield return new WaitForSeconds (1f);
			TurnChange();
		} else {
			StartCoroutine ("Damage");
		}
	}


	IEnumerator Charge() {

		audioSource.PlayOneShot(BSE[4]);
		Battletxt.text =Database.EDatas[Dungeon.EnemyNo][0] +  "は力を溜めた！";

		Enemy.GetComponent<SpriteRenderer> ().color = new Color (255, 0, 0, 1);	

		yield return new WaitForSeconds (0.8f);

		Enemy.GetComponent<SpriteRenderer> ().color = new Color (255, 255, 255, 1);	

		Battletxt.text += "\n次の攻撃ダメージが2倍！";

		EState[0] = 3;
		// Set on the enemy's turn, the counter reads 1 after this turn and 0 after the next enemy
		// turn, so the doubling covers exactly the following enemy action.
		EState[1] = 2;

		EStateImag.sprite = State [2];
		transform.Find ("敵ステート").gameObject.SetActive (true);

		yield return new WaitForSeconds (1.2f);

		TurnChange();

	}



	IEnumerator Damage() {

		audioSource.PlayOneShot(BSE[1]);


		// Example on the player's turn with ATK 8 and DEF 6: ATK becomes 32 and DEF 12, giving DMG
		// 20, which is scaled by 0.9 to 1.1 to about 18 to 22; with a boost, ATK becomes (8+4)*4 =
		// 48.
		if (PState[0] == 1 & turn) {
			ATK = ATK + 4  ;
		} 
		ATK = ATK * 4  ;


		if (PState[0] == 1 & !turn) {
			DEF = DEF + 4  ;
		}
		DEF = DEF * 2 ;


		DMG = ATK - DEF;
		DMG =(int)(DMG* Random.Range(0.9f,1.1f)); 
		// The clamp comes before Guard and Charge, so a guarded 1 to 3 becomes 0 and a charged hit
		// can pass 999; both together turn 20 into 20/4*2 = 10.
		DMG = Mathf.Clamp(DMG,1,999);

		if (!turn & Guard) {
			DMG = DMG / 4;
		}

		if(!turn & EState[0]== 3){
			DMG = DMG * 2;
		}

		if (turn) {
			
			HP = HP - DMG;

			Battletxt.text += "\n" + Database.EDatas[Dungeon.EnemyNo][0] + "に\n" + DMG + "のダメージを与えた！";		

			// Alpha alternates 0,1,0,1,0,1 over 0.6 s and ends visible.
			for (int x = 0; x < 6; x++) {

				Enemy.GetComponent<SpriteRenderer> ().color = new Color (255, 255, 255, x % 2);	

				yield return new WaitForSeconds (0.1f);
			}

		} else { 

			Save.sa.status[0] = Save.sa.status[0]  - DMG;
			Battletxt.text += "\nあなたは\n" + DMG + "のダメージを受けた！";		
			// HP is clamped at 0 so the Lose check in TurnChange sees a non-negative value.
			Save.sa.status[0] = Mathf.Clamp(Save.sa.status[0],0,999);

			for (int x = 0; x < 6; x++) {
				yield return new WaitForSeconds (0.1f);
			}
		}
		yield return new WaitForSeconds (0.3f);
		TurnChange();	

	}

	public void TurnChange () {

		Battletxt.text = string.Empty;

		if (Save.sa.status[0] <= 0) {
			GameObject.Find("Dungeon").GetComponent<Dungeon>().StartCoroutine("Lose");

		} else if (HP <= 0) {
			audioSource.Stop();
			
			// Resets the enemy action offset and both effect kinds and hides their icons before
			// Dungeon's Win coroutine takes over.
			EnemySkill = 0;

			PState[0] = 0; 
			EState[0] = 0;

			transform.Find ("自分ステート").gameObject.SetActive (false);
			transform.Find ("敵ステート").gameObject.SetActive (false);

			GameObject.Find("Dungeon").GetComponent<Dungeon>().StartCoroutine("Win");
		
		
		} else if (turn) {
			turn = false;
			PState [1]--;

			// An empty cell ends the action list and wraps back to column 7, so each row needs an
			// empty cell after its last action: with actions in columns 7 and 8 and column 9
			// empty, the order runs 7, 8, 7, 8.
			if (Database.EDatas [Dungeon.EnemyNo] [7 + EnemySkill] == string.Empty) {
				EnemySkill = 0;
			}
			StartCoroutine (Database.EDatas [Dungeon.EnemyNo] [7 + EnemySkill]);
			EnemySkill++;
		
		} else if (!turn) {
			turn = true;
			// Counters tick here and at the end of the player's turn, but effects expire only
			// here, after an enemy action.
			EState [1]--;

			if (EState [1] <= 0) {	
				EState [0] = 0;
				transform.Find ("敵ステート").gameObject.SetActive (false);
			}

			if (PState [1] <= 0) {	
				PState [0] = 0;
				transform.Find ("自分ステート").gameObject.SetActive (false);
			}

			Guard = false;
			transform.Find ("Wait").gameObject.SetActive (false);
		}
	

	}

	public void OnDefense () {

		transform.Find("Status").gameObject.SetActive(false);

		audioSource.PlayOneShot(BSE[0]);

		transform.Find("Skill").gameObject.SetActive (false);
		transform.Find("Wait").gameObject.SetActive (true);

		StartCoroutine ("Defense");
	}

	IEnumerator Defense() {

		audioSource.PlayOneShot(BSE[0]);

		Battletxt.text = "勇者は防御した！";
	
		Guard = true;

		yield return new WaitForSeconds (1f);

		TurnChange();
	}

	void Update () {

	}
}
