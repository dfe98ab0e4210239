/*
 * Fills one label per active mission with its description and shows the matching image for
 * finished ones. Both arrays need at least as many entries as there are active missions.
 */
using UnityEngine;

public class board_loadmission : MonoBehaviour {

	public UILabel[] _uitextData;
	public UITexture[] _uitextImage;

	// Use this for initialization
	void Start () {
		for( int n = 0 ; n < mission_.MissionActiveList.Count ; n++ ){
			_uitextData[n].text = mission_.MissionActiveList[n]._description;
			if( mission_.MissionActiveList[n]._finish ){
				_uitextImage[n].gameObject.SetActive( true );
			}
		}
	}
}
