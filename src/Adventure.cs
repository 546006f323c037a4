/*
 * Lets the player pick one of up to six destinations and then loads the Dungeon scene.
 * ButtonChange clears the pick and shows only the buttons the saved chapter allows. Each OnMoveN
 * stores its number in the static DSelect and calls MoveSelect, which moves the cursor and reveals
 * the confirm button. OnOK fades out and starts SceneChange. Because DSelect is static, it stays
 * readable after the scene switch.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement; //シーンマネージャを使うには必要

using UnityEngine.UI;

public class Adventure : MonoBehaviour {

	public AudioClip SE; //効果音用のSE
	public static int DSelect = 1; 

	public AudioSource audioSource; //オーディオソースの取得用変数
	public GameObject obj;

	public Text Map;

	void Start () {
		
	}

	public void ButtonChange () {

		DSelect = 0;

		obj.transform.localPosition = new Vector3 (0f,500f,0f);

		transform.Find("Adventure/決定").gameObject.SetActive(false);

		// Button N shows when chapter exceeds N-1, so chapter 3 shows buttons 1 to 3 and chapter 0
		// shows none.
		transform.Find("Adventure/1").gameObject.SetActive(0 < Save.sa.chapter);
		transform.Find("Adventure/2").gameObject.SetActive(1 < Save.sa.chapter);
		transform.Find("Adventure/3").gameObject.SetActive(2 < Save.sa.chapter);
		transform.Find("Adventure/4").gameObject.SetActive(3 < Save.sa.chapter);
		transform.Find("Adventure/5").gameObject.SetActive(4 < Save.sa.chapter);
		transform.Find("Adventure/6").gameObject.SetActive(5 < Save.sa.chapter);
	}

	IEnumerator SceneChange() {
		AsyncOperation async = SceneManager.LoadSceneAsync ("Dungeon"); 

		Movieint.amiu.playMovieInterstitial();
		Movieint.amiu.initializeMovieInterstitial();

		while (!async.isDone) {
			Debug.Log (async.progress*100f + "%");
			yield return null;
		}
			
		yield return async;
	}

	public void MoveSelect () {

		// The grid has three columns 140 apart and rows 150 apart: DSelect 5 gives x = -140 +
		// (4%3)*140 = 0 and y = 290 - (5/4)*150 = 140.
		obj.transform.localPosition = new Vector3 (-140f + (DSelect-1)%3 * 140f ,290f - DSelect/4 * 150f,0f);
		audioSource.PlayOneShot(SE);
		Map.text = Database.TDatas[0][DSelect];
		transform.Find("Adventure/決定").gameObject.SetActive(true);
	}

	public void OnMove1 () {
		DSelect = 1;
		MoveSelect ();
	}

	public void OnMove2 () {
		DSelect = 2;
		MoveSelect ();
	}

	public void OnMove3 () {
		DSelect = 3;
		MoveSelect ();
	}

	public void OnMove4 () {
		DSelect = 4;
		MoveSelect ();
	}

	public void OnMove5 () {
		DSelect = 5;
		MoveSelect ();
	}

	public void OnMove6 () {
		DSelect = 6;
		MoveSelect ();
	}

	public void OnOK () {
		audioSource.PlayOneShot(SE);
		transform.Find("Fade").gameObject.SetActive(true);
		StartCoroutine ("SceneChange");
	}

	void Update () {
		
	}
}
