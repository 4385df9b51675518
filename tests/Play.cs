/*
 * Starts the game as the player does, from scene 0, in a fresh data folder, with the game's static
 * state as a new run has it and the culture that the device language gives. The tests run one at a
 * time, since the game keeps static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class Play
{
	public readonly Session session;
	public readonly string dataPath = Path.Combine( Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString( "N" ) );

	/// <summary>The game's static fields as a new run has them: read before any test plays.</summary>
	static readonly Dictionary<FieldInfo, object> initial = typeof( Game ).Assembly.GetTypes()
		.Where( t => !t.IsGenericTypeDefinition && !t.FullName.Contains( "<" ) )
		.SelectMany( t => t.GetFields( BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic ) )
		.Where( f => !f.IsLiteral && !f.IsInitOnly ).ToDictionary( f => f, f => f.GetValue( null ) );

	public Play( string lang = "en_US.UTF-8", string server = null, int seed = 1, Action before = null )
	{
		Environment.SetEnvironmentVariable( "GAME_DATA_PATH", dataPath );
		Environment.SetEnvironmentVariable( "LANG", lang );
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo( lang.Split( '.' )[0].Replace( '_', '-' ) );
		Environment.SetEnvironmentVariable( "GAME_SERVER", server ?? "127.0.0.1:9" );
		Host.Reset();
		foreach( var f in initial )
			f.Key.SetValue( null, f.Value is Array a ? a.Clone() : f.Value is System.Collections.ICollection ? Activator.CreateInstance( f.Value.GetType(), f.Value ) : f.Value );
		UnityEngine.Random.seed = seed;
		if( before != null )
			before();
		session = new Session();
	}

	public string Do( params string[] lines )
	{
		return string.Join( "\n", lines.Select( session.Do ) );
	}

	public string Screen() { return Session.Screen(); }

	public static GameObject Find( string path ) { return Session.Find( path ); }
	public static bool Active( string path ) { try { return Find( path ) != null; } catch( ArgumentException ) { return false; } }
	public static bool Enabled( string path ) { return Find( path ).GetComponent<UnityEngine.UI.Button>().interactable; }
	public static string Text( string path ) { return Find( path ).GetComponent<UnityEngine.UI.Text>().text; }

	/// <summary>A level of the game, started from the level selection; play leaves its description.</summary>
	public static Play AtGame( int level = 2, bool play = true, Action before = null )
	{
		var p = AtLevels();
		LevelData.levels[level].Unlocked = true;
		if( before != null )
			before();
		p.Do( "tap Level" + ( level + 1 ) );
		if( level == 0 )
			p.Do( "tap Skip" );
		if( play )
			p.Do( "tap Play" );
		return p;
	}

	/// <summary>The level end after the given taps in a level's game.</summary>
	public static Play AtEnd( int level, params string[] taps )
	{
		var p = AtGame( level );
		p.Do( taps.Select( t => "tap " + t ).ToArray() );
		p.Do( "tap Done" );
		return p;
	}

	public static string Sprite( string path ) { SpriteRenderer r = Find( path ).GetComponent<SpriteRenderer>(); return r.sprite ? r.sprite.name : null; }
	public static string Image( string path ) { return Find( path ).GetComponent<UnityEngine.UI.Image>().sprite.name; }

	/// <summary>The level selection, reached from the start screen.</summary>
	public static Play AtLevels( string server = null )
	{
		var p = AtStart( "en_US.UTF-8", server );
		p.Do( "tap Play" );
		return p;
	}

	/// <summary>Scene 0, then the start screen after its 3 s.</summary>
	public static Play AtStart( string lang = "en_US.UTF-8", string server = null )
	{
		var p = new Play( lang, server );
		p.Do( "wait 3.1" );
		return p;
	}
}

/// <summary>The server stand-in on a loopback port, printing into log.</summary>
public sealed class TestServer : IDisposable
{
	static int nextPort = 18080;
	public readonly StringWriter log = new StringWriter();
	public readonly string address;
	readonly System.Net.HttpListener listener;

	public TestServer()
	{
		int port = nextPort++;
		address = "127.0.0.1:" + port;
		listener = Server.Start( port, log );
	}

	public void Dispose() { listener.Stop(); }
}
