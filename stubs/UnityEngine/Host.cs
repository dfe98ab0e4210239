// Stand-in for the Unity engine's player loop. These are the hooks the host program (example/) needs,
// all in one place: build the scene by level, run one frame of N seconds, press a key or the mouse.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class Host {
		public static List<GameObject> scene = new List<GameObject>();
		public static Dictionary<int, System.Action> levels = new Dictionary<int, System.Action>();

		internal static int nextLevel = -1;
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouse;

		class Routine { public MonoBehaviour owner; public IEnumerator e; public bool eof; public float due; public int frame; }
		static List<Routine> routines = new List<Routine>();
		static List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		static int frame;

		public static void Press( KeyCode key ){ keys.Add( key ); }
		public static void Press( Vector3 point ){ mouse = true; Input.mousePosition = point; }

		/// <summary>Takes an object (and its children) out of the scene: a prefab is an asset.</summary>
		public static GameObject Prefab( GameObject go ){
			scene.Remove( go );
			foreach( Transform child in go.transform.children ) Prefab( child.gameObject );
			return go;
		}

		/// <summary>Destroys every scene object and runs the builder of level n.</summary>
		public static void Load( int n ){
			foreach( GameObject g in scene.ToArray() ) Kill( g );
			levels[n]();
		}

		public static void Frame( float seconds ){
			frame++;
			Time.deltaTime = seconds*Time.timeScale;
			Time.now += Time.deltaTime;

			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach( GameObject g in scene.ToArray() ){
				if( g.activeInHierarchy ){
					foreach( Component c in g.components ){
						if( c is MonoBehaviour m && m.enabled ) live.Add( m );
					}
				}
			}
			foreach( MonoBehaviour m in live ){
				if( !m.started && m != null ){
					m.started = true;
					Call( m, "Start" );
				}
			}
			foreach( MonoBehaviour m in live ){
				if( m != null && m.enabled ) Call( m, "Update" );
			}
			Resume( false );
			Resume( true );

			foreach( KeyValuePair<Object, float> d in doomed.ToArray() ){
				if( d.Value <= Time.now ){
					doomed.Remove( d );
					Kill( d.Key );
				}
			}
			if( nextLevel >= 0 ){
				int n = nextLevel;
				nextLevel = -1;
				Load( n );
			}
			keys.Clear();
			mouse = false;
		}

		/// <summary>Calls a message method by name, as the engine does; an error is logged, not thrown.</summary>
		internal static void Call( Component c, string method, object arg = null ){
			MethodInfo m = c.GetType().GetMethod( method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic );
			if( m == null ) return;
			try {
				m.Invoke( c, m.GetParameters().Length == 0 ? null : new object[]{ arg } );
			} catch( TargetInvocationException e ){
				System.Console.Error.WriteLine( e.InnerException );
			}
		}

		internal static void StartCoroutine( MonoBehaviour owner, IEnumerator e ){
			Routine r = new Routine { owner = owner, e = e };
			routines.Add( r );
			Step( r );
		}

		// WaitForSeconds runs on scaled time; a plain yield waits for the next frame.
		static void Resume( bool eof ){
			foreach( Routine r in routines.ToArray() ){
				if( r.owner == null ){
					routines.Remove( r );
				}else if( r.eof == eof && ( eof || ( r.frame < frame && r.due <= Time.now ) ) ){
					Step( r );
				}
			}
		}

		static void Step( Routine r ){
			bool more = false;
			try {
				more = r.e.MoveNext();
			} catch( System.Exception e ){
				System.Console.Error.WriteLine( e );
			}
			if( !more ){
				routines.Remove( r );
				return;
			}
			WaitForSeconds wait = r.e.Current as WaitForSeconds;
			r.eof = r.e.Current is WaitForEndOfFrame;
			r.due = Time.now + ( wait != null ? wait.seconds : 0 );
			r.frame = frame;
		}

		internal static void Destroy( Object obj, float t ){
			doomed.Add( new KeyValuePair<Object, float>( obj, Time.now + t ) );
		}

		static void Kill( Object o ){
			if( o == null ) return;
			o.destroyed = true;
			if( !( o is GameObject g ) ){
				( (Component)o ).go.components.Remove( (Component)o );
				Call( (Component)o, "OnDestroy" );
				return;
			}
			scene.Remove( g );
			if( g.transform.parent != null ) g.transform.parent.children.Remove( g.transform );
			foreach( Transform child in g.transform.children.ToArray() ) Kill( child.gameObject );
			foreach( Component c in g.components ){
				c.destroyed = true;
				Call( c, "OnDestroy" );
			}
		}
	}
}
