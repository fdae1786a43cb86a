/*
 * Pauses gameplay by freezing scaled time, hiding GameControl and showing PauseButton.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {
    public GameObject GameControl;
    public GameObject PauseButton;

	void Start () {
	
	}
	
	void Update () {
	
	}

    void PauseFunction() {
        Time.timeScale = 0f;
        GameControl.SetActive(false);
        PauseButton.SetActive(true);
    }
}
