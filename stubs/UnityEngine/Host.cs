/*
 * Stand-in of the Unity engine's player loop, driven by the host program: the scene list and its
 * builders, the frames (Start, Update, coroutines, Invoke, end of frame, scene loads), the
 * messages found by name, and the input and network state that the host feeds in. Everything the
 * stand-ins print goes through Print, so a host or a test can read it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal class Pending
		{
			public MonoBehaviour owner;
			public string method;
			public float due;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Pending> invokes = new List<Pending>();
		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static bool building;
		static int pendingLevel = -1;
		internal static int frame;

		public static float timeStep = 1f / 30f;
		public static readonly List<string> output = new List<string>();
		public static NetworkReachability network = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static bool quit;
		public static event Action<string> printed;

		public static void Print( string line )
		{
			output.Add( line );
			if( printed != null )
				printed( line );
		}

		/// <summary>The active top objects of the scene, in the order they were made.</summary>
		public static GameObject[] Roots() { return objects.Where( o => o.transform.parent == null && o.activeSelf ).ToArray(); }

		public static void AddScene( string name, Action build ) { scenes.Add( new KeyValuePair<string, Action>( name, build ) ); }
		internal static int SceneIndex( string name ) { return scenes.FindIndex( s => s.Key == name ); }

		/// <summary>Forgets every object, scene, pref and input: a new run of the game.</summary>
		public static void Reset()
		{
			foreach( GameObject go in objects.ToArray() )
				Destroy( go );
			coroutines.Clear();
			invokes.Clear();
			scenes.Clear();
			output.Clear();
			pendingLevel = -1;
			frame = 0;
			quit = false;
			Time.time = Time.levelStart = 0;
			network = NetworkReachability.ReachableViaLocalAreaNetwork;
			Input.Clear();
			PlayerPrefs.Forget();
		}

		/// <summary>Keeps a built object out of the scene, as a prefab asset is.</summary>
		public static void MakeAsset( GameObject go )
		{
			foreach( Transform t in go.transform.Walk( true ) )
				t.gameObject.asset = true;
			objects.RemoveAll( o => o.asset );
		}

		public static void Load( int level )
		{
			pendingLevel = level;
			EndOfFrameLoad();
		}

		internal static void RequestLoad( int level )
		{
			if( level < 0 || level >= scenes.Count )
				Debug.LogError( "Level " + level + " is not in the scene list" );
			else
				pendingLevel = level;
		}

		/// <summary>
		/// Time moves by the fixed timeStep, not by the real clock, and only Update is sent; unlike
		/// Unity, FixedUpdate and LateUpdate are never called.
		/// </summary>
		public static void Frame()
		{
			frame++;
			Time.time = frame * timeStep;
			StartPending();
			foreach( Behaviour b in Behaviours() )
				if( b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed )
					Call( b, "Update" );
			Step( false );
			foreach( Pending p in invokes.ToArray() )
				if( p.due <= Time.time && invokes.Remove( p ) && p.owner )
					Call( p.owner, p.method );
			Step( true );
			Input.NextFrame();
			EndOfFrameLoad();
		}

		static void EndOfFrameLoad()
		{
			if( pendingLevel < 0 )
				return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach( GameObject go in objects.ToArray() )
				if( go.transform.parent == null && !go.kept )
					Destroy( go );
			building = true;
			try { scenes[level].Value(); }
			finally { building = false; }
			Application.loadedLevel = level;
			Application.loadedLevelName = scenes[level].Key;
			Time.levelStart = Time.time;
			foreach( GameObject go in objects.ToArray() )
				if( go.transform.parent == null )
					Wake( go.transform );
			foreach( Behaviour b in Behaviours() )
				if( b.gameObject.activeInHierarchy )
					Call( b, "OnLevelWasLoaded", level );
			StartPending();
		}

		/// <summary>Start runs before a behaviour's first Update, and before a new scene is first shown.</summary>
		static void StartPending()
		{
			foreach( Behaviour b in Behaviours() )
				if( !b.started && b.awoken && b.enabled && b.gameObject.activeInHierarchy )
				{
					b.started = true;
					Call( b, "Start" );
				}
		}

		static IEnumerable<Behaviour> Behaviours()
		{
			return objects.ToArray().SelectMany( go => go.components.OfType<Behaviour>().ToArray() );
		}

		static void Wake( Transform root )
		{
			foreach( Transform t in root.Walk( false ).ToArray() )
				foreach( Behaviour b in t.gameObject.components.OfType<Behaviour>().ToArray() )
					Wake( b );
		}

		static void Wake( Behaviour b )
		{
			if( !b.gameObject.activeInHierarchy || b.destroyed )
				return;
			if( !b.awoken )
			{
				b.awoken = true;
				Call( b, "Awake" );
			}
			if( b.enabled && b.gameObject.activeInHierarchy )
				Call( b, "OnEnable" );
		}

		internal static void Added( Component c )
		{
			if( !building && c is Behaviour b && c.gameObject.activeInHierarchy )
				Wake( b );
		}

		internal static void ActivationChanged( GameObject go, bool was )
		{
			if( building || was == go.activeInHierarchy )
				return;
			if( go.activeInHierarchy )
				Wake( go.transform );
			else
				foreach( Transform t in go.transform.Walk( true ).ToArray() )
					if( t == go.transform || t.gameObject.active )
						Sleep( t.gameObject );
		}

		static void Sleep( GameObject go )
		{
			foreach( Behaviour b in go.components.OfType<Behaviour>() )
				if( b.awoken && b.enabled )
					Call( b, "OnDisable" );
			coroutines.RemoveAll( c => c.owner.gameObject == go );
		}

		/// <summary>
		/// Destruction takes effect at once, as with Unity's DestroyImmediate; Unity's Destroy
		/// would wait until the end of the frame.
		/// </summary>
		internal static void Destroy( Object o )
		{
			if( !o )
				return;
			if( o is GameObject go )
			{
				if( go.activeInHierarchy )
					foreach( Transform t in go.transform.Walk( false ).ToArray() )
						Sleep( t.gameObject );
				foreach( Transform t in go.transform.Walk( true ).ToArray() )
				{
					t.gameObject.destroyed = true;
					foreach( Component c in t.gameObject.components )
						c.destroyed = true;
					objects.Remove( t.gameObject );
				}
				if( go.transform.parent != null )
					go.transform.parent.children.Remove( go.transform );
			}
			else if( o is Component c )
			{
				if( c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy )
					Call( b, "OnDisable" );
				c.destroyed = true;
				c.gameObject.components.Remove( c );
				coroutines.RemoveAll( r => r.owner == c );
			}
			else
				o.destroyed = true;
		}

		/// <summary>Copies a hierarchy with its components; references inside it point to the copies.</summary>
		internal static GameObject Clone( GameObject source )
		{
			var map = new Dictionary<object, object>();
			GameObject copy = CloneTree( source, null, map );
			foreach( object o in map.Values )
				if( o is Component c && !( c is Transform ) )
					foreach( FieldInfo f in Fields( c.GetType() ) )
					{
						object v = f.GetValue( c );
						if( v != null && map.TryGetValue( v, out object mapped ) )
							f.SetValue( c, mapped );
					}
			foreach( Transform t in copy.transform.Walk( true ) )
				foreach( Component c in t.gameObject.components )
					Added( c );
			return copy;
		}

		static GameObject CloneTree( GameObject source, Transform parent, Dictionary<object, object> map )
		{
			bool was = building;
			building = true;
			var go = new GameObject( source.name ) { active = source.active };
			map[source] = go;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			if( source.transform is RectTransform )
				go.AddComponent<RectTransform>();
			map[source.transform] = go.transform;
			if( parent != null )
			{
				go.transform.parent = parent;
				go.transform.localPosition = source.transform.localPosition;
			}
			foreach( Component c in source.components.Where( c => !( c is Transform ) ) )
			{
				// MemberwiseClone copies shallowly, so a list or array field is shared between the
				// original and the copy; Unity's Instantiate gives the copy its own.
				var copy = (Component)typeof( object ).GetMethod( "MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic ).Invoke( c, null );
				if( copy is Behaviour b )
					b.awoken = b.started = false;
				map[c] = go.Attach( copy );
			}
			building = was;
			foreach( Transform child in source.transform.children.ToArray() )
				CloneTree( child.gameObject, go.transform, map );
			return go;
		}

		static IEnumerable<FieldInfo> Fields( Type t )
		{
			for( ; t != null && t != typeof( Component ); t = t.BaseType )
				foreach( FieldInfo f in t.GetFields( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
					yield return f;
		}

		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static MethodInfo Method( Type type, string name )
		{
			string key = type.FullName + "." + name;
			if( !methods.TryGetValue( key, out MethodInfo m ) )
			{
				for( Type t = type; m == null && t != null && t != typeof( MonoBehaviour ); t = t.BaseType )
					m = t.GetMethods( BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly )
						.FirstOrDefault( x => x.Name == name && x.GetParameters().Length <= 1 );
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message method, public or not; one returning IEnumerator runs as a coroutine.</summary>
		internal static bool Call( Component c, string name, object arg = null )
		{
			MethodInfo m = Method( c.GetType(), name );
			if( m == null )
				return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { Convert( arg, m.GetParameters()[0].ParameterType ) };
			object result;
			try { result = m.Invoke( c, args ); }
			catch( TargetInvocationException e ) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture( e.InnerException ).Throw(); throw; }
			if( result is IEnumerator routine && c is MonoBehaviour mb )
				StartCoroutine( mb, routine );
			return true;
		}

		static object Convert( object arg, Type type )
		{
			if( arg == null || type.IsInstanceOfType( arg ) )
				return arg;
			return System.Convert.ChangeType( arg, type, System.Globalization.CultureInfo.InvariantCulture );
		}

		internal static bool Send( GameObject go, string name, object arg )
		{
			bool any = false;
			foreach( Component c in go.components.ToArray() )
				if( c is MonoBehaviour )
					any |= Call( c, name, arg );
			return any;
		}

		internal static Coroutine StartCoroutine( MonoBehaviour owner, IEnumerator routine )
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add( co );
			Advance( co );
			return co;
		}

		static void Advance( Coroutine co )
		{
			if( co.routine.MoveNext() )
			{
				co.waitFor = co.routine.Current;
				co.frame = frame;
				if( co.waitFor is WaitForSeconds w )
					w.until = Time.time + w.seconds;
			}
			else
				coroutines.Remove( co );
		}

		static void Step( bool endOfFrame )
		{
			foreach( Coroutine co in coroutines.ToArray() )
			{
				if( !co.owner )
					coroutines.Remove( co );
				if( !coroutines.Contains( co ) || ( co.waitFor is WaitForEndOfFrame ) != endOfFrame )
					continue;
				// Any yield other than WaitForSeconds or WaitForEndOfFrame resumes on a later
				// frame, and that includes a yielded Coroutine; Unity would wait for that
				// Coroutine to finish.
				if( co.waitFor is WaitForSeconds w ? w.until <= Time.time : endOfFrame || co.frame < frame )
					Advance( co );
			}
		}
	}
}
