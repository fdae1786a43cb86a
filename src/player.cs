/*
 * Holds the rider's public state, an integer speed and four flags, with no behaviour of its own.
 */
using UnityEngine;

public class player : MonoBehaviour {
	public bool grounded;
	public int speed;
	public bool speedupRelaxation;
	public bool ArcherDie;
	public bool enableHorse;
}
