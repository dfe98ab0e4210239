/*
 * Loads missions from a tab-separated "mission" text resource, picks one easy, one normal and one
 * hard mission with distinct keys, and tracks gameplay counters that static Event_ methods raise.
 * Update advances three timers while CONTROLLER_.playing is true, and CheckEvent compares each
 * active mission's key with its counter. A met mission is marked through FinishMission, which
 * reports its description to the UI once. readMission must run before selectMission, because
 * selection indexes the difficulty lists it fills.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Tracks play counters for the three active missions and marks them finished. All state is static,
/// and ClearDataMission resets it for each new selection.
/// </summary>
public class mission_ : MonoBehaviour {
	/// <summary>
	/// Set to the component in Start; if several components exist, the last one to start is kept.
	/// </summary>
	public static mission_ mission ;

	//待消除 數量 次數
	//顏色
	public static int KeepBallSum_;
	/// <summary>
	/// Normal-ball hits per colour, indexed by the integer value of balltype; CheckEvent reads 0 to
	/// 5 as purple, pink, blue, green, orange, red.
	/// </summary>
	public static int[]KeepBall_= new int[6];  


	//使用道具次數
	public static int KeepItemSum_;
	public static int useitem_autoclear;
	public static int useitem_slow;
	public static int useitem_rainbow;

	//打落冰塊次數
	public static int breakIce;


	//落地後撞到球有幾個
	public static int KeepBallAfterHitGround;

	//連續打到同個顏色超過3個  算1次
	public static int KeepBall3MatchColor_;
	/// <summary>
	/// Length of the current same-colour run. A change of colour starts a new run of 1, and the run
	/// drops to 0 when it reaches 3.
	/// </summary>
	public static int Count3MatchColor=0;
	/// <summary>
	/// Colour of the current run, compared with each new normal ball in Event_ClickBall.
	/// </summary>
	public static balltype btTemp ;//暫存



	//操作時間
	public static float RunTimeGround=0.0f;
	/// <summary>
	/// Set from a "no_ground" mission's value by CheckEvent; at zero the first playing frame
	/// already reaches it and ends the timer.
	/// </summary>
	public static float RunTimeGroundMax=0.0f;
	/// <summary>
	/// Only set while the no-ground timer is running, so a hit after it ends is not recorded.
	/// </summary>
	public static bool  hitGround=false;//碰地
	public static bool  isRunTimeGroundFinish=false;

	public static float RunTime=0.0f;
	public static float RunTimeMax=0.0f;
	public static bool isRunTimeFinish=false;

	/// <summary>
	/// Counts play time until Event_hitLives sets isHitLive; reaching RunTimeFirstHitMax first sets
	/// isHitLiveFinish, which a "life" mission needs.
	/// </summary>
	public static float RunTimeFirstHit=0.0f;
	public static bool isHitLive=false;
	public static float RunTimeFirstHitMax=0.0f;
	public static bool isHitLiveFinish=false;


	public static int Perfect;

	/// <summary>
	/// Obstacle balls hit; "no_deadobs" needs this to stay zero.
	/// </summary>
	public static int KeepObs;
	/// <summary>
	/// Every parsed line in file order; the difficulty lists hold indexes into it.
	/// </summary>
	public static List<MissionData>  MissionDataList = new List<MissionData>();


	//mission
	public static List<MissionData>  MissionActiveList = new List<MissionData>();
	public static List<int> easymission = new List<int>();
	public static List<int> normalmission = new List<int>();
	public static List<int> hardmission = new List<int>();

	/// <summary>
	/// Per-colour matches from Event_ClickBallMatch, with the same colour indexes as KeepBall_.
	/// </summary>
	public static int[] MatchBall_= new int[6];  

	//start
	void Start () {
		mission = this;
	}

	/// <summary>
	/// Each line is split on tabs: column 0 is the key, column 1 the integer target, column 2 the
	/// difficulty word, column 3 the description. A line "kill_red\t10\teasy\t..." becomes key
	/// kill_red with target 10, and its line index goes into easymission. Every line needs four
	/// columns and an integer second column, or an index or format exception is thrown.
	/// </summary>
	public void readMission(){
		// Cleared first so that a second call does not add duplicates.
		easymission.Clear ();
		normalmission.Clear ();
		hardmission.Clear ();
		MissionDataList.Clear ();


		TextAsset textAsset = (TextAsset )Resources.Load("mission");
		string[] splitArry=textAsset.text.Split('\n') ;
		for(int i=0;i<splitArry.Length;i++){
			MissionData mdata=new MissionData();
			string[] line = splitArry[i].Split ('\t');
			//save data
			mdata._key=line[0];
			mdata._value=System.Convert.ToInt32(line[1]);

			// A line whose difficulty word matches none of the three still goes into
			// MissionDataList but into no difficulty list, so it is never picked.
			if(line[2]=="easy"){
				easymission.Add (i);
				mdata._missiontype=missiontype.easy; 
			}
			if(line[2]=="normal"){
				normalmission.Add (i);
				mdata._missiontype=missiontype.normal; 
			}
			if(line[2]=="hard"){
				hardmission.Add (i);
				mdata._missiontype=missiontype.hard;
			}

			mdata._description=line[3];
			MissionDataList.Add (mdata);
		}
	}

	/// <summary>
	/// Each difficulty list must be non-empty, since a pick from an empty list indexes element 0
	/// and throws.
	/// </summary>
	public void selectMission(){
		ClearDataMission ();//initial all var data
		MissionActiveList.Clear ();
		//select 1 missiondata from easy
		int pickEasy=UnityEngine.Random.Range(0,easymission.Count);

		//select 1 missiondata from normal
		//Keep key not the same
		bool foundNormal=false;
		int pickNormal=  0;
		// The normal pick is drawn again and again until its key differs from the easy mission's
		// key.
		while(foundNormal==false){
			pickNormal= UnityEngine.Random.Range(0,normalmission.Count);
			if(MissionDataList[easymission[pickEasy]]._key != MissionDataList[normalmission[pickNormal]]._key){
				foundNormal=true;//done
			}//if
		}//while

		//select 1 missiondata from hard
		//Keep key not the same 
		bool foundHard=false;
		int pickHard= UnityEngine.Random.Range(0,hardmission.Count);
		
		
		// The hard pick must differ in key from both the easy and the normal pick.
		while(foundHard==false){
			pickHard= UnityEngine.Random.Range(0,hardmission.Count);
			if(MissionDataList[easymission[pickEasy]]._key != MissionDataList[hardmission[pickHard]]._key 
			   && MissionDataList[normalmission[pickNormal]]._key != MissionDataList[hardmission[pickHard]]._key ){
				foundHard=true;//done
			}//if
		}//while


		//clone data to ActiveList
		MissionActiveList.Add ((MissionData)MissionDataList[easymission[pickEasy]].Clone());
		MissionActiveList.Add ((MissionData)MissionDataList[normalmission[pickNormal]].Clone());
		MissionActiveList.Add ((MissionData)MissionDataList[hardmission[pickHard]].Clone());

		// Runs right after clearing so that "stay", "life" and "no_ground" copy their values into
		// the timer maxima before Update counts. ClearDataMission leaves RunTimeMax and
		// RunTimeGroundMax at zero.
		CheckEvent ();
	}

	/// <summary>
	/// RunTimeFirstHitMax is not reset here; only a "life" mission in CheckEvent overwrites it.
	/// </summary>
	public void ClearDataMission(){
		KeepBallSum_= 0   ;
		KeepItemSum_=0;
		// One loop clears both arrays, which relies on KeepBall_ and MatchBall_ having the same
		// length of 6.
		for(int i=0;i<KeepBall_.Length;i++){
			KeepBall_[i]= 0   ;
			MatchBall_[i]=0;
		}
		
		useitem_autoclear=0;
		useitem_slow =0;
		useitem_rainbow=0;
		
		breakIce=0;
		
		
		KeepBallAfterHitGround=0;
		
		KeepBall3MatchColor_=0;
		Count3MatchColor=0;
		Perfect=0;
		
		KeepObs=0;
		
		hitGround=false;
		RunTimeGround=0.0f;
		RunTimeGroundMax=0.0f;
		isRunTimeGroundFinish=false;
		
		RunTime=0.0f;
		RunTimeMax=0.0f;
		isRunTimeFinish=false;
		
		RunTimeFirstHit=0.0f;
		isHitLive=false;
		isHitLiveFinish=false;
	
	}

	//當球撞到觸發的函示
	public static void Event_ClickBall(ball_ ball){ //ball case

		/*
		 *keep ball  
		 * */
		if (ball._BallCase == BallCase.ball_Normal) {
			KeepBallSum_ ++;
			KeepBall_[((int)ball._BallType)]++;

			// A nonzero Jump counts toward KeepBallAfterHitGround, which "from_ground" reads.
			if(ball.Jump!=0 ){
				KeepBallAfterHitGround++;
			}

			if(ball.ICE!=null){
				breakIce++;
			}

			//keep ball match color
			if(Count3MatchColor==0){
				Count3MatchColor++;
				btTemp=ball._BallType;
			}else{
				if(ball._BallType==btTemp){
					Count3MatchColor++;
				}else{
					Count3MatchColor=1;
					btTemp=ball._BallType;
				}
			}

			if (Count3MatchColor == 3) {
				Count3MatchColor=0;
				KeepBall3MatchColor_++;
			}

		}


		// Any item ball adds to KeepItemSum_, and the three named item types also have their own
		// counters.
		if(ball._BallCase==BallCase.ball_Item){
			KeepItemSum_++;
			if(ball._BallType==balltype.ball_AutoClear){
				useitem_autoclear++;
			}
			if(ball._BallType==balltype.ball_itemSlow){
				useitem_slow++;
			}
			if(ball._BallType==balltype.ball_itemRainBow){
				useitem_rainbow++;
			}
		}


		if(ball._BallCase==BallCase.ball_Obs){
			KeepObs++;
		}
	}


	//mission match window
	public static void Event_ClickBallMatch(ball_ ball){
		MatchBall_[((int)ball._BallType)]++;
	}

	//Perfect button
	public static void Event_Perfect(){
		Perfect++;
	}

	//碰地
	public static void Event_hitGround(){
		// A ground hit only counts while the no-ground window is still open.
		if (isRunTimeGroundFinish == false) {
			hitGround = true;	
		}
    }

	//start hit live
	public static void Event_hitLives(){
		isHitLive=true;
	}

	/// <summary>
	/// Each timer stops once its finish flag is set, so it calls CheckEvent exactly once, on the
	/// frame it reaches its limit.
	/// </summary>
	void Update(){
		if(CONTROLLER_.playing){
			//hit ground
			if(isRunTimeGroundFinish==false){
				RunTimeGround+=Time.deltaTime;
				if(RunTimeGround>=RunTimeGroundMax){
					isRunTimeGroundFinish=true;
					CheckEvent();
				}
			}
			//run Time Finish
			if(isRunTimeFinish==false){
				RunTime+=Time.deltaTime;
				if(RunTime>=RunTimeMax){
					isRunTimeFinish=true;
					CheckEvent();
				}
			}
			//hit Live
			if(isHitLive ==false && isHitLiveFinish ==false){
				RunTimeFirstHit+=Time.deltaTime;
				if(RunTimeFirstHit>=RunTimeFirstHitMax){
					isHitLiveFinish=true;
					CheckEvent();
				}
			}
		}//if
	}

	/// <summary>
	/// Count keys finish a mission once a counter is at least the target. The time keys also copy
	/// their value into a timer limit, so calling this sets those limits. For example, "stay" with
	/// 30 sets RunTimeMax to 30, and after 30 seconds of play Update sets isRunTimeFinish and calls
	/// here again, which finishes it. Unknown keys are ignored.
	/// </summary>
	public void CheckEvent(){
		for(int i=0;i<MissionActiveList.Count;i++){
			MissionData tempMD=MissionActiveList[i];


						switch(tempMD._key){

						case "kill_sum":
							if(KeepBallSum_ >= tempMD._value){
								FinishMission (i);
							}
							break;

						case "kill_purple":
								if(KeepBall_[0] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "kill_pink":

								if(KeepBall_[1] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "kill_blue":

								if(KeepBall_[2] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "kill_green":

								if(KeepBall_[3] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "kill_orange":

								if(KeepBall_[4] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "kill_red":

								if(KeepBall_[5] >= tempMD._value){
								FinishMission (i);
							}
							break;

						//match
						case "match_purple":
							if(MatchBall_[0] >= tempMD._value){
							FinishMission (i);
							}
							break;
						case "match_pink":

								if(MatchBall_[1] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "match_blue":

								if(MatchBall_[2] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "match_green":

								if(MatchBall_[3] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "match_orange":

								if(MatchBall_[4] >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "match_red":

								if(MatchBall_[5] >= tempMD._value){
								FinishMission (i);
							}
							break;


						//use
						case "use_clear":
							if(useitem_autoclear >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "use_rainbow":

								if(useitem_rainbow >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "use_slow":

								if(useitem_slow >= tempMD._value){
								FinishMission (i);
							}
							break;

						//time
						case "stay":
							RunTimeMax=tempMD._value;
							if(isRunTimeFinish==true){
								FinishMission (i);
							}
							break;
						case "life":
							RunTimeFirstHitMax=tempMD._value;
							if(isHitLiveFinish ==true){
								FinishMission (i);
							}
							break;
						case "no_ground":
							RunTimeGroundMax=tempMD._value;
							// Finishes only when the window ended with no ground hit recorded.
							if(hitGround==false && isRunTimeGroundFinish==true){
								FinishMission (i);
							}
							break;
						case "hit_ice":
							if(breakIce >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "from_ground":
							if(KeepBallAfterHitGround >= tempMD._value){
								FinishMission (i);
							}
							break;
						
						case "perfect":
							if(Perfect >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "three_balls":
							if(KeepBall3MatchColor_ >= tempMD._value){
								FinishMission (i);
							}
							break;

						case "round":
							if(CONTROLLER_.Round >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "score":
							if(CONTROLLER_.Point >= tempMD._value){
								FinishMission (i);
							}
							break;
						case "no_deadobs":
							// The "no_" keys finish only on a call made while CONTROLLER_.dead is
							// true and the counter is still zero.
							if(KeepObs==0 && CONTROLLER_.dead){
								FinishMission (i);
							}
							break;
						case "no_items":
							if(KeepItemSum_==0 && CONTROLLER_.dead){
								FinishMission (i);
							}
							break;
						case "no_slow":
							if(useitem_slow==0 && CONTROLLER_.dead){
								FinishMission (i);
							}
							break;
						case "no_rainbow":
							if(useitem_rainbow==0 && CONTROLLER_.dead){
								FinishMission (i);
							}
							break;
						case "no_clear":
							if(useitem_autoclear==0 && CONTROLLER_.dead){
								FinishMission (i);
							}
							break;
						
						default:
							break;
						}//switch
	  }//for
	}//func


	/// <summary>
	/// The _finish check means MissionFinish gets each description only once, however often
	/// CheckEvent runs.
	/// </summary>
	void FinishMission(int N){

		if(MissionActiveList[N]._finish==false){
			MissionActiveList[N]._finish=true;
			CONTROLLER_.con.UI_.MissionFinish(MissionActiveList[N]._description);
		}
	}
}
