/*
 * The host's part of the game: it makes the scenes, runs the frames and takes the user's
 * commands, one a line, each followed by a frame.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public class Session
{
	public Session()
	{
		// The order matters: reset the host, register the scene builders, then load scene 0.
		Host.Reset();
		Scenes.Register();
		Host.Load( 0 );
	}

	/// <summary>Runs one command and the frames it takes; returns what it printed.</summary>
	public string Do( string line )
	{
		// Remembers how long the output was, so Said returns only the lines this command printed.
		int from = Host.output.Count;
		// The line is split into at most three parts. For example, "send a/b Show 3 x" gives
		// "send", "a/b" and "Show 3 x".
		string[] words = line.Trim().Split( ' ', 3, StringSplitOptions.RemoveEmptyEntries );
		string arg = words.Length > 1 ? words[1] : "";
		switch( words.Length == 0 ? "" : words[0] )
		{
			case "tap": Tap( Find( arg ) ); break;
			// The first word of the third part is the method name, and the rest, "3 x" in that
			// example, is passed as a string argument, or null if there is no rest.
			case "send": Find( arg ).SendMessage( words[2].Split( ' ' )[0], words[2].Contains( ' ' ) ? words[2].Substring( words[2].IndexOf( ' ' ) + 1 ) : null ); break;
			case "type": Find( arg ).GetComponent<UnityEngine.UI.InputField>().text = words.Length > 2 ? words[2] : ""; break;
			case "key": Input.PressKey( (KeyCode)Enum.Parse( typeof( KeyCode ), arg ) ); break;
			// Drag runs its own frames and returns without the extra frame below.
			case "drag": Drag( float.Parse( arg, CultureInfo.InvariantCulture ) ); return Said( from );
			case "wait":
				// One frame runs for each time step from 0 up to and including the given time. For
				// example, wait 1 with a step of 0.5 runs frames at 0, 0.5 and 1. It stops early
				// on quit.
				for( float t = 0; t <= float.Parse( arg, CultureInfo.InvariantCulture ) && !Host.quit; t += Host.timeStep )
					Host.Frame();
				return Said( from );
			case "net": Host.network = arg == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
			case "show": Host.Print( Screen() ); break;
			case "quit": Application.Quit(); return Said( from );
			default: Host.Print( "commands: tap PATH, send PATH Method [arg], type PATH TEXT, key NAME, drag DX, wait SECONDS, net on|off, show, quit" ); break;
		}
		// Every other command, the help text included, is followed by exactly one frame.
		Host.Frame();
		return Said( from );
	}

	static string Said( int from )
	{
		return string.Join( "\n", Host.output.Skip( from ) );
	}

	/// <summary>An active object by name, or by the end of its path "a/b".</summary>
	public static GameObject Find( string path )
	{
		// The leading "/" makes only whole names match. "Close" matches ".../Close" but not
		// "CloseSocial". The first match in root and child order wins.
		GameObject found = Host.Roots().SelectMany( r => r.GetComponentsInChildren<Transform>() )
			.Select( t => t.gameObject ).FirstOrDefault( g => ( "/" + PathOf( g.transform ) ).EndsWith( "/" + path ) );
		if( found == null )
			throw new ArgumentException( "nothing active is called " + path );
		return found;
	}

	static string PathOf( Transform t ) { return t.parent == null ? t.name : PathOf( t.parent ) + "/" + t.name; }

	static void Tap( GameObject go )
	{
		var button = go.GetComponent<UnityEngine.UI.Button>();
		if( button != null )
		{
			if( button.interactable )
				button.onClick.Invoke();
			else
				Host.Print( go.name + " is disabled" );
			return;
		}
		// Objects without a UI Button get a mouse down then a mouse up. They are not required to
		// handle either message.
		go.SendMessage( "OnMouseDown", SendMessageOptions.DontRequireReceiver );
		go.SendMessage( "OnMouseUp", SendMessageOptions.DontRequireReceiver );
	}

	static void Drag( float dx )
	{
		// The drag starts at the screen centre and moves in five steps, at 0, 1/4, 1/2, 3/4 and
		// all of dx. The button is held for the first four. For example, dx = 100 moves by 0, 25,
		// 50 and 75 while held, and is released at 100.
		var start = new Vector3( UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0 );
		for( int i = 0; i <= 4; i++ )
		{
			Input.Mouse( start + new Vector3( dx * i / 4f, 0, 0 ), i < 4 );
			Host.Frame();
		}
		// A last frame releases the button where the mouse ended.
		Input.Mouse( Input.mousePosition, false );
		Host.Frame();
	}

	/// <summary>The active objects as an indented tree with what they show.</summary>
	public static string Screen()
	{
		var s = new StringBuilder( "== " + Application.loadedLevelName + " ==\n" );
		foreach( GameObject root in Host.Roots() )
			Write( s, root.transform, 0 );
		return s.ToString().TrimEnd();
	}

	static void Write( StringBuilder s, Transform t, int depth )
	{
		// An inactive object hides its whole subtree from the listing.
		if( !t.gameObject.activeSelf )
			return;
		// Each depth level indents by two spaces.
		s.Append( ' ', depth * 2 ).Append( t.name );
		foreach( Component c in t.gameObject.GetComponents<Component>() )
			s.Append( Describe( c ) );
		s.Append( '\n' );
		for( int i = 0; i < t.childCount; i++ )
			Write( s, t.GetChild( i ), depth + 1 );
	}

	static string Describe( Component c )
	{
		switch( c )
		{
			// Newlines are escaped so each object stays on one line.
			case UnityEngine.UI.Text x: return " \"" + x.text.Replace( "\n", "\\n" ) + "\"";
			case UnityEngine.UI.InputField x: return " [input \"" + x.text + "\"]";
			case UnityEngine.UI.Button x: return x.interactable ? " [button]" : " [button, disabled]";
			case UnityEngine.UI.Image x: return x.sprite ? " [image " + x.sprite.name + "]" : "";
			case UnityEngine.UI.RawImage x: return x.texture ? " [texture " + x.texture.name + "]" : "";
			case UnityEngine.UI.Slider x: return " [slider " + x.value + "]";
			case SpriteRenderer x: return x.sprite ? " [sprite " + x.sprite.name + "]" : "";
			case TextMesh x: return c.renderer == null || c.renderer.enabled ? " \"" + x.text + "\"" : "";
			// Only sources that are playing are listed, and a volume of 0 is shown as muted.
			case AudioSource x: return x.isPlaying ? " [playing " + x.clip.name + ( x.volume == 0 ? ", muted" : "" ) + "]" : "";
			default: return "";
		}
	}
}
