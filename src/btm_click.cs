using UnityEngine;

/// <summary>
/// The buttons' handlers that other scripts run; onPause is what a new game runs to begin paused.
/// </summary>
public class btm_click : MonoBehaviour {

	public EventDelegate onPause;

}
