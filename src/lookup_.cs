/*
 * Exposes one ball_ reference as a public field, assignable in the inspector.
 */
using UnityEngine;

public class lookup_ : MonoBehaviour {

	public ball_ ballme;

}
