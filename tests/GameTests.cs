/*
 * Xunit tests that build the game scene with Program.Begin and drive it through Program.Run text
 * commands ("press", "wait", "tap", "key", "land", "bounce", "click"), then check the static
 * fields of the controller, mission, GUI and inventory classes. These statics outlive a test, so
 * Open resets them before each scene is built, and parallel runs are turned off so no two tests
 * share them at once. Most tests call Play first: open the scene, start a game, unpause, and wait
 * for the first group. Missions and Extra then set up active missions or extra balls, so single
 * rules can be checked in isolation.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>
/// Each test builds the scene the start builds and drives it with the start's commands.
/// </summary>
public class GameTests {

	// A new session: the scene loads the tables and waits for play.
	static void Open(){
		// Each static list or flag is cleared before Program.Begin builds the scene again, so
		// nothing left over from the last test leaks into this one.
		CONTROLLER_.dataLoaded = false;
		GenBall.ListBall.Clear();
		CONTROLLER_.ExtraList.Clear();
		UIItemSlot.draggedItem = null;
		Time.timeScale = 1;
		// A fixed seed makes the random colours, missions and background repeat from run to run,
		// so the asserted values stay stable.
		Random.seed = 7;
		// Zero sends a death straight to the dead page. Tests that set it to 100 get the
		// RebornPage offer instead.
		GameState_.isChangeRandomAsdEndPer = 0;
		Program.Begin();
	}
	// A new game, running, with its first group of three balls thrown.
	static void Play(){
		Open();
		// Two seconds is enough for the guide to pass and the balls to be thrown. At half a second
		// the group test still finds no balls.
		Do( "press Onplay", "press unpause", "wait 2" );
	}
	static void Do( params string[] commands ){
		// Any command that returns non-null fails the test at once.
		foreach( string c in commands ) Assert.Null( Program.Run( c ) );
	}
	static ball_ Ball( int n ){ return Program.Balls()[n].GetComponent<ball_>(); }
	/// <summary>
	/// Gives -1 if no ball has the wanted type.
	/// </summary>
	static int Wanted(){ return System.Array.FindIndex( Program.Balls(), b => b.GetComponent<ball_>()._BallType == CONTROLLER_.WantBall ); }
	/// <summary>
	/// Drops the first five characters, so ball_red gives "red" for keys such as "kill_red".
	/// </summary>
	static string Colour( balltype bt ){ return bt.ToString().Substring( 5 ); }
	static int Banners(){ return Host.scene.Count( g => g.GetComponent<_missionfinish>() != null ); }
	static GameObject Find( string name ){ return Host.scene.Find( g => g.name == name ); }
	static GUI_ Gui(){ return CONTROLLER_.con.UI_; }
	static string Page(){ return OpenPage_.op.page == null ? null : OpenPage_.op.page.name; }

	// Active missions as selectMission leaves them: counters cleared, then checked once.
	static void Missions( params string[] keys ){
		mission_.mission.ClearDataMission();
		mission_.MissionActiveList.Clear();
		foreach( string k in keys ){
			string[] kv = k.Split( ' ' );
			// "round 9" becomes key "round" with value 9. A key with no number, such as
			// "use_clear", gets value 1. The whole string is kept as the description.
			mission_.MissionActiveList.Add( new MissionData { _key = kv[0], _value = kv.Length > 1 ? int.Parse( kv[1] ) : 1, _description = k } );
		}
		mission_.mission.CheckEvent();
	}
	static bool[] Finished(){ return mission_.MissionActiveList.Select( m => m._finish ).ToArray(); }
	// An extra ball as GenBall throws them; gives its number in the printed list.
	static string Extra( balltype bt, BallCase bc ){
		// The new ball is expected to be the last one in Program.Balls, so its index is Length -
		// 1.
		CONTROLLER_.ExtraList.Add( CONTROLLER_.con.gen._genball( bc, bt ) );
		return ( Program.Balls().Length - 1 ).ToString();
	}
	/// <summary>
	/// Each "land 0" costs one life, as the floor test shows, so the loop ends with Live at zero.
	/// </summary>
	static void Die(){ while( CONTROLLER_.Live > 0 ) Do( "land 0" ); }

	[Fact]
	public void SceneStartLoadsTablesAndWaitsForPlay(){
		Open();
		Do( "wait 2" );
		Assert.Equal( 9, CONTROLLER_.RoundDataList.Count );
		Assert.Equal( 30, mission_.MissionDataList.Count );
		Assert.False( CONTROLLER_.playing );
		Assert.Empty( Program.Balls() );
	}

	[Fact]
	public void NewGameBeginsPausedWithThreeMissionsOnTheBoard(){
		Open();
		_AsdFuntion.ads.ShowAdmob( true );
		Do( "press Onplay" );
		// Starting a game hides the banner that was turned on just before.
		Assert.False( _AsdFuntion.ads.banner );
		Assert.Equal( 0, Time.timeScale );
		Assert.Equal( "PausePage", Page() );
		// A new game is round 1, with 0 points and 3 lives.
		Assert.Equal( new[]{ 1, 0, 3 }, new[]{ CONTROLLER_.Round, CONTROLLER_.Point, CONTROLLER_.Live } );
		Assert.Equal( new[]{ missiontype.easy, missiontype.normal, missiontype.hard }, mission_.MissionActiveList.Select( m => m._missiontype ) );
		board_loadmission board = OpenPage_.op.Pages[0].GetComponent<board_loadmission>();
		Assert.Equal( mission_.MissionActiveList.Select( m => m._description ), board._uitextData.Select( l => l.text ) );
		Do( "press unpause" );
		Assert.Equal( 1, Time.timeScale );
		Do( "press pause" );
		Assert.Equal( 0, Time.timeScale );
	}

	[Fact]
	public void GroupShowsGuideThenWantedColourThenThrowsBallsAndClosesTheGate(){
		Open();
		Do( "press Onplay", "press unpause", "wait 0.5" );
		Assert.Equal( 3, Gui().ballGuideList.Count );
		Assert.Null( Gui()._BallNow.sprite2D );
		Assert.Empty( Program.Balls() );
		Assert.Equal( "OUT_", Gui()._LOSTER.playing );
		Do( "wait 1" );
		Assert.Equal( CONTROLLER_.BallListNow[0], CONTROLLER_.WantBall );
		Assert.Equal( CONTROLLER_.BallListNow, Program.Balls().Select( b => b.GetComponent<ball_>()._BallType ) );
		// The first round throws only the first two balltype values.
		Assert.All( Program.Balls(), b => Assert.True( (int)b.GetComponent<ball_>()._BallType < 2 ) );
		Assert.Equal( "IN_", Gui()._LOSTER.playing );
		Assert.True( Gui()._LOSTERcollision2d[0].enabled );
	}

	[Fact]
	public void TapScoresTheWantedColourAndIgnoresNothingAndNonBalls(){
		Play();
		// Taps away from every ball leave all three in play.
		Do( "tap 100 100", "tap 0 -5" );
		Assert.Equal( 3, Program.Balls().Length );
		Do( "tap " + Wanted() );
		Assert.Equal( 2, Program.Balls().Length );
		Assert.Equal( 20, CONTROLLER_.Point );
		Do( "tap " + Wanted() );
		// The first wanted tap scores 20 and the second adds 30, which gives 50 and the text "50".
		Assert.Equal( 50, CONTROLLER_.Point );
		Assert.Equal( "50", Gui()._Point.text );
	}

	[Fact]
	public void WrongColourCutsTheComboAndRainbowMatchesAny(){
		Play();
		Ball( 0 )._BallType = balltype.ball_red;
		Do( "tap 0" );
		// A wrong colour still scores 10 but cuts the combo.
		Assert.Equal( 10, CONTROLLER_.Point );
		Assert.False( CONTROLLER_.ComboContinue );
		// Key D makes rainbow the wanted type. A later tap on ball 0 then adds 20, taking 10 to
		// 30.
		Do( "key D", "tap 0" );
		Assert.Equal( balltype.ball_itemRainBow, CONTROLLER_.WantBall );
		Assert.Equal( 30, CONTROLLER_.Point );
	}

	[Fact]
	public void ClearedGroupStartsTheNextRoundAndCountsPerfectOnlyWithoutACut(){
		Play();
		while( CONTROLLER_.Round == 1 ) Do( "tap " + Wanted() );
		Assert.Equal( 1, mission_.Perfect );
		Do( "wait 2" );
		Assert.Equal( 3, Program.Balls().Length );
		Ball( 0 )._BallType = balltype.ball_red;
		Do( "tap 0" );
		while( CONTROLLER_.Round == 2 ) Do( "tap " + Wanted() );
		// Round 2 had a wrong-colour tap, so Perfect stays at 1.
		Assert.Equal( 1, mission_.Perfect );
	}

	[Fact]
	public void IceTakesTwoTaps(){
		Play();
		int n = Wanted();
		Ball( n ).AddICE();
		// The first tap only breaks the ice: no ball leaves and no points are scored.
		Do( "tap " + n );
		Assert.Equal( 3, Program.Balls().Length );
		Assert.True( Ball( n ).ICE == null );
		Assert.Equal( 0, CONTROLLER_.Point );
		Do( "tap " + n );
		Assert.Equal( 2, Program.Balls().Length );
	}

	[Fact]
	public void ItemsWorkByTapAndByKeysAndABombTakesAllLives(){
		Play();
		Do( "key S" );
		Assert.All( Program.Balls(), b => Assert.True( b.rigidbody2D.isKinematic ) );
		// The slow effect keeps the balls kinematic until just past five seconds.
		Do( "wait 5.1" );
		Assert.All( Program.Balls(), b => Assert.False( b.rigidbody2D.isKinematic ) );
		Missions( "use_clear", "use_rainbow", "use_slow" );
		Do( "tap " + Extra( balltype.ball_itemSlow, BallCase.ball_Item ) );
		Assert.All( Program.Balls(), b => Assert.True( b.rigidbody2D.isKinematic ) );
		Do( "tap " + Extra( balltype.ball_itemRainBow, BallCase.ball_Item ) );
		Assert.Equal( balltype.ball_itemRainBow, CONTROLLER_.WantBall );
		Do( "tap " + Extra( balltype.ball_AutoClear, BallCase.ball_Item ), "wait 0.5" );
		Assert.Equal( 2, CONTROLLER_.Round );
		Assert.Equal( new[]{ true, true, true }, Finished() );
		Do( "wait 2", "key A", "wait 0.5" );
		Assert.Equal( 3, CONTROLLER_.Round );
		Do( "wait 2" );
		// A bomb tapped as an obstacle takes every life at once.
		Do( "tap " + Extra( balltype.ball_Boom, BallCase.ball_Obs ) );
		Assert.Equal( 0, CONTROLLER_.Live );
		Assert.True( CONTROLLER_.dead );
	}

	[Fact]
	public void FloorBouncesTwiceAndTheDeadlineCostsALifeForNormalBallsOnly(){
		Play();
		Do( "bounce 0", "bounce 0", "bounce 0" );
		Assert.Equal( 3, Ball( 0 ).Jump );
		// Each bounce multiplies speed by 0.8, so three bounces give 500 × 0.512 = 256.
		Assert.Equal( 500*0.8f*0.8f*0.8f, Ball( 0 ).speed, 3 );
		Do( "land " + Extra( balltype.ball_Boom, BallCase.ball_Obs ) );
		// The bomb that landed is gone and no life is lost, so the count is back to 3.
		Assert.Equal( 3, Program.Balls().Length );
		Assert.Equal( 3, CONTROLLER_.Live );
		Do( "land 0" );
		Assert.Equal( 2, CONTROLLER_.Live );
		Assert.False( CONTROLLER_.ComboContinue );
		// The third life icon turns black.
		Assert.Equal( Color.black, Gui()._Lives[2].color );
		// A ball that lands while the auto-clear waits its turn is not scored as well.
		int point = CONTROLLER_.Point;
		Do( "key A", "land 1", "wait 0.5" );
		// The auto-clear advances the round and adds 10, while the landed ball costs a life, so
		// Live drops from 2 to 1.
		Assert.Equal( new[]{ 2, point + 10, 1 }, new[]{ CONTROLLER_.Round, CONTROLLER_.Point, CONTROLLER_.Live } );
	}

	[Fact]
	public void DeathWithoutTheOfferGivesTheMissionBonusAndTheDeadPage(){
		Play();
		Missions( "round 9", "round 9", "round 9" );
		mission_.MissionActiveList[0]._finish = mission_.MissionActiveList[2]._finish = true;
		CONTROLLER_.Point = 1000;
		Die();
		// With two of the three missions marked finished, 1000 points become 1400 at death.
		Assert.Equal( 1400, CONTROLLER_.Point );
		Assert.NotEqual( "DeadPage", Page() );
		// The dead page appears about one second after death.
		Do( "wait 1.1" );
		Assert.Equal( "DeadPage", Page() );
		Assert.Equal( 1400, GameState_.Point );
	}

	[Fact]
	public void DecliningTheRebornOfferEndsTheGame(){
		Play();
		GameState_.isChangeRandomAsdEndPer = 100;
		Die();
		Assert.Equal( "RebornPage", Page() );
		Assert.Equal( 0, Time.timeScale );
		Do( "press closeBonusAds", "wait 1.1" );
		Assert.Equal( "DeadPage", Page() );
		Assert.False( CONTROLLER_.playing );
	}

	[Fact]
	public void RebornRewardGivesALifeAndClearsTheBalls(){
		Play();
		GameState_.isChangeRandomAsdEndPer = 100;
		Do( "land 0", "land 0" );
		int round = CONTROLLER_.Round;
		// Key Z grants the reborn reward: one life, play goes on, and no page stays open.
		Do( "land 0", "key Z" );
		Assert.Equal( 1, CONTROLLER_.Live );
		Assert.True( CONTROLLER_.playing );
		Assert.Null( Page() );
		Do( "wait 0.5" );
		// The balls are cleared, so the next round starts half a second later.
		Assert.Equal( round + 1, CONTROLLER_.Round );
	}

	[Fact]
	public void TapMissionsFinishOnceEach(){
		Play();
		balltype first = CONTROLLER_.WantBall;
		Ball( 0 ).AddICE();
		Do( "bounce 1" );
		Missions( "kill_sum 3", "kill_" + Colour( first ), "match_" + Colour( first ), "hit_ice", "from_ground", "perfect" );
		while( CONTROLLER_.Round == 1 ) Do( "tap " + Wanted() );
		Assert.All( Finished(), Assert.True );
		mission_.mission.CheckEvent();
		// One banner is shown per finished mission. They are gone after four seconds, and Space
		// brings one back.
		Assert.Equal( 6, Banners() );
		Do( "wait 4" );
		Assert.Equal( 0, Banners() );
		Do( "key Space" );
		Assert.Equal( 1, Banners() );
	}

	[Fact]
	public void RoundScoreAndThreeOfAColourInARow(){
		Play();
		Missions( "round 2", "score 40", "three_balls" );
		Ball( 0 )._BallType = balltype.ball_red;
		Ball( 1 )._BallType = Ball( 2 )._BallType = balltype.ball_blue;
		// Tapping index 0 three times clears the group. That finishes "round 2", but the red tap
		// breaks the blue run and 40 points is not reached yet.
		Do( "tap 0", "tap 0", "tap 0" );
		Assert.Equal( new[]{ true, false, false }, Finished() );
		Do( "wait 2" );
		Ball( 0 )._BallType = balltype.ball_blue;
		Do( "tap 0" );
		Assert.Equal( new[]{ true, true, true }, Finished() );
	}

	[Fact]
	public void TimeMissionsFinishOnlyWithoutAHitOrABounce(){
		Play();
		Missions( "stay 1", "life 1", "no_ground 1" );
		Do( "bounce 0", "land 1", "wait 1.1" );
		// "stay" finishes despite the bounce and the landing. "life" fails on the lost life and
		// "no_ground" fails on the bounce.
		Assert.Equal( new[]{ true, false, false }, Finished() );
		Missions( "life 1", "no_ground 1" );
		Do( "wait 1.1" );
		Assert.Equal( new[]{ true, true }, Finished() );
	}

	[Fact]
	public void NoMissionsFinishOnlyAtDeathAndOnlyWhenKept(){
		Play();
		Missions( "no_items", "no_deadobs", "no_slow", "no_rainbow", "no_clear" );
		Do( "tap " + Extra( balltype.ball_itemSlow, BallCase.ball_Item ), "wait 5" );
		Assert.All( Finished(), Assert.False );
		Die();
		// Using slow fails no_items and no_slow. The other three hold and finish only at death.
		Assert.Equal( new[]{ false, true, false, true, true }, Finished() );
	}

	[Fact]
	public void ReplayStartsAtOnceHomeWaitsAndReviewShowsTheScore(){
		Play();
		// Replay during a game restarts it at once. After Home, the game waits for Onplay.
		Do( "tap " + Wanted(), "press Replay", "wait 0.1" );
		Assert.Equal( 1, CONTROLLER_.Round );
		Assert.True( CONTROLLER_.playing );
		Assert.Equal( "PausePage", Page() );
		Do( "press Home", "press Replay", "wait 0.1" );
		Assert.False( CONTROLLER_.playing );
		Do( "press Onplay", "press unpause", "wait 2" );
		Do( "tap " + Wanted(), "press openReview" );
		Assert.Equal( "DeadPage", Page() );
		Assert.Equal( 20, GameState_.Point );
	}

	[Fact]
	public void RoundTableRepeatsRowsAndKeepsTheLast(){
		Open();
		// Repeated table rows share one object, so Same holds for rows 0 and 1 but not for rows 1
		// and 2.
		Assert.Same( CONTROLLER_.RoundDataList[0], CONTROLLER_.RoundDataList[1] );
		Assert.NotSame( CONTROLLER_.RoundDataList[1], CONTROLLER_.RoundDataList[2] );
		Do( "press Onplay" );
		CONTROLLER_.Round = 20;
		CONTROLLER_.con.gen.Groupgenball();
		// Round 20 is past the table, so the last row, index 8, sets the ball count.
		Assert.Equal( CONTROLLER_.RoundDataList[8].CountBall, CONTROLLER_.BallListNow.Count );
	}

	[Fact]
	public void MissionSelectionTakesThreeDistinctKeys(){
		Open();
		Do( "press Onplay" );
		for( int n = 0 ; n < 30 ; n++ ){
			mission_.mission.selectMission();
			Assert.Equal( 3, mission_.MissionActiveList.Select( m => m._key ).Distinct().Count() );
		}
		Assert.DoesNotContain( mission_.MissionDataList, m => m._finish );
	}

	[Fact]
	public void BackgroundIsOneOfTheImages(){
		Open();
		Assert.StartsWith( "bg", Find( "Background" ).GetComponent<SpriteRenderer>().sprite.name );
	}

	[Fact]
	public void ArcPreviewStaysRealAndTheFlightLandsAtTheTarget(){
		Open();
		Do( "key S", "key S" );
		LineRenderer line = Find( "Thrower" ).GetComponent<LineRenderer>();
		Assert.All( line.points, p => Assert.False( float.IsNaN( p.y ) ) );
		// The twentieth preview point ends at y -3, and the thrown flight lands at (0, -3).
		Assert.Equal( -3, line.points[19].y, 2 );
		Do( "key A", "wait 1" );
		Vector3 end = Find( "Thrower" ).transform.position;
		Assert.Equal( 0, end.x, 1 );
		Assert.Equal( -3, end.y, 1 );
	}

	[Fact]
	public void InventoryEquipsAtStartAndSlotsSwapByClick(){
		// Console output is captured only while Open runs, so the inventory message can be
		// checked.
		System.IO.TextWriter console = System.Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		System.Console.SetOut( log );
		Open();
		System.Console.SetOut( console );
		Assert.Contains( "item ID of 9", log.ToString() );
		InvEquipment equipment = Find( "Model" ).GetComponent<InvEquipment>();
		Assert.Equal( "Sword", equipment.GetItem( InvBaseItem.Slot.Weapon ).baseItem.name );
		Assert.Equal( "SwordModel", Host.scene.Single( g => g.transform.parent == Find( "pointWeapon" ).transform ).name );
		Do( "click slotWeapon", "click slotShield" );
		// After the two clicks the sword is held, and the weapon slot and its model are empty.
		Assert.Equal( "Sword", UIItemSlot.draggedItem.baseItem.name );
		Assert.Null( equipment.GetItem( InvBaseItem.Slot.Weapon ) );
		Assert.DoesNotContain( Host.scene, g => g.transform.parent == Find( "pointWeapon" ).transform );
		Do( "click storage2" );
		Assert.Null( UIItemSlot.draggedItem );
		Assert.Equal( "Sword", Find( "Storage" ).GetComponent<UIItemStorage>().GetItem( 2 ).baseItem.name );
		Do( "click random" );
		// Clicking "random" puts a new object under an attachment point.
		Assert.Contains( Host.scene, g => g.transform.parent != null && g.transform.parent.GetComponent<InvAttachmentPoint>() != null );
	}
}
