// Stand-in for the ad service: it keeps whether the banner shows. No ad ever plays.
using UnityEngine;

public class _AsdFuntion : MonoBehaviour {

	static public _AsdFuntion ads;
	public bool banner;

	void Start () {
		ads = this;
	}

	public void ShowAdmob( bool show ){
		banner = show;
	}
}
