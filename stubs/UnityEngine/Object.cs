/*
 * Stand-in of the Unity engine: the scene objects (Object, GameObject, Component, Behaviour,
 * MonoBehaviour, Transform, RectTransform). A destroyed object compares equal to null and is false
 * as a bool, as in Unity. The frame loop and the messages live in Host.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static implicit operator bool( Object o ) { return !ReferenceEquals( o, null ) && !o.destroyed; }

		public static bool operator ==( Object a, Object b )
		{
			bool aliveA = a, aliveB = b;
			if( !aliveA || !aliveB )
				return aliveA == aliveB;
			return ReferenceEquals( a, b );
		}

		public static bool operator !=( Object a, Object b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		/// <summary>
		/// The rotation argument is ignored in this stub, unlike Unity, which gives the copy that
		/// rotation. Only the position is set.
		/// </summary>
		public static Object Instantiate( Object original, Vector3 position, Quaternion rotation )
		{
			GameObject source = original is Component c ? c.gameObject : (GameObject)original;
			GameObject copy = Host.Clone( source );
			copy.transform.position = position;
			return original is Component ? copy.GetComponent( original.GetType() ) : copy;
		}

		public static void Destroy( Object o ) { Host.Destroy( o ); }
		/// <summary>
		/// In this stub DestroyImmediate calls the same Host.Destroy as Destroy. In Unity, Destroy
		/// waits until the end of the frame while DestroyImmediate acts at once.
		/// </summary>
		public static void DestroyImmediate( Object o ) { Host.Destroy( o ); }
		public static void DontDestroyOnLoad( Object o ) { ( o is Component c ? c.gameObject : (GameObject)o ).transform.root.gameObject.kept = true; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public Transform transform { get; internal set; }

		public GameObject() : this( "New Game Object" ) { }

		public GameObject( string name )
		{
			this.name = name;
			Attach( new Transform() );
			Host.objects.Add( this );
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && ( transform.parent == null || transform.parent.gameObject.activeInHierarchy ); } }

		internal Component Attach( Component c )
		{
			c.gameObject = this;
			if( c is Transform t )
			{
				if( transform != null )
				{
					components.Remove( transform );
					t.CopyPlace( transform );
				}
				transform = t;
				components.Insert( 0, t );
			}
			else
				components.Add( c );
			return c;
		}

		public void SetActive( bool value )
		{
			if( active == value )
				return;
			bool was = activeInHierarchy;
			active = value;
			Host.ActivationChanged( this, was );
		}

		public T AddComponent<T>() where T : Component, new() { return (T)AddComponent( typeof( T ) ); }

		public Component AddComponent( Type type )
		{
			Component c = Attach( (Component)Activator.CreateInstance( type ) );
			Host.Added( c );
			return c;
		}

		public Component GetComponent( Type type ) { return components.FirstOrDefault( c => type.IsInstanceOfType( c ) && c ); }
		public T GetComponent<T>() { return (T)(object)GetComponent( typeof( T ) ); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>( bool includeInactive = false )
		{
			return transform.Walk( includeInactive ).SelectMany( t => t.gameObject.components.OfType<T>() ).ToArray();
		}

		/// <summary>Finds an active object by name, or by a path "a/b" from a root object.</summary>
		public static GameObject Find( string name )
		{
			foreach( GameObject go in Host.objects.ToArray() )
			{
				if( !go.activeInHierarchy || go.asset )
					continue;
				if( go.name == name )
					return go;
				if( name.Contains( "/" ) && go.transform.parent == null )
				{
					Transform t = go.transform.Find( name );
					if( t != null && t.gameObject.activeInHierarchy )
						return t.gameObject;
				}
			}
			return null;
		}

		internal bool asset;

		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			if( !Host.Send( this, methodName, value ) && options == SendMessageOptions.RequireReceiver )
				Debug.LogError( "SendMessage " + methodName + " has no receiver!" );
		}

		public void SendMessage( string methodName, SendMessageOptions options ) { SendMessage( methodName, null, options ); }

		public void BroadcastMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver )
		{
			bool any = false;
			foreach( Transform t in transform.Walk( false ).ToArray() )
				any |= Host.Send( t.gameObject, methodName, value );
			if( !any && options == SendMessageOptions.RequireReceiver )
				Debug.LogError( "BroadcastMessage " + methodName + " has no receiver!" );
		}

		public void BroadcastMessage( string methodName, SendMessageOptions options ) { BroadcastMessage( methodName, null, options ); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public Component GetComponent( Type type ) { return gameObject.GetComponent( type ); }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>( bool includeInactive = false ) { return gameObject.GetComponentsInChildren<T>( includeInactive ); }
		public void SendMessage( string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver ) { gameObject.SendMessage( methodName, value, options ); }
		public void BroadcastMessage( string methodName, SendMessageOptions options ) { gameObject.BroadcastMessage( methodName, options ); }
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		internal bool awoken, started;

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if( _enabled == value )
					return;
				_enabled = value;
				if( awoken && gameObject.activeInHierarchy )
					Host.Call( this, value ? "OnEnable" : "OnDisable" );
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitFor;
		internal int frame;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine( IEnumerator routine ) { return Host.StartCoroutine( this, routine ); }
		public void Invoke( string methodName, float time ) { Host.invokes.Add( new Host.Pending { owner = this, method = methodName, due = Time.time + time } ); }
		public void CancelInvoke( string methodName ) { Host.invokes.RemoveAll( p => p.owner == this && p.method == methodName ); }
		public static void print( object message ) { Debug.Log( message ); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		internal void CopyPlace( Transform old )
		{
			localPosition = old.localPosition;
			localScale = old.localScale;
			_parent = old._parent;
			if( _parent != null )
				_parent.children[_parent.children.IndexOf( old )] = this;
			children.AddRange( old.children );
			foreach( Transform c in children )
				c._parent = this;
		}

		/// <summary>Setting the parent keeps the world position, as in Unity.</summary>
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Vector3 world = position;
				if( _parent != null )
					_parent.children.Remove( this );
				_parent = value;
				if( value != null )
					value.children.Add( this );
				position = world;
			}
		}

		public Vector3 position
		{
			// In this stub the world position is just the parent's position plus localPosition,
			// leaving out the parents' rotation and scale, which Unity applies. The parent setter
			// keeps the position only on this basis.
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild( int index ) { return children[index]; }

		/// <summary>Finds a child, active or not, by name or by a path "a/b".</summary>
		public Transform Find( string path )
		{
			Transform t = this;
			foreach( string part in path.Split( '/' ) )
			{
				t = t.children.FirstOrDefault( c => c.gameObject.name == part );
				if( t == null )
					return null;
			}
			return t;
		}

		public Transform FindChild( string path ) { return Find( path ); }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal IEnumerable<Transform> Walk( bool includeInactive )
		{
			if( !includeInactive && !gameObject.activeInHierarchy )
				yield break;
			yield return this;
			foreach( Transform c in children.ToArray() )
				foreach( Transform t in c.Walk( includeInactive ) )
					yield return t;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// A plain field in this stub, tied to neither localPosition nor position, unlike Unity,
		/// where setting anchoredPosition moves the RectTransform.
		/// </summary>
		public Vector2 anchoredPosition;
	}
}
