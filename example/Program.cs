// The start: plays the engine's part. It builds level 1 as the editor scene was set up (sprites and
// clips are blank placeholders), runs frames, hands in the commands read from standard input (taps, keys,
// contacts, button presses) and prints what the screen would show.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Keeps the scene parts that State reads, all set by Build. Begin must run before Run or State,
/// because these fields stay null until the builder has run, and a reload of level 1 replaces them.
/// </summary>
public static class Program {

	/// <summary>
	/// Seconds per frame; every frame the program runs is this long.
	/// </summary>
	public const float Step = 1f/30;

	/// <summary>
	/// Kept by Build so State can read them without searching the scene.
	/// </summary>
	static GUI_ gui;
	static OpenPage_ pages;
	static board_loadmission board;
	static AudioSource audio;
	static SpriteRenderer background;
	static textpro thrower;
	static InvEquipment equipment;
	static UIItemStorage storage;
	static BoxCollider2D floor, deadline;

	public static void Main(){
		// Makes number parsing and printing use '.', so "wait 0.5" reads as half a second and
		// positions print as (1.50, -3.00) on any machine locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Begin();
		// Shows the state once before any command, right after the first frame.
		Console.WriteLine( State() );
		string line;
		while( ( line = Console.ReadLine() ) != null ){
			// Skips blank lines. Split would give an empty word array for them, and w[0] in Run
			// would throw.
			if( line.Trim().Length == 0 ) continue;
			string error = Run( line );
			// Prints either the error line from Run or the full state after the command.
			Console.WriteLine( error ?? State() );
		}
	}

	/// <summary>Registers the scene as level 1, loads it and runs its first frame.</summary>
	public static void Begin(){
		// Load destroys every scene object and then calls Build, so the builder has to be
		// registered first.
		Host.levels[1] = Build;
		Host.Load( 1 );
		// The first frame runs Start on every enabled behaviour on an active object, which sets
		// statics such as OpenPage_.op and Sound_.sound before the first State.
		Host.Frame( Step );
	}

	/// <summary>Runs one command; gives the line to print when it can't, else null.</summary>
	public static string Run( string command ){
		// Empty entries are dropped, so "tap   2" still gives two words.
		string[] w = command.Trim().Split( ' ', StringSplitOptions.RemoveEmptyEntries );
		float x, y;
		GameObject[] balls = Balls();
		// Resolves a ball for any two-word command whose second word is a valid index into
		// Balls(). With three balls, "tap 1" gives balls[1], while "tap 5" or "tap x" gives null.
		GameObject ball = w.Length == 2 && int.TryParse( w[1], out int n ) && n >= 0 && n < balls.Length ? balls[n] : null;
		switch( w[0] ){
		case "wait":
			if( w.Length != 2 || !float.TryParse( w[1], out float seconds ) ) return "usage: wait SECONDS";
			// Starting at half a step rounds the time to the nearest whole frame count. For
			// example, "wait 1" runs frames for t = 1/60, 3/60 … 59/60, which is 30 frames, and
			// "wait 0.05" runs 1 frame. The return skips the extra frame below.
			for( float t = Step/2 ; t < seconds ; t += Step ) Host.Frame( Step );
			return null;
		case "tap":
			// Three words are read as a world point; "tap 2" presses at ball 2's position. Press
			// only sets input flags. The frame run after the switch lets the raycast script see
			// them, and that frame also clears them.
			if( w.Length == 3 && float.TryParse( w[1], out x ) && float.TryParse( w[2], out y ) ) Host.Press( new Vector3( x, y, 0 ) );
			else if( ball != null ) Host.Press( ball.transform.position );
			else return "no such ball: " + command;
			break;
		case "land":
		case "bounce":
			if( ball == null ) return "no such ball: " + command;
			// Imitates a contact. Every component on the ball that has OnTriggerEnter2D gets the
			// deadline collider for "land" or the floor collider for "bounce", including
			// CollisionCheck2D_, which stores it and sends "hit".
			ball.SendMessage( "OnTriggerEnter2D", w[0] == "land" ? deadline : floor );
			break;
		case "key":
			// The name has to match a KeyCode member exactly, since this parse is case-sensitive.
			if( w.Length != 2 || !Enum.TryParse( w[1], out KeyCode key ) ) return "no such key: " + command;
			Host.Press( key );
			break;
		case "press":
			MethodInfo m = w.Length == 2 ? typeof( GUI_ ).GetMethod( w[1] ) : null;
			// Only public methods without parameters are accepted, because EventDelegate.Execute
			// binds the method as an Action.
			if( m == null || m.GetParameters().Length > 0 ) return "no such button: " + command;
			new EventDelegate( gui, w[1] ).Execute();
			break;
		case "click":
			// Takes the first scene object with that exact name. For example, "click storage0"
			// sends OnClick to storage slot 0, which swaps the item in hand with that slot's item.
			GameObject o = w.Length == 2 ? Host.scene.Find( g => g.name == w[1] ) : null;
			if( o == null ) return "no such object: " + command;
			o.SendMessage( "OnClick" );
			break;
		default:
			return "unknown command: " + command;
		}
		// Every command that succeeds, apart from wait, runs one frame so its effect is processed
		// and the input flags are cleared.
		Host.Frame( Step );
		return null;
	}

