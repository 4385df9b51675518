/*
 * Starts the game as the player does, from scene 0, in a fresh data folder, with the game's static
 * state as a new run has it. The tests run one at a time, since the game keeps static state.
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

	public Play( string lang = "en_US.UTF-8", string server = null, int seed = 1 )
	{
		Environment.SetEnvironmentVariable( "GAME_DATA_PATH", dataPath );
		Environment.SetEnvironmentVariable( "LANG", lang );
		Environment.SetEnvironmentVariable( "GAME_SERVER", server ?? "127.0.0.1:9" );
		Host.Reset();
		foreach( var f in initial )
			f.Key.SetValue( null, f.Value is Array a ? a.Clone() : f.Value is System.Collections.ICollection ? Activator.CreateInstance( f.Value.GetType(), f.Value ) : f.Value );
		UnityEngine.Random.seed = seed;
		session = new Session();
	}

	public string Do( params string[] lines )
	{
		return string.Join( "\n", lines.Select( session.Do ) );
	}

	public string Screen() { return Session.Screen(); }

	/// <summary>Scene 0, then the start screen after its 3 s.</summary>
	public static Play AtStart( string lang = "en_US.UTF-8", string server = null )
	{
		var p = new Play( lang, server );
		p.Do( "wait 3.1" );
		return p;
	}
}
