/*
 * Stand-in of the sign-in and achievements service: a local player signs in at once, and unlocked
 * achievements are kept and shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GPGPlayerInfo
{
	public string playerId;
	public string name;
}

public class PlayGameServices
{
	static bool signedIn;
	public static List<string> achievements = new List<string>();

	public static bool isSignedIn() { return signedIn; }

	/// <summary>
	/// This stub signs in at once, with no dialog, and cannot fail; the real service shows its
	/// sign-in flow, which can fail.
	/// </summary>
	public static void authenticate()
	{
		signedIn = true;
		Host.Print( "[sign-in] signed in as " + getLocalPlayerInfo().name );
		GPGManager.OnAuthenticationSucceeded( getLocalPlayerInfo().playerId );
	}

	public static void signOut()
	{
		signedIn = false;
		Host.Print( "[sign-in] signed out" );
	}

	public static GPGPlayerInfo getLocalPlayerInfo()
	{
		return new GPGPlayerInfo { playerId = "local-player", name = "Local Player" };
	}

	public static void unlockAchievement( string achievementId )
	{
		if( achievements.Contains( achievementId ) )
			return;
		achievements.Add( achievementId );
		Host.Print( "[achievement] unlocked " + achievementId );
	}

	public static void showAchievements()
	{
		Host.Print( "[achievements] " + ( achievements.Count == 0 ? "none" : string.Join( ", ", achievements ) ) );
	}
}

public class GPGManager
{
	public static event Action<string> authenticationSucceededEvent;

	internal static void OnAuthenticationSucceeded( string playerId )
	{
		if( authenticationSucceededEvent != null )
			authenticationSucceededEvent( playerId );
	}
}
