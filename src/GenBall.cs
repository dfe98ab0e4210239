/*
 * Spawns ball groups from the round table. Groupgenball picks the row for the current round, rolls
 * the group's types into CONTROLLER_.BallListNow and shows their guides. After one second it
 * releases the balls 0.1 s apart in the same order, and each spawn may add ice, an obstacle or an
 * item, collected in CONTROLLER_.ExtraList. ListBall holds only the group's normal balls, and
 * CONTROLLER_ empties it as they are hit or dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenBall : MonoBehaviour {

	public Transform[] postgen;
	public Sprite[] ImageBall;

	public static List<GameObject> ListBall = new List<GameObject>();

	public GameObject prefabs_ball;
	public GameObject prefabs_ballICE_art;

	public GameObject effect_ballexp;
	public GameObject effect_ballTopexp;
	public GameObject effect_ballIceexp;
	public GameObject effect_boomexp;
	public GameObject effect_Perfeatexp;
	public GameObject effect_Superexp;
	public GameObject effect_Missexp;
	public GameObject effect_Liveexp;
	public GameObject effect_itemexp;

	RoundData RoundData_Now;

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Effects are destroyed after two seconds.
	/// </summary>
	public void _effect( GameObject prefab , Vector3 post ){
		GameObject gameEffect = Instantiate( prefab , post , Quaternion.identity ) as GameObject;
		Destroy( gameEffect , 2 );
	}

	public GameObject _genball( BallCase bc , balltype bt ){
		Sound_.sound.Play(  Sound_.sound._list._sound_Sfx_ballgen );
		Vector3 post = postgen[0].position;

		// The spawn x is random between the two postgen markers; y and z are taken from the first
		// marker.
		post.x = Random.Range( postgen[0].position.x , postgen[1].position.x );
		GameObject ball =  Instantiate( prefabs_ball, post , Quaternion.identity) as GameObject;
		ball.GetComponent<ball_>().Init( bt , bc );

		return ball;
	}

	public void Groupgenball(){
		ClearExtra();

		// Rounds past the end of the table reuse its last row.
		if( CONTROLLER_.Round < CONTROLLER_.RoundDataList.Count ){
			RoundData_Now = CONTROLLER_.RoundDataList[ CONTROLLER_.Round ];
		}else{
			RoundData_Now = CONTROLLER_.RoundDataList[ CONTROLLER_.RoundDataList.Count-1 ];
		}

		// The round advances after the row is chosen, so the first group uses row 0 and shows
		// round 1.
		CONTROLLER_.con.UI_.AddRound( 1 );
		CONTROLLER_.con.resetCombo();

		ListBall.Clear();
		CONTROLLER_.BallListNow.Clear();

		for( int n = 0 ; n < RoundData_Now.CountBall ; n++ ){
			// Types range over the first ColorBall enum values, because integer Random.Range
			// excludes the upper bound.
			balltype bt = ( balltype )Random.Range( 0 , RoundData_Now.ColorBall );
			CONTROLLER_.BallListNow.Add( bt );
		}

		CONTROLLER_.con.UI_.BallGuide();
		StartCoroutine( CooldownShowBallGuide(1) );

		// The door closes after the last ball is out: with 6 balls, spawns end at 1.5 s and the
		// door closes at 1.7 s.
		float timeCloseGen = RoundData_Now.CountBall*0.15f + 0.8f;
		StartCoroutine( CloseDoor( timeCloseGen ) );
	}
	IEnumerator CooldownShowBallGuide( float time ){
		yield return new WaitForSeconds(time);
		CONTROLLER_.con.UI_.selectFirstBall();
		for( int n = 0 ; n < CONTROLLER_.BallListNow.Count ; n++ ){
			StartCoroutine( ballPull( 0.1f*n , BallCase.ball_Normal, CONTROLLER_.BallListNow[n] ) );
		}
	}
	
	IEnumerator ballPull( float time_ , BallCase bc , balltype bt ){
		yield return new WaitForSeconds( time_ );
		if( CONTROLLER_.playing ){
			GameObject ball = _genball( bc , bt );
			ListBall.Add(ball);
			extra( ball  );
		}
	}
	IEnumerator CloseDoor(  float time ){
		yield return new WaitForSeconds( time );
		CONTROLLER_.con.UI_._LOSTER.Play("IN_"); 
		CONTROLLER_.con.UI_._LOSTERcollision2d[0].collider2D.enabled = true;
		CONTROLLER_.con.UI_._LOSTERcollision2d[1].collider2D.enabled = true;
	}
	// Update is called once per frame
	void Update () {
		// Keys A, S, D, Z and Space directly trigger the three items, the reborn reward and a
		// mission banner.
		if( Input.GetKeyDown( KeyCode.A ) ){
			CONTROLLER_.con.item_autoclear();
		}
		if( Input.GetKeyDown( KeyCode.S ) ){
			CONTROLLER_.con.item_stop();
		}
		if( Input.GetKeyDown( KeyCode.D ) ){
			CONTROLLER_.con.item_RainBow();
		}
		if( Input.GetKeyDown( KeyCode.Z ) ){
			CONTROLLER_.con.UI_.GetFinishBonusAds();
		}
		if( Input.GetKeyDown( KeyCode.Space ) ){
			CONTROLLER_.con.UI_.MissionFinish("BASPOO!!");
		}
	}

	void ClearExtra(){
		CONTROLLER_.con.UI_._LOSTER.Play("OUT_"); 
		CONTROLLER_.con.UI_._LOSTERcollision2d[0].collider2D.enabled = false;
		CONTROLLER_.con.UI_._LOSTERcollision2d[1].collider2D.enabled = false;
		for( int n = 0 ; n < CONTROLLER_.ExtraList.Count ; n++ ){
			if( CONTROLLER_.ExtraList[n] != null ){
				// Leftover extras from the last group are frozen and lose their colliders before
				// shrinking, so they cannot be tapped or fall while vanishing.
				CONTROLLER_.ExtraList[n].rigidbody2D.isKinematic = true;
				CONTROLLER_.ExtraList[n].collider2D.enabled = false;
				iTween.ScaleTo( CONTROLLER_.ExtraList[n] , Vector3.zero , 0.3f );
				Destroy( CONTROLLER_.ExtraList[n] , 0.4f );
			}
		}
		CONTROLLER_.ExtraList.Clear();
	}

	void extra( GameObject obj ){
		// Each roll is 0 to 99, so a percent field of 25 gives a 25 % chance. The three rolls are
		// independent.
		if( Random.Range( 0 , 100 ) < RoundData_Now.ICE_per ){
			obj.GetComponent<ball_>().AddICE();
		}
		if( Random.Range( 0 , 100 ) < RoundData_Now.OBS_per ){
			CONTROLLER_.ExtraList.Add( _genball( BallCase.ball_Obs , balltype.ball_Boom ) );
		}
		if( Random.Range( 0 , 100 ) < RoundData_Now.ITEM_per ){
			// The item kind is one of three with equal odds.
			int itemtype = Random.Range( 0 , 3 );
			if( itemtype == 0 ){			//AutoClear
				CONTROLLER_.ExtraList.Add( _genball( BallCase.ball_Item , balltype.ball_AutoClear ) );
			}
			if( itemtype == 1 ){			//RainBow
				CONTROLLER_.ExtraList.Add( _genball( BallCase.ball_Item , balltype.ball_itemRainBow ) );
			}
			if( itemtype == 2 ){			//stop
				CONTROLLER_.ExtraList.Add( _genball( BallCase.ball_Item , balltype.ball_itemSlow ) );
			}
		}
	}

}
