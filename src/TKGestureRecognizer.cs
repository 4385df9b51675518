/*
 * Base class for gesture recognizers. Subclasses override the touch callbacks, claim touches
 * through initializeNewTouches, and report progress through setState, which fires
 * stateChangedEvent only on a real change. All recognizers share TouchKit's static touch list and
 * active recognizer list. Because of that, starting a gesture can also step an ended recognizer
 * that used the same touches.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public enum TKGestureRecognizerState
{
	Possible,
	Began,
	FailedOrEnded,
	RecognizedAndStillRecognizing,
	Recognized
}


public class TKGestureRecognizer
{
	public TKGestureRecognizerState state;
	public bool enabled = true;

	public Action stateChangedEvent;
	
	public void ManuallyStartGestureRecognizer()
	{
		// Only a recognizer still in Possible is moved to Began; any other state is left as it is.
		if (state == TKGestureRecognizerState.Possible)
			state = TKGestureRecognizerState.Began;
	}


	#region Internal

	protected List<TKTouch> _touches = new List<TKTouch>();

	internal virtual void touchesBegan( List<int> touchIndices ){}
	internal virtual void touchesMoved(){}
	internal virtual void touchesEnded(){}
	internal void touchesRemoved(){ _touches.Clear(); }


	protected void setState( TKGestureRecognizerState newState )
	{
		// Setting the state it already has does not notify listeners.
		if( state != newState )
		{
			state = newState;

			// notify a change in state
			if( stateChangedEvent != null )
				stateChangedEvent();
		}
	}


	protected void initializeNewTouches( List<int> touchIndices, int touchesRequiredToBegin )
	{
		foreach( var touch in touchIndices )
		{
			// Start and tap location are both reset to the current position, so the swipe distance
			// checked later is measured from this point.
			var rtouch = TouchKit.touches[touch];

			// store the start position for the touch so we can check if its crossed the swipe tolerance
			rtouch._touchStartPosition = rtouch._tapLocation = rtouch.position;
		}

		_touches.AddRange( TouchKit.getTouchesForIndices( touchIndices ) );

		// see if we have an existing gesture with the same touches that may have ended
		var existingEndedGesture = findEndedRecognizerWithTouchIndices( touchIndices );
		if( existingEndedGesture != null )
			existingEndedGesture.setState( TKGestureRecognizerState.FailedOrEnded );

		// kick off our recognizer if we are starting with the correct number of touches
		if( _touches.Count == touchesRequiredToBegin )
		{
			setState( TKGestureRecognizerState.Began );

			// if we had an existing recognizer that just ended go ahead and single step forward so we start on the right frame
			if( existingEndedGesture != null )
				existingEndedGesture.setState( TKGestureRecognizerState.Began );
		}
	}


	/// <summary>
	/// Called when at least one touch changes from the required number, but there are still enough touches to support the gesture.
	/// </summary>
	protected void handleTouchCancelled( int cancelledTouch )
	{
		// Removing a touch also drops its id from TouchKit._recognizerLastState, so TouchKit no
		// longer holds a last state for that touch.
		_touches.RemoveAll( touch => {
			if( touch.index == cancelledTouch )
			{
				// grab a reference to the tap so we can remove it as the most active
				TouchKit._recognizerLastState.Remove( touch._id );

				return true;
			}
			return false;
		});
	}

	TKGestureRecognizer findEndedRecognizerWithTouchIndices( List<int> indices )
	{
		foreach( var recognizer in TouchKit.activeRecognizers )
		{
			if( recognizer.state == TKGestureRecognizerState.FailedOrEnded )
			{
				if( TouchKit.doTouchIndicesMatch( recognizer._touches, indices ) )
					return recognizer;
			}
		}
		return null;
	}

	#endregion
}
