/*
 * Runs one dungeon run for the stage in Adventure.DSelect. Start builds a list of step events from
 * that stage's row in Database.DDatas, then each OnMove press starts Move, which advances root by
 * 10 and uses root/10 to pick the next event. Events branch into DropIn for gold or healing, or
 * into BattleIn for an encounter. Win, when started, grants rewards, levels up and then returns to
 * the field, chains to the final enemy, loads the ending or returns to City. The Yes/No handlers
 * toggle the Status, Back and Heel child panels, and Update redraws distance, heal uses and stats
 * every frame.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Dungeon : MonoBehaviour {
	public AudioClip[] SE = new AudioClip[8]; // 効果音
	public AudioClip[] DBGM = new AudioClip[6]; // フィールド音
	public AudioClip[] BBGM = new AudioClip[3]; // 戦闘音
	public SpriteRenderer BackImag; //背景の画像
	public SpriteRenderer EmenyImag; //敵画像
	public Image DropImag; // アイテム画像
	public Sprite[] DBack = new Sprite[7];
	// スプライト化された、探索の背景画像
	public Sprite[] DDrop = new Sprite[2];
	// 敵、アイテムの画像
	public Sprite[] DEnemy = new Sprite[25];
	public AudioSource audioSource;
	public GameObject Drop;
	public GameObject Enemy;
	// ドロップ、エネミー入手画面
	public static int EnemyNo = 0;    // エネミーID
	/// <summary>
	/// Grows by 10 per move, so it doubles as the event index: after the third move it is 30 and
	/// Move reads Encounter[2].
	/// </summary>
	int root;                         // フィールド移動ゲージ
	/// <summary>
	/// Event codes per step: 1 gold, 2 normal enemy, 3 full heal, 4 nothing, 5 warning text, 6
	/// stage boss. The stage's step count must not exceed these 25 slots.
	/// </summary>
	int[] Encounter = new int[25];         // 移動距離
	public Text dungeonroot, dungeondrop; // 現在の表示
	public Text status;               // ステータス情報
	public Text heel;                 // 回復スキル情報

	void Start () {
		// 現在の探索情報とBGM、スキル情報を表示させる
		BackImag.sprite = DBack[Adventure.DSelect - 1];
		audioSource.clip = DBGM[Adventure.DSelect - 1];
		// Column 0 of the stage row is the step count, and columns 1 to 3 are how many of event
		// codes 1 to 3 to place.
		int steps = int.Parse(Database.DDatas[Adventure.DSelect][0]);
		System.Random rng = new System.Random();

		int x = 1;
		int y = int.Parse(Database.DDatas[Adventure.DSelect][x]);
		for (int b = 0; b < steps; b++) {
			if (b < steps - 2) {
				// When a column's count runs out, x moves to the next column; once x reaches 4
				// nothing more is read and the remaining steps get code 4. Example: steps 6 with
				// counts 2,1,0 gives 1,1,2,4, then 5 and 6.
				while (y == 0 && x < 4) {
					x++;
					if (x < 4) {
						y = int.Parse(Database.DDatas[Adventure.DSelect][x]);
					}
				}
				Encounter[b] = x;
				y--;
			} else if (b == steps - 2) {
				Encounter[b] = 5;
			} else {
				Encounter[b] = 6;
			}
		}
		// Only the first steps-2 entries are shuffled, so the warning and the boss stay at the
		// end. The upper bound of Next is exclusive, so c ranges from b to steps-3.
		for (int b = 0; b < steps - 2; b++) {
			int c = rng.Next (b, steps - 2);
			int d = Encounter [c];
			Encounter [c] = Encounter [b];
			Encounter [b] = d;
		}
		// 配列の値をランダムに入れ替える
		// 定番のFisher-Yatesを使用してます

		audioSource.Play ();// 音を流す
	}

	// シーンの移動
	IEnumerator SceneChange() {
		// The callers shown here switch on the Fade panel before starting this.
		AsyncOperation async = SceneManager.LoadSceneAsync("City");
		// 非同期で始めの画面へ移動
		while (!async.isDone) {
			Debug.Log (async.progress * 100f + "%"); // 現在の読み込み状況を通知します。（別にいらない気がするけど）
			yield return null;
		}
		yield return async;
	}

	public void OnMove(){
		// メニュー画面を非表示にして
		// 新たに画像確認用の画面
		transform.Find ("Status").gameObject.SetActive (false);
		transform.Find ("Back").gameObject.SetActive (false);
		transform.Find ("Heel").gameObject.SetActive (false);
		// Resets the drop panel below view so DropIn can slide it up from -120 to 150.
		Drop.transform.localPosition = new Vector3 (0, -120, 0);
		audioSource.Stop();//フィールド音を止め、Moveで探索音を流す二段階処理を行い、イベントを発生させる
		dungeondrop.text = string.Empty;
		StartCoroutine ("Move");
	}
	public void OnHeel(){
		// 回復するか訊く
		transform.Find ("Status").gameObject.SetActive (false);
		transform.Find ("Back").gameObject.SetActive (false);
		audioSource.PlayOneShot(SE[0]);//ボタン音を流す
		if (Status.skill [1] > 0) {
			dungeondrop.text = "スキルで回復しますか？";
			transform.Find ("Heel").gameObject.SetActive (true);
		}else {
			dungeondrop.text = "スキルの使用回数が無い";
		}
	}
	// 回復
	public void YesHeel(){
		audioSource.PlayOneShot(SE[3]); //回復音を流す
		Status.skill [1]--;
		// Full heal: current HP is set to max HP. OnHeel shows this panel only while uses remain.
		Save.sa.status [0] = Save.sa.status [1];
		transform.Find ("Heel").gameObject.SetActive (false);
		dungeondrop.text = "HPを回復した";
	}
	public void NoHeel(){
		audioSource.PlayOneShot(SE[0]);//ボタン音を流す
		transform.Find ("Heel").gameObject.SetActive (false);
		dungeondrop.text = string.Empty;
	}
	// 街に帰る
	public void OnBack(){
		// 帰還するか訊く
		audioSource.PlayOneShot(SE[0]); //ボタン音を流す
		dungeondrop.text = "街に帰りますか？";
		transform.Find ("Heel").gameObject.SetActive (false);
		transform.Find ("Status").gameObject.SetActive (false);
		transform.Find ("Back").gameObject.SetActive (true);
	}
	// 帰還
	public void YesBack(){
		audioSource.PlayOneShot(SE[0]);//ボタン音を流す
		transform.Find ("Back").gameObject.SetActive (false);
		transform.Find ("Fade").gameObject.SetActive (true);
		StartCoroutine ("SceneChange");
	}
	//続行
	public void NoBack(){
		audioSource.PlayOneShot(SE[0]);//ボタン音を流す
		transform.Find ("Back").gameObject.SetActive (false);
		dungeondrop.text = string.Empty;
	}
	IEnumerator Move(){
		transform.Find ("Wait").gameObject.SetActive (true);
		// 移動距離の分だけ、処理を遅らせる処理を入れて、演出っぽくする
		audioSource.PlayOneShot(SE[1]);//フィールド音を止め探索音を流す二段階処理を行いイベントを発生させる
		for (int i = 0; i < 10; i ++){
			root++;
			yield return new WaitForSeconds(0.2f);
		}
		audioSource.Play ();// 移動が済んだらフィールド音を流し直す
		// root/10 is the number of moves made so far, counted from one, hence the -1.
		switch (Encounter [(root / 10) - 1]) {
		case 1:
			DropImag.sprite = DDrop [0];
			StartCoroutine ("DropIn");
			break;
		case 2:
			// Range with int arguments excludes 4, so this picks one of the stage's first three
			// enemies: stage 2 gives 5 to 7, leaving multiples of 4 for bosses.
			EnemyNo = UnityEngine.Random.Range(1, 4) +  (Adventure.DSelect - 1) * 4;
			StartCoroutine ("BattleIn");
			break;
		case 3:
			DropImag.sprite = DDrop [1];
			StartCoroutine ("DropIn");
			break;
		case 4:
			transform.Find ("Wait").gameObject.SetActive (false);
			break;
		case 5:
			transform.Find ("Wait").gameObject.SetActive (false);
			dungeondrop.text = "嫌な予感がする";
			break;
		case 6:
			// The boss id is the stage's fourth slot, e.g. 8 for stage 2; id 24 leads Win on to id
			// 25.
			EnemyNo = Adventure.DSelect * 4;
			StartCoroutine ("BattleIn");
			break;
		}
		// ドロップのあるマスに入ったら、その確認イベント起動					
	}
	IEnumerator DropIn(){
		for (int x = 0; x < 10; x++){
			Drop.transform.localPosition = new Vector3 (0, -120 + (x * 30), 0);
			yield return null;
		}
		switch (Encounter [(root / 10) - 1]) {
		case 1:
			// Base gold scales with the stage, then varies by up to 20% and is truncated: stage 2
			// gives 25, so roughly 20 to 30.
			int money = 15 * Adventure.DSelect - 5;
			money = (int)(money * UnityEngine.Random.Range(0.8f, 1.2f));
			dungeondrop.text = money + "G手に入れた！";
			Save.sa.money += money;
			Save.sa.money = Mathf.Clamp(Save.sa.money, 0, 9999);
			audioSource.PlayOneShot(SE[2]); // 金音を流す
			break;
		case 3:
			dungeondrop.text = "HPが全回復した！";
			Save.sa.status [0] = Save.sa.status [1];
			audioSource.PlayOneShot(SE[3]); // 回復音を流す
			break;
		}
		transform.Find ("Wait").gameObject.SetActive (false);
	}
	IEnumerator BattleIn(){
		// Music by enemy kind: 25 is the final enemy, non-multiples of 4 are normal enemies, and
		// multiples of 4 are stage bosses.
		if (EnemyNo == 25) {
			audioSource.clip = BBGM[2];
		} else if (EnemyNo % 4 != 0) {
			audioSource.clip = BBGM[0];
		} else {
			audioSource.clip = BBGM[1];
		}
		audioSource.Play ();
		// The sprite array is zero-based, while EDatas rows are indexed by the id itself.
		EmenyImag.sprite = DEnemy[EnemyNo - 1];
		for (int x = 0; x < 6; x++) {
			// Raises the enemy one unit per frame, from y -3 to 2.
			Enemy.transform.position = new Vector3 (0, -3 + x, 0);
			yield return null;
		}
		dungeondrop.text = Database.EDatas [EnemyNo][0] + "が現れた！"; // エネミー名を表示
		// Column 1 of the enemy row is its HP, handed to Battle through a static field.
		Battle.HP = int.Parse(Database.EDatas [EnemyNo][1]); // 敵のHPをステータスに入れる
		transform.Find ("Battle").gameObject.SetActive (true);
		transform.Find ("Wait").gameObject.SetActive (false);
	}
	IEnumerator Win(){
		dungeondrop.text = "モンスターを倒した！";
		Enemy.transform.position = new Vector3 (0, -4, 0);
		audioSource.PlayOneShot(SE[4]); // 勝利音を流す
		yield return new WaitForSeconds(1.5f);
		// exp holds the points still needed for the next level, so rewards count it down; column 5
		// is EXP and column 6 is gold.
		Save.sa.exp -= int.Parse(Database.EDatas [EnemyNo][5]);
		Save.sa.money += int.Parse (Database.EDatas [EnemyNo][6]);
		dungeondrop.text += "\n" + Database.EDatas [EnemyNo][5] + "EXP手に入れた\n" + Database.EDatas [EnemyNo][6] + "G手に入れた";
		Save.sa.money = Mathf.Clamp(Save.sa.money, 0, 9999);
		if (Save.sa.exp <= 0 && Save.sa.Level < 30) {
			audioSource.PlayOneShot(SE[5]); // レベルアップ音を流す
			dungeondrop.text = "レベルアップ！";
			// Several levels can come from one win, with the overflow carried over: each new level
			// adds 10 + 5*(int)((Level-2)^2.2) to the remaining need, e.g. reaching Level 4 adds
			// 10+5*4=30. Current and max HP both rise by 5.
			while (Save.sa.exp <= 0 && Save.sa.Level < 30) {
				Save.sa.Level ++;
				Save.sa.status[0] += 5;
				Save.sa.status[1] += 5;
				Save.sa.exp += 10 + 5 * (int)(Mathf.Pow (Save.sa.Level - 2, 2.2f));
				if (int.Parse (Database.SDatas [Save.sa.Level][6]) > 0) {
					dungeondrop.text += "\n新しい魔法を覚えた！";
				}
			}
			// At the level cap, exp is zeroed so leftover negative points are not kept.
			if (Save.sa.Level == 30) {
				Save.sa.exp = 0;
			}
			yield return new WaitForSeconds (1.5f); // 処理を一瞬止める
		}
		// Beating id 24 swaps the background and restarts BattleIn as id 25 without closing the
		// Battle panel.
		if (EnemyNo == 24) {
			BackImag.sprite = DBack[6];
			dungeondrop.text = "この程度で俺様を倒せると思ったか！";
			yield return new WaitForSeconds(2f);
			EnemyNo = 25;
			StartCoroutine ("BattleIn");
		} else if (EnemyNo == 25) {
			SceneManager.LoadScene ("Ending");
		} else if (EnemyNo % 4 != 0){
			transform.Find ("Wait").gameObject.SetActive (false);
			transform.Find ("Battle").gameObject.SetActive (false);
			audioSource.clip = DBGM[Adventure.DSelect - 1];
			audioSource.Play ();
		} else {
			audioSource.PlayOneShot(SE[7]); // クリア音を流す
			dungeondrop.text = "ステージをクリアした！";
			// Only clearing the furthest unlocked stage advances chapter; replaying an earlier
			// stage does not.
			if (Save.sa.chapter == Adventure.DSelect) {
				Save.sa.chapter ++;
			}
			yield return new WaitForSeconds(4f);
			transform.Find ("Fade").gameObject.SetActive (true);
			StartCoroutine ("SceneChange");
		}
	}
	public IEnumerator Lose(){
		audioSource.Stop ();
		audioSource.PlayOneShot (SE [6]); // 敗北音を流す（一度戦闘BGMを止める）
		dungeondrop.text = "負けてしまった・・・";
		// Holds the defeat message for 7 seconds, then fades back to City the same way YesBack
		// does.
		yield return new WaitForSeconds(7.0f);
		transform.Find ("Fade").gameObject.SetActive (true);
		StartCoroutine ("SceneChange");
	}
	public void OnStatus(){
		// ステータス画面
		audioSource.PlayOneShot(SE[0]);//ボタン音を流す
		transform.Find ("Status").gameObject.SetActive (true);
		transform.Find ("Back").gameObject.SetActive (false);
		transform.Find ("Heel").gameObject.SetActive (false);
		// Refreshes the status window through the Status component on the Window object.
		GameObject.Find ("Window").GetComponent<Status> ().Stat ();
	}
	void Update () {
	// 探索情報を都度更新する
		dungeonroot.text = root + "m";
		heel.text = "回復　" + Status.skill[1];
		status.text = "Lv" + Save.sa.Level + "　HP" + Save.sa.status [0] + "　" + Save.sa.money + "G";
	}
}
