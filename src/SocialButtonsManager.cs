/*
 * Switches between a button bar and a set of social menus. show and hide open or close the menu at
 * an index and toggle the bar, and Update brings the bar back once no menu is active.
 */
using UnityEngine;

public class SocialButtonsManager: MonoBehaviour {
	public GameObject buttons;
	public GameObject[] menus;

	void Start () {
	
	}

	void Update () {
		if (!buttons.activeSelf) {
			bool show = false;
			foreach (GameObject g in menus) {
				show |= g.activeSelf;
			}
			if(!show) buttons.SetActive (true);
		}
	}

	void OnEnable() {
		foreach (GameObject g in menus) {
			g.SetActive (false);
		}
		buttons.SetActive (true);
	}

	public void show(int i) {
		menus [i].SetActive (true);
		buttons.SetActive (false);
	}

	public void hide(int i) {
		menus [i].SetActive (false);
		buttons.SetActive (true);
	}
}
