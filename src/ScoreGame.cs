/*
 * Holds two public flags, SaveMe and multiplier2, with no behaviour of its own.
 */
using UnityEngine;

public class ScoreGame : MonoBehaviour {
	public bool SaveMe;
	public bool multiplier2;
}
