/*
 * Shows one background sprite, chosen at random from _bgimage, when the scene starts.
 */
using UnityEngine;

public class _changeBG : MonoBehaviour {

	public SpriteRenderer spr;
	public Sprite[] _bgimage;

	// Use this for initialization
	void Start () {
		int random = Random.Range( 0 ,  _bgimage.Length );
		spr.sprite = _bgimage[random];
	}

}
