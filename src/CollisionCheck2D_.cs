using UnityEngine;

/// <summary>
/// Keeps the collider last touched and sends "hit" to this object.
/// </summary>
public class CollisionCheck2D_ : MonoBehaviour {

	Collider2D enter;

	void OnTriggerEnter2D( Collider2D other ){
		enter = other;
		gameObject.SendMessage( "hit" );
	}

	public Collider2D getEnter(){
		return enter;
	}
}
