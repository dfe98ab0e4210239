// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform): only what the game's scripts call. Nothing is drawn; Host.cs runs the frames.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as in the engine.
		static bool Gone( Object o ){ return (object)o == null || o.destroyed; }
		public static bool operator ==( Object a, Object b ){ return Gone( a ) ? Gone( b ) : (object)a == (object)b; }
		public static bool operator !=( Object a, Object b ){ return !( a == b ); }

		public static void Destroy( Object obj, float t = 0 ){ Host.Destroy( obj, t ); }

		/// <summary>
		/// Copies the object with its components and children into the scene. A copied field that
		/// pointed at a part of the original points at the copy's part.
		/// </summary>
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation ){
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here; a component throws InvalidCastException,
			// whereas Unity copies its object and returns the copied component.
			GameObject copy = Copy( (GameObject)original, map );
			foreach( Object o in map.Values ){
				for( System.Type t = o.GetType(); t != typeof( Object ); t = t.BaseType ){
					foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) ){
						if( f.GetValue( o ) is Object v && map.TryGetValue( v, out Object m ) ) f.SetValue( o, m );
					}
				}
				if( o is Transform tr ) tr.children = tr.children.ConvertAll( c => (Transform)map[c] );
				if( o is Behaviour b ) b.started = false;
			}
			copy.transform.parent = null;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach( Object o in map.Values ){
				// Awake runs on every copied MonoBehaviour whether or not its object is active,
				// and no OnEnable follows; Unity calls Awake only on active objects.
				if( o is MonoBehaviour mb ) Host.Call( mb, "Awake" );
			}
			return copy;
		}

		static GameObject Copy( GameObject g, Dictionary<Object, Object> map ){
			GameObject c = (GameObject)g.MemberwiseClone();
			map[g] = c;
			c.components = new List<Component>();
			Host.scene.Add( c );
			foreach( Component k in g.components ){
				map[k] = (Object)k.MemberwiseClone();
				c.components.Add( (Component)map[k] );
			}
			foreach( Transform t in g.transform.children ) Copy( t.gameObject, map );
			return c;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		internal bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject( string name ){
			this.name = name;
			AddComponent<Transform>();
			Host.scene.Add( this );
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public bool activeInHierarchy { get { return active && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); } }

		/// <summary>
		/// Only the flag changes: no OnEnable or OnDisable runs here, unlike Unity.
		/// </summary>
		public void SetActive( bool value ){ active = value; }

		public T GetComponent<T>() where T : Component {
			foreach( Component c in components ){
				if( c is T t ) return t;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.go = this;
			components.Add( c );
			Host.Call( c, "Awake" );
			return c;
		}

		public void SendMessage( string methodName, object value = null ){
			// A method name that no component has is ignored silently here, while Unity's
			// SendMessage logs an error by default.
			foreach( Component c in components.ToArray() ) Host.Call( c, methodName, value );
		}

		internal void Collect<T>( List<T> found ) where T : Component {
			foreach( Component c in components ){
				if( c is T t ) found.Add( t );
			}
			foreach( Transform child in transform.children ) child.go.Collect( found );
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Rigidbody2D rigidbody2D { get { return go.rigidbody2D; } }
		public Collider2D collider2D { get { return go.collider2D; } }

		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			go.Collect( found );
			return found.ToArray();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
		internal bool started;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine( IEnumerator routine ){ Host.StartCoroutine( this, routine ); }
		public static void print( object message ){ Debug.Log( message ); }
	}

	/// <summary>
	/// Position is kept relative to the parent (no rotation or scale is applied to children).
	/// Setting the parent keeps the world position.
	/// </summary>
	public class Transform : Component {
		Transform mParent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion rotation;
		public Quaternion localRotation;

		public Vector3 position {
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Transform parent {
			get { return mParent; }
			set {
				Vector3 world = position;
				if( mParent != null ) mParent.children.Remove( this );
				mParent = value;
				if( value != null ) value.children.Add( this );
				position = world;
			}
		}
	}
}
