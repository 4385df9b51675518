/*
 * Stand-in of the analytics plugin: sessions and events, with their parameters, are printed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FlurryAndroid
{
	public static void onStartSession( string apiKey, bool initializeInMainThread, bool enableAds )
	{
		Host.Print( "[analytics] session started" );
	}

	/// <summary>
	/// The body is empty in this stub; the plugin turns its own logging on or off.
	/// </summary>
	public static void setLogEnabled( bool enable ) { }

	public static void logEvent( string eventName )
	{
		Host.Print( "[event] " + eventName );
	}

	public static void logEvent( string eventName, Dictionary<string, string> parameters )
	{
		Host.Print( "[event] " + eventName + " {" + string.Join( ", ", parameters.Select( p => p.Key + ": " + p.Value ) ) + "}" );
	}
}
