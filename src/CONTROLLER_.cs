/*
 * Runs one game session on static state shared with GUI_ and GenBall, reached through con.
 * resetgame clears that state, then either loads round data and missions or starts play. A tapped
 * ball goes through clickball to CheckMatch, to an obstacle penalty or to an item effect, and a
 * dropped ball reaches HitDropBall. Both paths end in desball, which removes the ball from
 * GenBall.ListBall and starts a new group once that list is empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class CONTROLLER_ : MonoBehaviour {

	public const int ballcount = 6;

	/// <summary>
	/// Set in Start. Other scripts reach the controller through it, so it is null until this
	/// object's Start has run.
	/// </summary>
	static public CONTROLLER_ con;

	public Raycast2D_MonitorClick_ ray2d_;
	public GUI_ UI_;
	public btm_click _bc;
	public GenBall gen;

	static public List<GameObject> ExtraList = new List<GameObject>();
	static public List<balltype> BallListNow = new List<balltype>();
	/// <summary>
	/// The type the next tap must hit. ball_itemRainBow makes every type match.
	/// </summary>
	static public balltype WantBall;
	static public List<RoundData> RoundDataList = new List<RoundData>();

	public Camera CAM;

	static public bool dead = false;
	static public bool playing  = false;
	static public bool ComboContinue = true;
	static public int ComboLevel = 0;
	static public int Live = 0;
	static public int Point = 0;
	static public int Round = 0;

	static public bool dataLoaded = false;

	Vector3 poststanCam = new Vector3(0, 0, -10);

	// Use this for initialization
	void Start () {
		con = this;
		StartCoroutine( resetgame() );
	}

	IEnumerator resetgame(){
		// Waiting until the end of the frame lets the other scripts' Start methods run first in
		// this frame, before the reset touches them.
		yield return new WaitForEndOfFrame();
		
		// Static fields outlive a scene reload, so every one of them is reset here before a new
		// game.
		ExtraList.Clear();
		BallListNow.Clear();

		dead = false;
		playing  = false;
		Live = 3;
		Point = 0;
		Round = 0;
		ComboLevel = 0;
		ComboContinue = true;

		// The first run only reads the data and waits for play to be called. Later runs, with the
		// data already loaded, go straight to play(true).
		if( !dataLoaded ){
			readDataRound();
			mission_.mission.readMission();
			dataLoaded = true;
		}else{
			play( true );
		}
	}

	public void play( bool newmission ){
		_AsdFuntion.ads.ShowAdmob( false );
		UI_.RefreshLive( 0 );
		UI_.AddRound( 0 );
		UI_.Addpoint( 0 );

		playing = true;
		dead = false;

		OpenPage_.op.ClosePage();
		OpenPage_.op.GamePlay.SetActive( true );
		OpenPage_.op.GamePlay.transform.localScale = Vector3.one;

		// false resumes the current group, as after a reborn. true spawns a new group, picks
		// missions and opens the pause page.
		if( newmission ){
			gen.Groupgenball();
			mission_.mission.selectMission();
			OpenPage_.op.OpenPage( PageType.PausePage );
			_bc.onPause.Execute();
		}
	}

	public void resetCombo(){
		ComboContinue = true;
		ComboLevel = 0;
	}
	public void CutCombo(){
		ComboContinue = false;
		UI_.selectFirstBall();
		ComboLevel = 0;
	}

	public void clickball(){
		if( Raycast2D_MonitorClick_._ObjRaycastHit.gameObject.tag == "ball" ){
			ball_ ball = Raycast2D_MonitorClick_._ObjRaycastHit.gameObject.GetComponent<ball_>();
			
			mission_.Event_ClickBall(  ball );

			if( ball._BallCase == BallCase.ball_Normal ){
				// An iced ball needs two taps: the first only breaks the ice and scores nothing.
				if( ball.ICE == null ){
					CheckMatch( ball );
				}else{
					Destroy( ball.ICE );
					gen._effect( gen.effect_ballIceexp , ball.gameObject.transform.position );
					Sound_.sound.Play( Sound_.sound._list._sound_Sfx_hitice );
				}
			}
			if( ball._BallCase == BallCase.ball_Obs ){
				gen._effect( gen.effect_boomexp , ball.gameObject.transform.position );
				Sound_.sound.Play( Sound_.sound._list._sound_Sfx_hitobs );
				Destroy( ball.gameObject );
				con.UI_.RefreshLive( -3 );
			}
			if( ball._BallCase == BallCase.ball_Item ){
				gen._effect( gen.effect_itemexp , ball.gameObject.transform.position );

				UI_._ItemSpinShow.Stop();
				UI_._ItemSpinShow.Play( "spin" );
				UI_._ItemSpinShowImage.sprite2D = gen.ImageBall[ (int)ball._BallType ];
				Sound_.sound.Play( Sound_.sound._list._sound_Sfx_hititem );

				Destroy( ball.gameObject );

				if( ball._BallType == balltype.ball_AutoClear ){		//AutoClear
					item_autoclear();
				}
				if( ball._BallType == balltype.ball_itemRainBow ){	//RainBow
					item_RainBow();
				}
				if( ball._BallType == balltype.ball_itemSlow ){			//stop
					item_stop();
				}
			}
		}
	}

	public bool CheckMatch( ball_ ball ){
		bool matching = false;

		if( WantBall == ball._BallType || WantBall == balltype.ball_itemRainBow ){
			ComboLevel++;
			UI_.selectFirstBall();
			matching = true;
			mission_.Event_ClickBallMatch( ball );
		}else{
			CutCombo();
		}

		// Points are 10 plus 10 per combo level, and they are paid even on a miss. A third match
		// in a row gives 10+30=40; a miss resets the level first and gives 10.
		int addpoint = 10;
		addpoint += 10*ComboLevel;

		con.UI_.Addpoint( addpoint );

		if( ball.gameObject != null ){
			desball( ball.gameObject , matching );
		}else{
			desball( null , matching );
		}

		GameObject expball = Instantiate( gen.effect_ballexp, ball.transform.position, Quaternion.identity) as GameObject;
		Destroy( expball , 2 );

		return matching;
	}
	public void HitDropBall( ball_ ball ){
		if( !dead ){
			Sound_.sound.Play( Sound_.sound._list._sound_Sfx_DropFill );
			shakecam( 0.2f );
		}

		// A drop always cuts the combo and costs one life. After death only the sound and the
		// shake are skipped.
		CutCombo();
		desball( ball.gameObject , false);
		con.UI_.RefreshLive( -1 );
		mission_.Event_hitLives();
	}

	void desball( GameObject ball , bool match){
		bool showHit = true;
		bool reload = false;

		if( ball != null ){
			GenBall.ListBall.Remove( ball );
			Destroy( ball );
		}

		// An empty ListBall ends the group. If no miss cut the combo, it counts as perfect and
		// replaces the normal hit sound.
		if( GenBall.ListBall.Count == 0 ){
			reload = true;
			if( ComboContinue ){
				mission_.Event_Perfect();
				gen._effect( gen.effect_Superexp ,ball.transform.position );
				Sound_.sound.Play( Sound_.sound._list._sound_Sfx_hitballPerfect );
				showHit = false;
			}
		}
		if( showHit ){
			if( match ){
				print ("Des:" + ComboLevel );
				gen._effect( gen.effect_Perfeatexp ,ball.transform.position );
				if( ComboLevel > 0 ){
					// Match sounds step up with the combo: level 1 plays entry 0 and level 3 plays
					// entry 2.
					Sound_.sound.Play( Sound_.sound._list._sound_Sfx_hitballMatch[ComboLevel-1] );
				}else{
					Sound_.sound.Play( Sound_.sound._list._sound_Sfx_hitballMatch[0] );
				}
			}else{
				Sound_.sound.Play( Sound_.sound._list._sound_Sfx_hitball );
			}
		}

		if( reload ){
			gen.Groupgenball();
		}
	}
	public void item_stop(){
		for( int n = 0 ; n < GenBall.ListBall.Count ; n++ ){
			// Freezes every live ball of the group for five seconds of scaled time.
			StartCoroutine( stopme( GenBall.ListBall[n].rigidbody2D ) );
		}
	}
	IEnumerator stopme( Rigidbody2D rigi2d ){
		rigi2d.isKinematic = true;
		yield return new WaitForSeconds(5);
		if( rigi2d != null ){
			rigi2d.isKinematic = false;
		}
	}
	public void item_autoclear(){
		for( int n = 0 ; n < GenBall.ListBall.Count ; n++ ){
			StartCoroutine( Clearme( GenBall.ListBall[n] , n ) );
		}
	}
	/// <summary>
	/// Staggers the clears by 0.1 s per index so each ball is scored in turn. The null check covers
	/// balls dropped or tapped during the wait.
	/// </summary>
	IEnumerator Clearme( GameObject obj , int n ){
		ball_ ball = obj.GetComponent<ball_>();
		yield return new WaitForSeconds(0.1f*n);
		if( ball != null ){
			CheckMatch( ball );
		}
	}
	public void item_RainBow(){
		// With WantBall and every remaining guide set to rainbow, each tap matches until the group
		// ends.
		WantBall = balltype.ball_itemRainBow;
		con.UI_._BallNow.sprite2D = con.gen.ImageBall[ (int)WantBall ];
		for( int n = 0 ; n < con.UI_.ballGuideList.Count ; n++ ){
			con.UI_.initGuide( con.UI_.ballGuideList[n] , balltype.ball_itemRainBow );
		}
	}

	public void shakecam( float time ){
		CAM.gameObject.transform.position = poststanCam;
		iTween.ShakePosition( CAM.gameObject , Vector3.one*0.2f , time );
	}

	void readDataRound() {
		RoundDataList.Clear();

		TextAsset textAsset = (TextAsset)Resources.Load("round");
		string[] lines = textAsset.text.Split('\n');

		for (int i = 1; i < lines.Length; i++) {
			RoundData _rd = new RoundData();
			
			string[] data = lines[i].Split(',');
			_rd.CountBall = System.Convert.ToInt32(data[0]);
			_rd.ColorBall = System.Convert.ToInt32(data[1]);
			_rd.OBS_per	  = System.Convert.ToInt32(data[2]);
			_rd.ITEM_per  = System.Convert.ToInt32(data[3]);
			_rd.ICE_per	  = System.Convert.ToInt32(data[4]);

			int repeat  = System.Convert.ToInt32(data[5]);
			for( int n = 0 ; n < repeat ; n++ ){
				RoundDataList.Add( _rd );
			}
		}
	}
}
