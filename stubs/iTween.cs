// Stand-in for iTween: nothing is animated; each call leaves the object where its tween would end.
using UnityEngine;

public class iTween {
	public static void ScaleTo( GameObject target, Vector3 scale, float time ){ target.transform.localScale = scale; }
	public static void ScaleFrom( GameObject target, Vector3 scale, float time ){}
	public static void ShakePosition( GameObject target, Vector3 amount, float time ){}
}
