/*
 * A mission banner that asks its grid to re-layout, stays for 3.5 s, then shrinks over 0.2 s and
 * is destroyed after 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class _missionfinish : MonoBehaviour {

	public UILabel text_;
	public UIGrid grid_;

	void Start () {
		StartCoroutine( des() );
		grid_.repositionNow=true;
	}
	
	IEnumerator des () {
		grid_.repositionNow=true;
		yield return new WaitForSeconds(3.5f);
		Destroy( this.gameObject , 0.3f );
		iTween.ScaleTo( gameObject , Vector3.zero , 0.2f );
		grid_.repositionNow=true;
	}
}
