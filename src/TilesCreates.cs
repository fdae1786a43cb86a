/*
 * Each frame, sets PathGeneration's NextTile flag while this object is within 100 units of
 * PathGeneration's current tile, found through the General Script object.
 */
using UnityEngine;

public class TilesCreates : MonoBehaviour {

   private PathGeneration ObjPathGeneration; 

	void Start () {

      ObjPathGeneration = GameObject.Find("General Script").GetComponent<PathGeneration>();
	}
	
	void Update () {
	  if (Vector3.Distance(this.transform.position, ObjPathGeneration.CurrentTile.transform.position) < 100)
      {
          ObjPathGeneration.NextTile = true;
          
      }

	}
}
