/*
 * The player: runs the game on the engine stand-in and reads the user's commands from the input,
 * one a line, printing what the game prints.
 */
using System;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Host.printed += Console.WriteLine;
		var session = new Session();
		Console.WriteLine( "Type a command, or help." );
		string line;
		while( !Host.quit && ( line = Console.ReadLine() ) != null )
		{
			try
			{
				session.Do( line );
			}
			catch( Exception e )
			{
				Console.WriteLine( "! " + e.Message );
			}
		}
	}
}
