/*
 * Drives the in-game HUD: guide icons showing the current group's ball order, the wanted-ball
 * display, the round, score and life counters, and the death and reborn flow. selectFirstBall pops
 * the front guide into CONTROLLER_.WantBall, so guides and spawned balls stay in the same order.
 * RefreshLive detects death and either offers the reborn page once or calls Dead. Dead adds
 * mission bonuses and reports the score after a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUI_ : MonoBehaviour {

	public List<GameObject> ballGuideList = new List<GameObject>() ;
	public GameObject _prefabsGuide;
	public GameObject _prefabsMissionFinish;
	public UIGrid	 _grid;
	public UIGrid	 _gridMission;
	public UILabel	_Round;
	public UILabel	_Point;
	public UITexture[] _Lives;
	public UI2DSprite _BallNow;
	public Transform _postTranGen;
	public Animation _ItemSpinShow;
	public Animation _LOSTER;
	public BoxCollider2D[] _LOSTERcollision2d;

	public UI2DSprite _ItemSpinShowImage;
	/// <summary>
	/// Set once a reborn offer has been made, so a later death in the same scene goes straight to
	/// Dead.
	/// </summary>
	bool isReborned = false;

	public void BallGuide(){
		_BallNow.sprite2D = null;
		DesAllGuide();

		for( int n = 0 ; n < CONTROLLER_.BallListNow.Count ; n++ ){
			StartCoroutine( genGuide( n ) );
		}
	}

	IEnumerator genGuide( int n ){
		// Guides appear 0.1 s apart and are skipped once play has stopped.
		yield return new WaitForSeconds(0.1f*n);
		if( CONTROLLER_.playing ){
			GameObject guide =  Instantiate( _prefabsGuide, _postTranGen.localPosition , Quaternion.identity) as GameObject;
			guide.transform.parent = _grid.transform;

			guide.transform.position = _postTranGen.position;
			guide.transform.localScale = Vector3.one;
		
			initGuide( guide , CONTROLLER_.BallListNow[n] );
			ballGuideList.Add( guide );
			_grid.repositionNow = true;
		}
	}

	public void initGuide( GameObject obj , balltype bt ){
		obj.GetComponent<UI2DSprite>().sprite2D = CONTROLLER_.con.gen.ImageBall[ (int)bt ];
		obj.GetComponent<guide_>().bt = bt;
		if( bt == balltype.ball_itemRainBow ){
			obj.GetComponent<TweenRotation>().enabled = true;
		}
	}
	public void DesAllGuide(){
		for( int n = 0 ; n < ballGuideList.Count ; n++ ){
			DesBallGuideme( ballGuideList[n] );
		}
		ballGuideList.Clear();
		_BallNow.sprite2D = null;
	}

	public void selectFirstBall(){
		if( ballGuideList.Count > 0 ){
			_BallNow.gameObject.transform.localScale = Vector3.one;
			iTween.ScaleFrom( _BallNow.gameObject , Vector3.zero , 0.4f );
			CONTROLLER_.con.gen._effect(CONTROLLER_.con.gen.effect_ballTopexp ,  _BallNow.gameObject.transform.position );

			CONTROLLER_.WantBall = ballGuideList[0].GetComponent<guide_>().bt;
			UI2DSprite ui2d = ballGuideList[0].GetComponent<UI2DSprite>();
			_BallNow.sprite2D = ui2d.sprite2D;

			// Removing the icon from the list before destroying it keeps index 0 pointing at the
			// next wanted type.
			ballGuideList.RemoveAt(0);
			DesBallGuideme( ui2d.gameObject );
			_grid.repositionNow = true;
		}else{
			_BallNow.sprite2D = null;
		}
	}

	void DesBallGuideme( GameObject obj ){
		Destroy( obj , 0.4f );
		// Detaching the icon at once takes it out of the grid layout while it shrinks for 0.4 s
		// before being destroyed.
		obj.transform.parent = null;
		iTween.ScaleTo( obj , Vector3.zero , 0.4f );
	}

	public void AddRound( int value ){
		CONTROLLER_.Round += value;
		_Round.text = CONTROLLER_.Round.ToString();
		mission_.mission.CheckEvent();
	}
	public void Addpoint( int Value ){
		CONTROLLER_.Point += Value ;
		// The format groups thousands, so 12345 shows as 12,345.
		_Point.text = CONTROLLER_.Point.ToString( "#,##0" );
		mission_.mission.CheckEvent();
	}

	public void RefreshLive( int Hit ){
		CONTROLLER_.Live += Hit;
		// All three icons go dark, then the first Live icons light up, so with Live 2 icons 0 and
		// 1 show white.
		for( int n = 0 ; n < 3 ; n++ ){
			_Lives[n].color = Color.black;
		}
		for( int n = 0 ; n < CONTROLLER_.Live ; n++ ){
			_Lives[n].color = Color.white;
		}

		if( Hit < 0  && CONTROLLER_.Live >= 0  ){
			// After a loss, index Live is the icon just lost: dropping from 3 to 2 plays the
			// effect on icon 2.
			Vector3 effectpost = _Lives[CONTROLLER_.Live].gameObject.transform.position;
			CONTROLLER_.con.gen._effect( CONTROLLER_.con.gen.effect_Liveexp , effectpost );
		}

		// The dead flag lets this branch run only once per fall to zero lives.
		if( !CONTROLLER_.dead && CONTROLLER_.Live <= 0 ){
			CONTROLLER_.dead = true;
			if(!this.isReborned && Random.Range( 0 , 100 ) < GameState_.isChangeRandomAsdEndPer ){
				this.isReborned = true;
				openBonusAds();
			}else{
				Dead();
			}
		}
	}

	void Dead(){
		CONTROLLER_.con.shakecam( 0 );
		Sound_.sound.Play( Sound_.sound._list._sound_Sfx_End );
		CONTROLLER_.dead = true;

		mission_.mission.CheckEvent();
		CONTROLLER_.playing = false;

		float bonus = 0;
		for( int n = 0 ; n < mission_.MissionActiveList.Count ; n++ ){
			if( mission_.MissionActiveList[n]._finish ){
				// Finished mission n adds 0.1+0.1n to the multiplier. With missions 0 and 2
				// finished it is 0.4, so 1000 points become 1400.
				bonus += 0.1f + 0.1f*n;
			}
		}
		int missionBonus = (int)( CONTROLLER_.Point*bonus );
		CONTROLLER_.Point += missionBonus;

		StartCoroutine( DeadCooldown() );
		DesAllGuide();
	}

	IEnumerator DeadCooldown(){
		// This uses scaled time, so the report waits while the game is paused.
		yield return new WaitForSeconds(1);
		GameState_.DeadEvent( CONTROLLER_.Point );
	}

	public void MissionFinish( string str ){
		Vector3 position = new Vector3( 0 , -250 , 0 );
		GameObject Missionfinish = Instantiate( _prefabsMissionFinish, Vector3.zero , Quaternion.identity) as GameObject;
		Missionfinish.transform.parent = _gridMission.transform;
		Missionfinish.transform.localPosition = position;
		Missionfinish.transform.localScale= Vector3.one;
		Missionfinish.GetComponent<_missionfinish>().text_.text = str;
		Missionfinish.GetComponent<_missionfinish>().grid_=_gridMission;
		_gridMission.repositionNow = true;
		Sound_.sound.Play( Sound_.sound._list._sound_Sfx_MissionFinish );
	}

	public void Onplay(){
		CONTROLLER_.con.play( true );
	}
	public void Replay(){
		unpause();
		Application.LoadLevel( 1 );
	}
	public void Home(){
		CONTROLLER_.dataLoaded = false;
	}
	public void pause(){
		// A zero time scale also holds every WaitForSeconds coroutine.
		Time.timeScale = 0;
	}
	public void unpause(){
		Time.timeScale = 1;
	}
	public void openBonusAds(){
		Time.timeScale = 0 ;
		OpenPage_.op.OpenPage(PageType.RebornPage  );
	}
	public void accBonusAds(){
	}
	public void closeBonusAds(){
		Time.timeScale = 1 ;
		Dead();
	}
	public void FinishBonusAds(){
		if( OpenPage_.op.page.GetComponent<_SpecialAds>() != null ){
		}
	}
	public void GetFinishBonusAds(){
		Time.timeScale = 1 ;
		// Reborn resumes with one life and freezes and clears the remaining balls. That empties
		// the group and spawns the next one without picking new missions.
		CONTROLLER_.Live = 1;
		CONTROLLER_.con.item_stop();
		CONTROLLER_.con.item_autoclear();
		CONTROLLER_.con.play(false);
	}
	public void openReview(){
		GameState_.Point = CONTROLLER_.Point;
		OpenPage_.op.OpenPage(PageType.DeadPage);
	}
	public void closeReview(){
		GameState_.Point = CONTROLLER_.Point;
		OpenPage_.op.OpenPage(PageType.DeadPage);
	}
}
