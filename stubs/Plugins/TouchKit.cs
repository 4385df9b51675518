/*
 * Stand-in of the TouchKit library's core: each frame it turns the mouse into one TKTouch and
 * hands it to the added gesture recognizers.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TouchKit : MonoBehaviour
{
	public static List<TKTouch> touches = new List<TKTouch>();
	public static List<TKGestureRecognizer> activeRecognizers = new List<TKGestureRecognizer>();
	internal static Dictionary<int, TKGestureRecognizer> _recognizerLastState = new Dictionary<int, TKGestureRecognizer>();
	public static bool isScreenLarge { get { return false; } }
	public static int swipeToleranceInPoints = 50;
	public static float swipeToleranceInInches = 0.3f;
	static TouchKit instance;
	static int nextId;

	public static void addGestureRecognizer( TKGestureRecognizer recognizer )
	{
		if( !instance )
		{
			instance = new GameObject( "TouchKit" ).AddComponent<TouchKit>();
			DontDestroyOnLoad( instance.gameObject );
		}
		activeRecognizers.Add( recognizer );
	}

	public static void removeAllGestureRecognizers()
	{
		activeRecognizers.Clear();
	}

	public static Vector2 toTouchSpace( Vector2 inches ) { return inches; }

	internal static IEnumerable<TKTouch> getTouchesForIndices( List<int> indices )
	{
		return indices.Select( i => touches[i] );
	}

	internal static bool doTouchIndicesMatch( List<TKTouch> recognizerTouches, List<int> indices )
	{
		return recognizerTouches.Count == indices.Count && recognizerTouches.All( t => indices.Contains( t.index ) );
	}

	/// <summary>
	/// Only the left mouse button is read, as a single touch at index 0; the library itself follows
	/// every touch the device reports.
	/// </summary>
	void Update()
	{
		Vector2 at = Input.mousePosition;
		var recognizers = activeRecognizers.Where( r => r.enabled ).ToList();
		if( Input.GetMouseButtonDown( 0 ) )
		{
			touches = new List<TKTouch> { new TKTouch { _id = nextId++, index = 0, isMouse = true, position = at, phase = TouchPhase.Began } };
			foreach( var r in recognizers )
				r.touchesBegan( new List<int> { 0 } );
		}
		else if( touches.Count == 1 && ( Input.GetMouseButton( 0 ) || Input.GetMouseButtonUp( 0 ) ) )
		{
			TKTouch touch = touches[0];
			touch.deltaPosition = at - touch.position;
			touch.position = at;
			touch.phase = Input.GetMouseButtonUp( 0 ) ? TouchPhase.Ended : TouchPhase.Moved;
			foreach( var r in recognizers )
				if( touch.phase == TouchPhase.Moved )
					r.touchesMoved();
				else
				{
					r.touchesEnded();
					r.touchesRemoved();
				}
			if( touch.phase == TouchPhase.Ended )
				touches.Clear();
		}
	}
}
