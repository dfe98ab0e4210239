/*
 * Sets a spawned ball's type, kind and launch force, and reacts to collisions reported through
 * c2c. Hitting the deadline drops the ball, and hitting a jump surface makes it bounce with weaker
 * force.
 */
using UnityEngine;

public class ball_ : MonoBehaviour {

	public balltype _BallType;
	public BallCase _BallCase;
	
	public CollisionCheck2D_ c2c;
	public Rigidbody2D rigi2d;
	public GameObject ICE;

	public SpriteRenderer ImageSprite;

	public int Jump ;
	public float speed;
	public float speedSide;

	// Use this for initialization
	public void Init ( balltype _type , BallCase bc ) {
		rigi2d.isKinematic = true;
		rigi2d.isKinematic = false;

		// Applies an upward force plus a random sideways force within ±speedSide.
		rigi2d.AddForce( Vector2.up*speed );
		rigi2d.AddForce( Vector2.right*Random.Range( -speedSide , speedSide ) );

		_BallType = _type;
		_BallCase = bc;
		ImageSprite.sprite = CONTROLLER_.con.gen.ImageBall[(int)_type];

		if( _BallCase == BallCase.ball_Normal ){
			ImageSprite.gameObject.GetComponent<TweenRotation>().enabled = true;
		}
	}
	public void hit(){

		//deadline
		if( c2c.getEnter().gameObject.tag == "deadline" ){		
			if( _BallCase == BallCase.ball_Normal ){
				CONTROLLER_.con.HitDropBall( this );
			}else{
				Destroy( this.gameObject );				
			}
		}
		// Each bounce scales both forces by 0.8, and only the first two bounces relaunch the ball:
		// a speed of 100 becomes 80, then 64.
		if( c2c.getEnter().gameObject.tag == "jump" ){
			speed = speed*0.8f;
			speedSide = speedSide*0.8f;
			if( Jump < 2 ){
				Init ( _BallType , _BallCase );
				mission_.Event_hitGround();
			}
			Jump ++;	
		}
	}

	public void AddICE(){
		// An existing ice shell is replaced, never stacked.
		if( ICE != null ){
			Destroy( ICE );
		}
		ICE = Instantiate( CONTROLLER_.con.gen.prefabs_ballICE_art , this.transform.position , Quaternion.identity ) as GameObject;
		ICE.transform.parent = this.gameObject.transform;
		ICE.transform.localScale=Vector3.one;
		ICE.transform.localPosition=Vector3.zero;
	}

	// Update is called once per frame
	void Update () {
	}
}