	/// <summary>The balls in play: the normal ones, then the bombs and items.</summary>
	public static GameObject[] Balls(){
		// Destroyed balls compare equal to null and are dropped, so the indices used by commands
		// and by State shift when a ball goes.
		return GenBall.ListBall.Concat( CONTROLLER_.ExtraList ).Where( b => b != null ).ToArray();
	}

	public static string State(){
		string s = "time scale " + Time.timeScale + " | page " + ( pages.page == null ? "none" : pages.page.name ) + " | banner " + ( _AsdFuntion.ads.banner ? "on" : "off" ) + "\n";
		// A life prints '#' when its texture's red channel is above zero; a black texture prints
		// '-'.
		s += "round " + gui._Round.text + " | points " + gui._Point.text + " | lives " + CONTROLLER_.Live + " [" + string.Concat( gui._Lives.Select( l => l.color.r > 0 ? "#" : "-" ) ) + "]\n";
		// Shows "-" for the wanted ball while BallNow has no sprite.
		s += "want " + ( gui._BallNow.sprite2D == null ? "-" : CONTROLLER_.WantBall.ToString() ) + " | guide " + string.Join( " ", gui.ballGuideList.Select( g => g.GetComponent<guide_>().bt ) ) + "\n";
		GameObject[] balls = Balls();
		for( int n = 0 ; n < balls.Length ; n++ ){
			ball_ b = balls[n].GetComponent<ball_>();
			s += "ball " + n + ": " + b._BallType + " " + b._BallCase + ( b.ICE != null ? " ice" : "" ) + " at " + V( b.transform.position ) + ( b.rigi2d.isKinematic ? " frozen" : "" ) + ( b.Jump > 0 ? " bounced " + b.Jump : "" ) + "\n";
		}
		foreach( MissionData md in mission_.MissionActiveList ) s += "mission " + md._key + " " + md._value + " \"" + md._description + "\"" + ( md._finish ? " finished" : "" ) + "\n";
		// A mission line gets "(done)" when its tick object is active. The ticks have no parent,
		// so only their own flag counts.
		s += "board " + string.Join( " | ", board._uitextData.Select( ( l, i ) => l.text + ( board._uitextImage[i].gameObject.activeInHierarchy ? " (done)" : "" ) ) ) + "\n";
		s += "banners " + Host.scene.Count( g => g.GetComponent<_missionfinish>() != null ) + " | sounds " + string.Join( " ", audio.played.Select( c => c.name ) ) + "\n";
		// Clearing here makes each State list only the clips played since the previous one.
		audio.played.Clear();
		s += "background " + ( background.sprite == null ? "-" : background.sprite.name ) + " | gate " + gui._LOSTER.playing + " | thrower " + V( thrower.transform.position );
		LineRenderer line = thrower.GetComponent<LineRenderer>();
		// Shows only the first and last points of the aiming line.
		s += " | line " + ( line.points.Count > 0 ? V( line.points[0] ) + " to " + V( line.points[line.points.Count - 1] ) : "-" ) + "\n";
		// Lists every Slot value, None included, in enum order.
		s += "equipment " + string.Join( " ", Enum.GetValues<InvBaseItem.Slot>().Select( slot => slot + "=" + Item( equipment.GetItem( slot ) ) ) );
		s += " | storage " + string.Join( " ", storage.items.Select( Item ) ) + " | hand " + Item( UIItemSlot.draggedItem );
		// Each object whose parent has an InvAttachmentPoint prints as parent name = object name.
		return s + " | attached " + string.Join( " ", Host.scene.Where( g => g.transform.parent != null && g.transform.parent.GetComponent<InvAttachmentPoint>() != null ).Select( g => g.transform.parent.gameObject.name + "=" + g.name ) );
	}

