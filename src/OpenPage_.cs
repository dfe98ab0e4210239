using UnityEngine;

public enum PageType {
	PausePage,
	RebornPage,
	DeadPage
}

/// <summary>
/// Shows one page at a time over the game play view.
/// </summary>
public class OpenPage_ : MonoBehaviour {

	static public OpenPage_ op;

	public GameObject GamePlay;
	public GameObject[] Pages;
	public GameObject page;

	void Start () {
		op = this;
	}

	public void OpenPage( PageType type ){
		ClosePage();
		page = Pages[ (int)type ];
		page.SetActive( true );
	}
	public void ClosePage(){
		if( page != null ){
			page.SetActive( false );
			page = null;
		}
	}
}
