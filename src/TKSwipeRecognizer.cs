/*
 * Recognizes a one-touch swipe. A touch starts the gesture. Each move then checks whether the
 * touch has gone far enough from its start point in an accepted direction, and the larger axis of
 * that travel sets swipeDirection. After recognition the start point follows the touch, so later
 * travel is measured afresh. Ending the touch records its tap location and closes the gesture.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// The values are bit flags, so Horizontal, Vertical and All combine single directions and are
/// tested with bitwise AND.
/// </summary>
[Flags]
public enum TKSwipeDirection
{
	Left = 1 << 0,
	Right = 1 << 1,
	Up = 1 << 2,
	Down = 1 << 4,
	Horizontal = Left | Right,
	Vertical = Up | Down,
	All = Left | Right | Up | Down
}

public class TKSwipeRecognizer : TKGestureRecognizer
{
	/// <summary>
	/// Direction accepted. All means in all directions.
	/// </summary>
	public TKSwipeDirection gestureRecognizedDirection;
	
	/// <summary>
	/// The direction of the swipe.
	/// </summary>
	public TKSwipeDirection swipeDirection { get; private set; }

	public TKSwipeDirection completedSwipeDirection { get; private set; }

	public event Action<TKSwipeRecognizer> gestureRecognizedEvent;

	public TKSwipeRecognizer( TKSwipeDirection direction )
	{
		gestureRecognizedDirection = direction;
		// The swipe is recognized once it has travelled far enough in an accepted direction.
		stateChangedEvent += () => {
			if( state == TKGestureRecognizerState.RecognizedAndStillRecognizing )
			{
				completedSwipeDirection = swipeDirection;
				if( gestureRecognizedEvent != null )
					gestureRecognizedEvent( this );
			}
		};
	}
	
	internal override void touchesBegan( List<int> touchIndices )
	{
		// A swipe begins with exactly one touch.
		initializeNewTouches( touchIndices, 1 );
	}
	
	
	internal override void touchesMoved()
	{
		foreach( var touch in _touches )
		{
			if( touch.phase == TouchPhase.Moved )
			{
				if( hasTraveledMinimumPointsInAllowedDirection( touch.index ) )
				{
					// set the direction and begin the gesture
					setDirection( touch.position - touch._touchStartPosition.Value );
					setState( TKGestureRecognizerState.RecognizedAndStillRecognizing );
				}
				else if( state == TKGestureRecognizerState.RecognizedAndStillRecognizing && touch.phase == TouchPhase.Moved )
				{
					// reset to the current position as movement is banked in this direction
					touch._touchStartPosition = touch.position;
				}
			}
		}
	}
	
	
	internal override void touchesEnded()
	{
		// get the touch that is ending. it will be our tapLocation
		foreach( var touch in _touches )
		{
			// The ended touch's last position becomes its tap location before the state change is
			// announced, so listeners can read it.
			if( touch.phase == TouchPhase.Ended )
			{
				touch._tapLocation = touch.position;
				break;
			}
		}

		if( state != TKGestureRecognizerState.Recognized )
			setState( TKGestureRecognizerState.FailedOrEnded );
		else
			setState( TKGestureRecognizerState.Recognized );
	}


	bool hasTraveledMinimumPointsInAllowedDirection( int touchIndex )
	{
		var touch = TouchKit.touches[touchIndex];

		var delta = touch.position - touch._touchStartPosition.Value;
		var totalTravled = new Vector2( Mathf.Abs( delta.x ), Mathf.Abs( delta.y ) );

		// check for the correct direction of movement
		if( ( delta.y > 0 && ( gestureRecognizedDirection & TKSwipeDirection.Up ) == TKSwipeDirection.Up ) ||
			( delta.y < 0 && ( gestureRecognizedDirection & TKSwipeDirection.Down ) == TKSwipeDirection.Down ) ||
			( delta.x > 0 && ( gestureRecognizedDirection & TKSwipeDirection.Right ) == TKSwipeDirection.Right ) ||
			( delta.x < 0 && ( gestureRecognizedDirection & TKSwipeDirection.Left ) == TKSwipeDirection.Left ) )
		{
			var requiredWidth = ( float )TouchKit.swipeToleranceInPoints;
			var requiredHeight = requiredWidth;
			
			// The default tolerance is in points; on large screens it is converted from inches,
			// for each axis separately.
			if( TouchKit.isScreenLarge )
			{
				requiredWidth = TouchKit.toTouchSpace( new Vector2( ( float )TouchKit.swipeToleranceInInches, 0 ) ).x;
				requiredHeight = TouchKit.toTouchSpace( new Vector2( 0, ( float )TouchKit.swipeToleranceInInches ) ).y;
			}
			
			// Passing on either axis is enough: with a 50-point tolerance and Right accepted, a
			// move of (60, 5) passes even though y is small.
			return totalTravled.x >= requiredWidth || totalTravled.y >= requiredHeight;
		}
		return false;
	}


	void setDirection( Vector2 delta )
	{
		// Ties go to the horizontal axis: a delta of (30, 30) gives Right.
		if( Mathf.Abs( delta.y ) > Mathf.Abs( delta.x ) )
			swipeDirection = delta.y > 0 ? TKSwipeDirection.Up : TKSwipeDirection.Down;
		else
			swipeDirection = delta.x > 0 ? TKSwipeDirection.Right : TKSwipeDirection.Left;
	}
}