	/// <summary>
	/// Prints x and y to two decimals and drops z.
	/// </summary>
	static string V( Vector3 v ){ return string.Format( "({0:0.00}, {1:0.00})", v.x, v.y ); }
	static string Item( InvGameItem i ){ return i == null ? "-" : i.baseItem.name + "(" + i.quality + "," + i.itemLevel + ")"; }

	static T Add<T>( string name, float x = 0, float y = 0 ) where T : Component, new() {
		GameObject g = new GameObject( name );
		g.transform.position = new Vector3( x, y, 0 );
		// Every GameObject already has a Transform from its constructor, so Add<Transform> returns
		// that Transform instead of adding a second one.
		return g.GetComponent<T>() ?? g.AddComponent<T>();
	}
	/// <summary>
	/// Takes the new object out of the scene so it gets no frames; copies made from it enter the
	/// scene.
	/// </summary>
	static GameObject Prefab( string name ){ return Host.Prefab( new GameObject( name ) ); }
	static Sprite Art( string name ){ return new Sprite { name = name }; }

	/// <summary>Level 1 as the scene was set up in the editor.</summary>
	public static void Build(){
		Camera cam = Add<Camera>( "Camera", 0, 0 );
		// Moves the camera back to z = -10 while keeping it centred at x = 0, y = 0.
		cam.transform.position = new Vector3( 0, 0, -10 );

		gui = Add<GUI_>( "GUI" );
		gui._Round = Add<UILabel>( "Round" );
		gui._Point = Add<UILabel>( "Point" );
		gui._Lives = new UITexture[]{ Add<UITexture>( "Live1", -2, 5 ), Add<UITexture>( "Live2", -1, 5 ), Add<UITexture>( "Live3", 0, 5 ) };
		gui._BallNow = Add<UI2DSprite>( "BallNow", 0, 4 );
		gui._grid = Add<UIGrid>( "GuideGrid", 2, 4 );
		gui._gridMission = Add<UIGrid>( "MissionGrid" );
		gui._postTranGen = Add<Transform>( "GuideStart", 2, 4 );
		gui._ItemSpinShow = Add<Animation>( "ItemSpin" );
		gui._ItemSpinShowImage = Add<UI2DSprite>( "ItemSpinImage" );
		gui._LOSTER = Add<Animation>( "Gate" );
		gui._LOSTERcollision2d = new BoxCollider2D[]{ Add<BoxCollider2D>( "GateLeft", -5, 3 ), Add<BoxCollider2D>( "GateRight", 5, 3 ) };
		gui._prefabsGuide = Prefab( "Guide" );
		gui._prefabsGuide.AddComponent<UI2DSprite>();
		gui._prefabsGuide.AddComponent<guide_>();
		// The tween on the guide is disabled from the start.
		gui._prefabsGuide.AddComponent<TweenRotation>().enabled = false;
		gui._prefabsMissionFinish = Prefab( "MissionBanner" );
		gui._prefabsMissionFinish.AddComponent<_missionfinish>().text_ = gui._prefabsMissionFinish.AddComponent<UILabel>();

		GenBall gen = Add<GenBall>( "GenBall" );
		gen.postgen = new Transform[]{ Add<Transform>( "GenLeft", -3, 0 ), Add<Transform>( "GenRight", 3, 0 ) };
		// One sprite per balltype name, in enum order, so (int)balltype indexes it: ten sprites,
		// from ball_purple to ball_itemSlow.
		gen.ImageBall = Enum.GetNames<balltype>().Select( Art ).ToArray();
		GameObject ball = gen.prefabs_ball = Prefab( "Ball" );
		ball.tag = "ball";
		ball_ b = ball.AddComponent<ball_>();
		b.rigi2d = ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<BoxCollider2D>();
		b.c2c = ball.AddComponent<CollisionCheck2D_>();
		b.ImageSprite = ball.AddComponent<SpriteRenderer>();
		ball.AddComponent<TweenRotation>().enabled = false;
		b.speed = 500;
		b.speedSide = 100;
		gen.prefabs_ballICE_art = Prefab( "Ice" );
		// All nine effects share one prefab.
		gen.effect_ballexp = gen.effect_ballTopexp = gen.effect_ballIceexp = gen.effect_boomexp = gen.effect_Perfeatexp
			= gen.effect_Superexp = gen.effect_Missexp = gen.effect_Liveexp = gen.effect_itemexp = Prefab( "Effect" );

		Add<mission_>( "Mission" );

		pages = Add<OpenPage_>( "Pages" );
		pages.GamePlay = new GameObject( "GamePlay" );
		// The order has to match PageType (PausePage 0, RebornPage 1, DeadPage 2), because
		// OpenPage_ indexes Pages by (int)type.
		pages.Pages = new GameObject[]{ new GameObject( "PausePage" ), new GameObject( "RebornPage" ), new GameObject( "DeadPage" ) };
		// All pages start hidden, so State shows "page none" until one is opened.
		foreach( GameObject page in pages.Pages ) page.SetActive( false );
		board = pages.Pages[0].AddComponent<board_loadmission>();
		board._uitextData = new UILabel[]{ Add<UILabel>( "Mission1" ), Add<UILabel>( "Mission2" ), Add<UILabel>( "Mission3" ) };
		board._uitextImage = new UITexture[]{ Add<UITexture>( "Tick1" ), Add<UITexture>( "Tick2" ), Add<UITexture>( "Tick3" ) };
		// Ticks start hidden, so no mission shows "(done)" at first.
		foreach( UITexture tick in board._uitextImage ) tick.gameObject.SetActive( false );
		pages.Pages[1].AddComponent<_SpecialAds>();

		Sound_ sound = Add<Sound_>( "Sound" );
		audio = sound._source = sound.gameObject.AddComponent<AudioSource>();
		foreach( FieldInfo f in typeof( SoundList ).GetFields() ){
			// Each AudioClip field gets a clip named after the field without its 11-character
			// "_sound_Sfx_" prefix, so _sound_Sfx_hitball becomes "hitball". The array field fails
			// the type check and is filled on the next line.
			if( f.FieldType == typeof( AudioClip ) ) f.SetValue( sound._list, new AudioClip { name = f.Name.Substring( 11 ) } );
		}
		// Clips hitballMatch1 to hitballMatchN, with N = CONTROLLER_.ballcount, one per combo
		// level.
		sound._list._sound_Sfx_hitballMatch = Enumerable.Range( 1, CONTROLLER_.ballcount ).Select( n => new AudioClip { name = "hitballMatch" + n } ).ToArray();

		Add<_AsdFuntion>( "Ads" );
		btm_click bc = Add<btm_click>( "Buttons" );
		// This is what a new game runs to begin paused: gui.pause.
		bc.onPause = new EventDelegate( gui, "pause" );
		Raycast2D_MonitorClick_ ray = Add<Raycast2D_MonitorClick_>( "Raycast" );
		ray.CAM = cam;

		CONTROLLER_ con = Add<CONTROLLER_>( "Controller" );
		con.CAM = cam;
		con.UI_ = gui;
		con._bc = bc;
		con.gen = gen;
		con.ray2d_ = ray;

		// The floor sits at y = -5 and is tagged "jump"; the deadline sits at y = -7 and is tagged
		// "deadline". Both are 12 wide. "bounce" and "land" send these two colliders.
		floor = Add<BoxCollider2D>( "Floor", 0, -5 );
		floor.size = new Vector2( 12, 1 );
		floor.gameObject.tag = "jump";
		deadline = Add<BoxCollider2D>( "Deadline", 0, -7 );
		deadline.size = new Vector2( 12, 1 );
		deadline.gameObject.tag = "deadline";

		_changeBG bg = Add<_changeBG>( "Background" );
		// State reads the background sprite through this renderer.
		background = bg.spr = bg.gameObject.AddComponent<SpriteRenderer>();
		bg._bgimage = new Sprite[]{ Art( "bg1" ), Art( "bg2" ), Art( "bg3" ) };

		thrower = Add<textpro>( "Thrower", 2, -3 );
		thrower.gameObject.AddComponent<LineRenderer>();
		// Gravity is switched off for the thrower's body.
		thrower.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0;
		thrower.target = new GameObject( "Target" );
		thrower.target.transform.position = new Vector3( 0, -3, 0 );
		thrower.g = 9.8f;
		thrower.radius = 45;

		InvDatabase db = Add<InvDatabase>( "Database" );
		// IDs come from list position: 0 Sword, 1 Shield, 2 Axe, 3 Armor.
		db.items.Add( new InvBaseItem { name = "Sword", slot = InvBaseItem.Slot.Weapon, maxItemLevel = 10, attachment = Prefab( "SwordModel" ) } );
		db.items.Add( new InvBaseItem { name = "Shield", slot = InvBaseItem.Slot.Shield, maxItemLevel = 10, attachment = Prefab( "ShieldModel" ) } );
		db.items.Add( new InvBaseItem { name = "Axe", slot = InvBaseItem.Slot.Weapon, maxItemLevel = 20, attachment = Prefab( "AxeModel" ) } );
		db.items.Add( new InvBaseItem { name = "Armor", slot = InvBaseItem.Slot.Body, maxItemLevel = 20, attachment = Prefab( "ArmorModel" ) } );
		GameObject model = new GameObject( "Model" );
		equipment = model.AddComponent<InvEquipment>();
		// ID 9 has no entry among the four items, so FindByID gives null for it.
		model.AddComponent<EquipItems>().itemIDs = new int[]{ 0, 1, 9 };
		storage = Add<UIItemStorage>( "Storage" );
		// One UI slot for each storage entry, named storage0 to storage3 for the click command.
		for( int n = 0 ; n < storage.items.Length ; n++ ){
			UIStorageSlot slot = Add<UIStorageSlot>( "storage" + n );
			slot.storage = storage;
			slot.slot = n;
		}
		foreach( InvBaseItem.Slot s in Enum.GetValues<InvBaseItem.Slot>() ){
			InvAttachmentPoint point = Add<InvAttachmentPoint>( "point" + s );
			// The points must be children of the model, because InvEquipment.Replace finds them
			// through GetComponentsInChildren.
			point.transform.parent = model.transform;
			point.slot = s;
			UIEquipmentSlot slot = Add<UIEquipmentSlot>( "slot" + s );
			slot.equipment = equipment;
			slot.slot = s;
		}
		Add<EquipRandomItem>( "random" ).equipment = equipment;
	}
}
