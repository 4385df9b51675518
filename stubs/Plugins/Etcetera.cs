/*
 * Stand-in of the native dialogs and device plugin: alerts, toasts and the mail composer are
 * printed; notifications are kept in a printed list; a saved image is copied into a gallery folder
 * under persistentDataPath, and the album picker answers with the newest picture there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class EtceteraAndroid
{
	public static SortedDictionary<int, string> notifications = new SortedDictionary<int, string>();

	static string Gallery { get { return Path.Combine( Application.persistentDataPath, "gallery" ); } }

	public static void showAlert( string title, string message, string positiveButton )
	{
		Host.Print( "[alert] " + title + ": " + message + " [" + positiveButton + "]" );
	}

	public static void showToast( string text, bool useShortDuration )
	{
		Host.Print( "[toast] " + text );
	}

	public static void showEmailComposer( string toAddress, string subject, string text, bool isHTML )
	{
		Host.Print( "[mail] to: " + toAddress + " subject: " + subject + "\n" + text );
	}

	/// <summary>
	/// This stub only records and prints the notification, and nothing ever fires; the device
	/// plugin would post it after the delay.
	/// </summary>
	public static int scheduleNotification( long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode )
	{
		notifications[requestCode] = title + ": " + subtitle + " in " + secondsFromNow + " s";
		PrintNotifications();
		return requestCode;
	}

	public static void cancelNotification( int requestCode )
	{
		notifications.Remove( requestCode );
		PrintNotifications();
	}

	public static void cancelAllNotifications()
	{
		notifications.Clear();
		PrintNotifications();
	}

	static void PrintNotifications()
	{
		Host.Print( "[notifications] " + ( notifications.Count == 0 ? "none" : string.Join( "; ", notifications.Select( n => n.Key + " " + n.Value ) ) ) );
	}

	public static bool saveImageToGallery( string pathToPhoto, string title )
	{
		if( !File.Exists( pathToPhoto ) )
			return false;
		Directory.CreateDirectory( Gallery );
		string target = Path.Combine( Gallery, title + DateTime.Now.ToString( "yyyyMMddHHmmssfff" ) + Path.GetExtension( pathToPhoto ) );
		File.Copy( pathToPhoto, target, true );
		Host.Print( "[gallery] saved " + target );
		return true;
	}

	/// <summary>Answers with the newest picture of the gallery; an empty gallery gives no answer.</summary>
	public static void promptForPictureFromAlbum( string name )
	{
		string newest = Directory.Exists( Gallery ) ? Directory.GetFiles( Gallery ).OrderBy( File.GetLastWriteTimeUtc ).ThenBy( f => f ).LastOrDefault() : null;
		Host.Print( "[album] " + ( newest ?? "no pictures" ) );
		if( newest != null )
			EtceteraAndroidManager.OnAlbumChooserSucceeded( newest );
	}

	/// <summary>
	/// The body is empty in this stub, so the file at the path keeps its size; the plugin would
	/// rescale the image there.
	/// </summary>
	public static void scaleImageAtPath( string pathToImage, float scale ) { }

	public static Texture2D textureFromFileAtPath( string filePath )
	{
		Texture2D tex = Texture2D.FromPng( File.ReadAllBytes( filePath ) );
		tex.name = Path.GetFileName( filePath );
		return tex;
	}
}

public class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action<string> albumChooserSucceededEvent;
	public static event Action<string> photoChooserSucceededEvent;

	internal static void OnAlbumChooserSucceeded( string path )
	{
		if( albumChooserSucceededEvent != null )
			albumChooserSucceededEvent( path );
	}
}
