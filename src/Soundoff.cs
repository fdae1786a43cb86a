/*
 * Each frame, syncs this object's AudioSource with the SoundsOn preference: 1 enables it, 2
 * disables it, and any other value leaves it unchanged.
 */
using UnityEngine;

public class Soundoff : MonoBehaviour {
	
	void Start () {
	
	}
	
	void Update () {

        if (PlayerPrefs.GetInt("SoundsOn") == 1)
        {
            gameObject.GetComponent<AudioSource>().enabled = true;
        }
        if (PlayerPrefs.GetInt("SoundsOn") == 2)
        {
            gameObject.GetComponent<AudioSource>().enabled = false;
        }
	}
}
