using UnityEngine;

public class MagnetpointScipt : MonoBehaviour {

	public AudioClip coinsound;

	void Start () {
			
	}
	
	// Update is called once per frame
	void Update () {

	}
	/// <summary>
	/// Only BlueGem colliders react here, and only by printing a message.
	/// </summary>
	void OnTriggerEnter(Collider col){
			if(col.gameObject.tag == "BlueGem"){
      				 print("helllo");

			}

	}
}
