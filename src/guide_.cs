/*
 * Holds the ball type that a guide icon stands for; GUI_.selectFirstBall reads it.
 */
using UnityEngine;

public class guide_ : MonoBehaviour {

	public balltype bt;

}
