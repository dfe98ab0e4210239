// Stand-in for the NGUI interface kit's widgets and helpers: kept values, no drawing or layout.
using UnityEngine;

public class UILabel : MonoBehaviour {
	public string text;
}

public class UITexture : MonoBehaviour {
	public Color color = Color.white;
}

public class UI2DSprite : MonoBehaviour {
	public Sprite sprite2D;
}

public class UIGrid : MonoBehaviour {
	public bool repositionNow;
}

public class TweenRotation : MonoBehaviour {
}

/// <summary>
/// A method of a target behaviour, called by name.
/// </summary>
public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;

	public EventDelegate( MonoBehaviour target, string methodName ){
		this.target = target;
		this.methodName = methodName;
	}

	public void Execute(){
		( (System.Action)System.Delegate.CreateDelegate( typeof( System.Action ), target, methodName ) )();
	}
}

public static class NGUITools {
	/// <summary>Both ends are included.</summary>
	public static int RandomRange( int min, int max ){
		return Random.Range( min, max + 1 );
	}
}
