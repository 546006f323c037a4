using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour {

	void Start () {
		// Load only appends, so the tables are read once.
		if (Database.BDatas.Count == 0) {
			GetComponent<Database>().Load();
		}
		Save.LoadFromLocal();
		SceneManager.LoadScene("City");
	}
}
