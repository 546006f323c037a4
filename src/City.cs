/*
 * Drives the town menu. Start refills current HP from status[1] and resets each skill's uses to
 * the allowance in the SDatas row for the current level. Shop, Save and Adventure each show their
 * own panel and hide the other two and Status, while Status opens on top of whatever is shown.
 * Shop and Adventure then reset their panels through ButtonChange, and Update rewrites the level,
 * HP and money line every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class City : MonoBehaviour {

	private AudioSource audioSource;

	public AudioClip SE;

	public Text status;
	public Text save;

	void Start () {
		audioSource = gameObject.GetComponent<AudioSource>();
		Save.sa.status[0] = Save.sa.status[1];

		for (int x = 0; x < 6; x++) {
			Status.skill [x] = int.Parse(Database.SDatas [Save.sa.Level] [x]);
		}
	}

	public void OnShop () {
		audioSource.PlayOneShot(SE);
		transform.Find ("Shop").gameObject.SetActive (true);
		transform.Find ("Save").gameObject.SetActive (false);
		transform.Find ("Adventure").gameObject.SetActive (false);
		transform.Find ("Status").gameObject.SetActive (false);


		GameObject.Find("City").GetComponent<Shop>().ButtonChange();
		save.text = string.Empty;
	}

	public void OnSave () {
		audioSource.PlayOneShot(SE);
		transform.Find ("Shop").gameObject.SetActive (false);
		transform.Find ("Save").gameObject.SetActive (true);
		transform.Find ("Adventure").gameObject.SetActive (false);
		transform.Find ("Status").gameObject.SetActive (false);

		transform.Find ("Save/Select").gameObject.SetActive (true);

		save.text = "セーブしますか？";
	}

	public void OnAdventure () {
		audioSource.PlayOneShot(SE);
		transform.Find ("Shop").gameObject.SetActive (false);
		transform.Find ("Save").gameObject.SetActive (false);
		transform.Find ("Adventure").gameObject.SetActive (true);
		transform.Find ("Status").gameObject.SetActive (false);

		GameObject.Find("City").GetComponent<Adventure>().ButtonChange();

		save.text = string.Empty;
	}

	public void OnStatus () {
		audioSource.PlayOneShot(SE);
		transform.Find ("Status").gameObject.SetActive (true);

		GameObject.Find("Window").GetComponent<Status>().Stat();

		save.text = string.Empty;
	}

	public void YesSave () {	
		audioSource.PlayOneShot(SE);
		transform.Find ("Save/Select").gameObject.SetActive (false);

		// Wait stays shown until PlaySave finishes.
		transform.Find("Wait").gameObject.SetActive(true);

		StartCoroutine ("PlaySave");
	}

	public void NoSave () {	
		audioSource.PlayOneShot(SE);
		transform.Find ("Save").gameObject.SetActive (false);

		save.text = string.Empty;
	}

	IEnumerator PlaySave() {
		save.text = "セーブ中・・・";

		GameObject.Find("City").GetComponent<Save>().SaveToLocal();

		// The done message appears one second after SaveToLocal returns.
		yield return new WaitForSeconds(1f);

		save.text = "セーブしました";				

		transform.Find("Wait").gameObject.SetActive(false);
	}

	void Update () {
		status.text = "Lv"+Save.sa.Level+"\u3000HP"+Save.sa.status[0]+"\u3000"+Save.sa.money+"G";
	}
}
