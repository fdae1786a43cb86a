/*
 * Keeps the current path tile and a public flag for the next tile, with no behaviour of its own.
 */
using UnityEngine;

public class PathGeneration : MonoBehaviour {
	public GameObject CurrentTile;
	public bool NextTile;
}
