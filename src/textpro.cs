/*
 * Draws a projectile arc from the object toward target (or myVector_ when target is null) on its
 * LineRenderer, then, after Start_now, moves the object along that arc and hands it to 2D physics
 * gravity. The launch angle is Ang = 180 - radius degrees, and the speed and flight time are
 * solved so that the arc reaches the target. Keys A and S start the flight and the preview.
 */
using UnityEngine;

public class textpro : MonoBehaviour {	
	public GameObject target;
	public Vector3 myVector_;
	public float g;
	public float radius;
	/// <summary>
	/// Added to the horizontal distance, which shifts where the arc lands.
	/// </summary>
	public float deltra_rang;
	Vector3 posme;
	float distance_horizontal ;
	float distance_vertical ;
	float Sx ;
	float Sy ;
	float Ang = 0;
	float time_flight;
	float u;
	bool start;

	bool startGuide;


	float time_ ;
	Vector2 PositionStart;

	/// <summary>
	/// The LineRenderer must have at least this many positions, since SetPosition writes indexes 0
	/// to countLine-1.
	/// </summary>
	public int countLine;
	
	public void Start_nowGuide() {
		countLine=20;
		Ang = 180 - radius;
		// g always points down, however often this runs.
		g=-Mathf.Abs(g);	
		startGuide=true;
	}

	public void Start_now() {
			start=true;
			// The flight keeps the previewed arc: it is not computed again from the moving object.
			startGuide=false;
	}


	void Start () {
		Start_nowGuide();
	}
	
	void Update () {
		if (startGuide){

			PositionStart.x=this.gameObject.transform.position.x ;
			PositionStart.y=this.gameObject.transform.position.y ;
			
			
			if(target!=null){
			myVector_=target.transform.position;
			}
			Sx = myVector_.x - this.gameObject.transform.position.x+deltra_rang;
			Sy = myVector_.y-this.gameObject.transform.position.y ;
			// From Sy = Sx·tan(Ang) + ½g·t². With radius 45 (Ang 135), Sx = -4, Sy = 0 and g =
			// -10, t = √0.8 ≈ 0.894 and u ≈ 6.32. A negative value under the root gives NaN.
			time_flight = Mathf.Sqrt (2 * ( Sy - Sx * Mathf.Tan (Ang * Mathf.PI / 180)) / g);
			u = Sx / ( time_flight * Mathf.Cos( Ang * Mathf.PI/180));
			
			for (int i = 0; i < countLine; i++){
				
				// x runs from 0 to Sx in countLine-1 steps, so the last point lies on the target
				// point.
				float x = i * Sx / (countLine-1);
				
				float t = x / (u * Mathf.Cos (Ang * Mathf.PI/180));
				
				
				float y = (u * Mathf.Sin (Ang * Mathf.PI/180)) * t + (1f / 2f) * g * Mathf.Pow (t, 2);
				
				
				Vector3 vector3=new Vector3(PositionStart.x + x, PositionStart.y+y, 0);
				
				this.gameObject.GetComponent<LineRenderer>().SetPosition(i, vector3);
			}
		}
		
		if (start) {
			
			time_ += Time.deltaTime;
			// Position is recomputed from time_ and PositionStart, the start point recorded during
			// the last preview frame.
			if (time_ <= time_flight) {	
				distance_horizontal = u * Mathf.Cos (Ang * Mathf.PI/180) * time_;
				posme = this.gameObject.transform.position;
				posme.x = PositionStart.x + distance_horizontal;
				
				distance_vertical = (u * Mathf.Sin (Ang * Mathf.PI/180)) * time_ + (1f / 2f) * g * Mathf.Pow (time_, 2);
				posme.y = PositionStart.y + distance_vertical;
				transform.position = posme;
				
			}else { 
				
				EndFlight();
			}
		}
		
		if (Input.GetKeyDown(KeyCode.A)) {
			Start_now ();
		}
		
		if (Input.GetKeyDown(KeyCode.S)) {
			Start_nowGuide();
		}
	}
	

	
	private void EndFlight(){
		start=false;
		// Reset so the next Start_now starts the arc from its beginning.
		time_=0;
		
		if(this.gameObject.rigidbody2D!=null){
			this.gameObject.rigidbody2D.gravityScale=1.0f;
		}
	}
	
}
