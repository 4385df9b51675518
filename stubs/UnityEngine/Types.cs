/*
 * Stand-in of the Unity engine: math types, enums, time, screen, input, application, debug output,
 * PlayerPrefs (kept in a file under persistentDataPath) and Resources (text assets from files; an
 * image with no art file is a blank placeholder named after its path).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;
		public Vector2( float x, float y ) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2( 0, 0 ); } }
		public static Vector2 operator +( Vector2 a, Vector2 b ) { return new Vector2( a.x + b.x, a.y + b.y ); }
		public static Vector2 operator -( Vector2 a, Vector2 b ) { return new Vector2( a.x - b.x, a.y - b.y ); }
		public static Vector2 Lerp( Vector2 a, Vector2 b, float t ) { t = Mathf.Clamp01( t ); return new Vector2( a.x + ( b.x - a.x ) * t, a.y + ( b.y - a.y ) * t ); }
		public static implicit operator Vector3( Vector2 v ) { return new Vector3( v.x, v.y, 0 ); }
		public static implicit operator Vector2( Vector3 v ) { return new Vector2( v.x, v.y ); }
		public override string ToString() { return "(" + x.ToString( "0.##" ) + ", " + y.ToString( "0.##" ) + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3( float x, float y, float z ) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3( 0, 0, 0 ); } }
		public static Vector3 one { get { return new Vector3( 1, 1, 1 ); } }
		public static Vector3 operator +( Vector3 a, Vector3 b ) { return new Vector3( a.x + b.x, a.y + b.y, a.z + b.z ); }
		public static Vector3 operator -( Vector3 a, Vector3 b ) { return new Vector3( a.x - b.x, a.y - b.y, a.z - b.z ); }
		public static Vector3 operator *( Vector3 a, float d ) { return new Vector3( a.x * d, a.y * d, a.z * d ); }
		public static bool operator ==( Vector3 a, Vector3 b ) { return ( a - b ).x * ( a - b ).x + ( a - b ).y * ( a - b ).y + ( a - b ).z * ( a - b ).z < 1e-10f; }
		public static bool operator !=( Vector3 a, Vector3 b ) { return !( a == b ); }
		public override bool Equals( object o ) { return o is Vector3 v && this == v; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static Vector3 Lerp( Vector3 a, Vector3 b, float t ) { t = Mathf.Clamp01( t ); return a + ( b - a ) * t; }
		public override string ToString() { return "(" + x.ToString( "0.##" ) + ", " + y.ToString( "0.##" ) + ", " + z.ToString( "0.##" ) + ")"; }
	}

	public struct Quaternion
	{
		/// <summary>
		/// Holds no components in this stub, so identity is an empty value, unlike Unity, where
		/// identity is (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect( float x, float y, float width, float height ) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public static class Mathf
	{
		public static float Ceil( float f ) { return (float)Math.Ceiling( f ); }
		public static float Min( float a, float b ) { return Math.Min( a, b ); }
		public static float Abs( float f ) { return Math.Abs( f ); }
		public static float Cos( float f ) { return (float)Math.Cos( f ); }
		public static float Sin( float f ) { return (float)Math.Sin( f ); }
		public static float Clamp01( float f ) { return Math.Max( 0f, Math.Min( 1f, f ) ); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed { set { random = new System.Random( value ); } }
		/// <summary>The maximum is exclusive.</summary>
		public static int Range( int min, int max ) { return max <= min ? min : random.Next( min, max ); }
		/// <summary>
		/// Never returns max here, since NextDouble stays below 1, unlike Unity, where the float
		/// Range includes both ends.
		/// </summary>
		public static float Range( float min, float max ) { return min + (float)random.NextDouble() * ( max - min ); }
	}

	public static class Time
	{
		internal static float levelStart;
		public static float time { get; internal set; }
		public static float deltaTime { get { return Host.timeStep; } }
		public static float timeSinceLevelLoad { get { return time - levelStart; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed writable fields at 1280 by 720 in this stub, unlike Unity, where they are
		/// read-only and report the real screen.
		/// </summary>
		public static int width = 1280, height = 720;
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool mouseDown, mouseHeld, mouseUp;
		public static Vector3 mousePosition;

		public static bool GetKeyDown( KeyCode key ) { return down.Contains( key ); }
		/// <summary>
		/// Only button 0 is tracked here, so any other button always reads false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown( int button ) { return button == 0 && mouseDown; }
		public static bool GetMouseButton( int button ) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonUp( int button ) { return button == 0 && mouseUp; }

		/// <summary>The host presses a key for one frame.</summary>
		public static void PressKey( KeyCode key ) { down.Add( key ); }

		/// <summary>The host moves the mouse; pressed says whether button 0 is held in this frame.</summary>
		public static void Mouse( Vector3 position, bool pressed )
		{
			mouseDown = pressed && !mouseHeld;
			mouseUp = !pressed && mouseHeld;
			mouseHeld = pressed;
			mousePosition = position;
		}

		internal static void NextFrame()
		{
			down.Clear();
			mouseDown = mouseUp = false;
		}

		internal static void Clear()
		{
			NextFrame();
			mouseHeld = false;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Always false and always Android in this stub, unlike Unity, which reports where the game
		/// really runs.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability { get { return Host.network; } }

		/// <summary>Set by GAME_DATA_PATH, else the folder player-data in the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable( "GAME_DATA_PATH" );
				path = string.IsNullOrEmpty( path ) ? Path.GetFullPath( "player-data" ) : path;
				Directory.CreateDirectory( path );
				return path;
			}
		}

		/// <summary>From the LANG setting, as "fr_FR.UTF-8".</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = ( Environment.GetEnvironmentVariable( "LANG" ) ?? "" ) + "  ";
				switch( lang.Substring( 0, 2 ) )
				{
					case "en": return SystemLanguage.English;
					case "fr": return SystemLanguage.French;
					case "it": return SystemLanguage.Italian;
					case "de": return SystemLanguage.German;
					case "es": return SystemLanguage.Spanish;
					case "ja": return SystemLanguage.Japanese;
					case "C.": case "C ": case "  ": return SystemLanguage.English;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void LoadLevel( int index ) { Host.RequestLoad( index ); }
		public static void LoadLevel( string name ) { Host.RequestLoad( Host.SceneIndex( name ) ); }

		/// <summary>The device's browser: the URL is printed.</summary>
		public static void OpenURL( string url ) { Host.Print( "[browser] " + url ); }

		public static void Quit()
		{
			foreach( GameObject go in Host.objects.ToArray() )
				if( go.activeInHierarchy )
					go.SendMessage( "OnApplicationQuit", SendMessageOptions.DontRequireReceiver );
			PlayerPrefs.Save();
			Host.quit = true;
		}
	}

	public static class Debug
	{
		public static void Log( object message ) { Host.Print( "[log] " + message ); }
		public static void LogWarning( object message ) { Host.Print( "[warning] " + message ); }
		public static void LogError( object message ) { Host.Print( "[error] " + message ); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string File { get { return Path.Combine( Application.persistentDataPath, "prefs.json" ); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if( values == null )
					values = System.IO.File.Exists( File )
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>( System.IO.File.ReadAllText( File ) )
						: new Dictionary<string, JsonElement>();
				return values;
			}
		}

		internal static void Forget() { values = null; }

		public static int GetInt( string key, int defaultValue = 0 )
		{
			return Values.TryGetValue( key, out JsonElement v ) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}

		public static string GetString( string key, string defaultValue = "" )
		{
			return Values.TryGetValue( key, out JsonElement v ) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static void SetInt( string key, int value ) { Values[key] = JsonSerializer.SerializeToElement( value ); }
		public static void SetString( string key, string value ) { Values[key] = JsonSerializer.SerializeToElement( value ); }
		public static void Save() { System.IO.File.WriteAllText( File, JsonSerializer.Serialize( Values ) ); }
	}

	public static class Resources
	{
		/// <summary>Files under the program's folder; the extension is left out of the path.</summary>
		public static T Load<T>( string path ) where T : Object
		{
			string dir = Path.Combine( AppContext.BaseDirectory, Path.GetDirectoryName( path ) ?? "" );
			string[] files = Directory.Exists( dir ) ? Directory.GetFiles( dir, Path.GetFileName( path ) + ".*" ) : new string[0];
			if( typeof( T ) == typeof( TextAsset ) )
				return files.Length == 0 ? null : (T)(Object)new TextAsset( System.IO.File.ReadAllText( files[0] ) ) { name = path };
			var tex = files.Length == 0 ? new Texture2D( 64, 64 ) : Texture2D.FromPng( System.IO.File.ReadAllBytes( files[0] ) );
			// The name is the whole path passed in, such as "Items/hair/4", unlike Unity, where a
			// loaded asset is named after its file alone.
			tex.name = path;
			if( typeof( T ) == typeof( Sprite ) )
				return (T)(Object)Sprite.Create( tex, new Rect( 0, 0, tex.width, tex.height ), new Vector2( 0.5f, 0.5f ) );
			return (T)(Object)tex;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which frees the asset from memory.
		/// </summary>
		public static void UnloadAsset( Object asset ) { }
	}

	public class WaitForSeconds
	{
		internal float seconds, until;
		public WaitForSeconds( float seconds ) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	[AttributeUsage( AttributeTargets.Class )]
	public class ExecuteInEditMode : Attribute { }

	public enum KeyCode { None, Escape, Space, Return, Alpha0, Alpha1, Alpha2, Alpha3 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum RuntimePlatform { Android, WindowsEditor, IPhonePlayer }
	public enum SystemLanguage { English, French, Italian, German, Spanish, Japanese, Unknown }
	public enum TextureFormat { RGB24, ARGB32 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
