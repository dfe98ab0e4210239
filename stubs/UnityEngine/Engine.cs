// Stand-in for the Unity engine's value types and services (Vector2, Vector3, Quaternion, Color, Mathf,
// Random, Time, Input, Resources, Application, Debug) and its built-in components. No physics, sound or
// drawing: each component keeps what it was asked, for the host to show.
using System.Collections.Generic;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2( float x, float y ){ this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
		public static Vector2 up { get { return new Vector2( 0, 1 ); } }
		public static Vector2 right { get { return new Vector2( 1, 0 ); } }
		public static Vector2 operator +( Vector2 a, Vector2 b ){ return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator *( Vector2 a, float d ){ return new Vector2( a.x*d, a.y*d ); }
		public static implicit operator Vector2( Vector3 v ){ return new Vector2( v.x, v.y ); }
		public static implicit operator Vector3( Vector2 v ){ return new Vector3( v.x, v.y, 0 ); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3( float x, float y, float z ){ this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 operator +( Vector3 a, Vector3 b ){ return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ){ return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ){ return new Vector3( a.x*d, a.y*d, a.z*d ); }
	}

	public struct Quaternion {
		/// <summary>
		/// Holds no components, so identity is just the default value here; Unity's identity has w
		/// = 1.
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color( float r, float g, float b ){ this.r = r; this.g = g; this.b = b; a = 1; }
		public static Color black { get { return new Color( 0, 0, 0 ); } }
		public static Color white { get { return new Color( 1, 1, 1 ); } }
	}

	public static class Mathf {
		public const float PI = (float)System.Math.PI;
		public static float Sqrt( float f ){ return (float)System.Math.Sqrt( f ); }
		public static float Sin( float f ){ return (float)System.Math.Sin( f ); }
		public static float Cos( float f ){ return (float)System.Math.Cos( f ); }
		public static float Tan( float f ){ return (float)System.Math.Tan( f ); }
		public static float Pow( float f, float p ){ return (float)System.Math.Pow( f, p ); }
		public static float Abs( float f ){ return System.Math.Abs( f ); }
	}

	public static class Random {
		static System.Random r = new System.Random();
		public static int seed { set { r = new System.Random( value ); } }
		/// <summary>The maximum is left out.</summary>
		public static int Range( int min, int max ){ return r.Next( min, max ); }
		/// <summary>Both ends are included.</summary>
		public static float Range( float min, float max ){ return min + (float)r.Next( 0, 1000001 )/1000000*( max - min ); }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeScale = 1;
		internal static float now;
	}

	/// <summary>
	/// Only five keys exist here, unlike Unity's full KeyCode list, so any other key name fails to
	/// parse.
	/// </summary>
	public enum KeyCode { A, D, S, Z, Space }

	public static class Input {
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown( KeyCode key ){ return Host.keys.Contains( key ); }
		/// <summary>
		/// Only button 0 can read as pressed here, and only during the next Host.Frame after
		/// Host.Press; Unity reports the other buttons too.
		/// </summary>
		public static bool GetMouseButtonDown( int button ){ return button == 0 && Host.mouse; }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds( float seconds ){ this.seconds = seconds; }
	}

	public class WaitForEndOfFrame {
	}

	public class TextAsset : Object {
		public string text;
	}

	public static class Resources {
		/// <summary>A TextAsset from Resources/path.txt beside the program, else null.</summary>
		public static Object Load( string path ){
			string file = System.IO.Path.Combine( System.AppContext.BaseDirectory, "Resources", path + ".txt" );
			if( !System.IO.File.Exists( file ) ) return null;
			return new TextAsset { name = path, text = System.IO.File.ReadAllText( file ) };
		}
	}

	public static class Application {
		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel( int index ){ Host.nextLevel = index; }
	}

	public static class Debug {
		public static void Log( object message ){ System.Console.WriteLine( message ); }
		/// <summary>
		/// Prints exactly like Log, with nothing marking the line as a warning, unlike Unity.
		/// </summary>
		public static void LogWarning( object message ){ System.Console.WriteLine( message ); }
	}

	public class AddComponentMenu : System.Attribute {
		public AddComponentMenu( string menuName ){}
	}

	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class Camera : Behaviour {
		/// <summary>The stand-in's screen is in world units.</summary>
		public Vector3 ScreenToWorldPoint( Vector3 position ){ return position; }
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float gravityScale = 1;
		bool kinematic;
		public bool isKinematic { get { return kinematic; } set { kinematic = value; velocity = Vector2.zero; } }
		/// <summary>
		/// Adds the force straight to the velocity, with no mass or time step, unlike Unity's
		/// default force mode.
		/// </summary>
		public void AddForce( Vector2 force ){ velocity += force; }
	}

	public class Collider2D : Behaviour {
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2( 1, 1 );
	}

	public static class Physics2D {
		/// <summary>Of the enabled box colliders on active objects that hold the point, the one whose centre is nearest.</summary>
		public static Collider2D OverlapPoint( Vector2 point ){
			BoxCollider2D best = null;
			float bestDistance = float.MaxValue;
			foreach( GameObject g in Host.scene ){
				BoxCollider2D box = g.GetComponent<BoxCollider2D>();
				if( box == null || !box.enabled || !g.activeInHierarchy ) continue;
				Vector3 d = g.transform.position - point;
				float distance = d.x*d.x + d.y*d.y;
				if( Mathf.Abs( d.x ) <= box.size.x/2 && Mathf.Abs( d.y ) <= box.size.y/2 && distance < bestDistance ){
					best = box;
					bestDistance = distance;
				}
			}
			return best;
		}
	}

	public class Animation : Behaviour {
		public string playing;
		public void Play( string animation ){ playing = animation; }
		public void Stop(){ playing = null; }
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
	}

	public class AudioSource : Behaviour {
		public List<AudioClip> played = new List<AudioClip>();
		public void PlayOneShot( AudioClip clip ){ played.Add( clip ); }
	}

	public class LineRenderer : Component {
		public List<Vector3> points = new List<Vector3>();
		public void SetPosition( int index, Vector3 position ){
			while( points.Count <= index ) points.Add( Vector3.zero );
			points[index] = position;
		}
	}
}
