using UnityEngine;

/// <summary>
/// On a mouse press, the collider under the pointer becomes _ObjRaycastHit and the tap goes to the
/// controller. A press on nothing does nothing.
/// </summary>
public class Raycast2D_MonitorClick_ : MonoBehaviour {

	static public Collider2D _ObjRaycastHit;

	public Camera CAM;

	void Update () {
		if( Input.GetMouseButtonDown( 0 ) ){
			Collider2D hit = Physics2D.OverlapPoint( CAM.ScreenToWorldPoint( Input.mousePosition ) );
			if( hit != null ){
				_ObjRaycastHit = hit;
				CONTROLLER_.con.clickball();
			}
		}
	}
}
