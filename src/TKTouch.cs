/*
 * Holds the state of one finger or mouse touch, which TouchKit and the gesture recognizers read
 * and update: position, movement, phase, and the internal start and tap points.
 */
using UnityEngine;


public class TKTouch
{
	public Vector2 position { get; internal set; }
	public Vector2 deltaPosition { get; internal set; }

	public TouchPhase phase { get; internal set; }
	public bool isFinger { get; internal set; }
	public bool isMouse { get; internal set; }
	public bool isTethered { get; internal set; }

	// Indicates what the final gesture ended up being.
	public TKGestureRecognizer gestureRecognizer { get; internal set; }

	public Vector2 tapLocation {
		get
		{
			// Reads the nullable backing value, so reading this before any tap location is set
			// throws InvalidOperationException.
			return _tapLocation.Value;
		}
		internal set
		{
			_tapLocation = value;
		}
	}

	/// <summary>
	/// The numerical index (0-4) of this touch.
	/// </summary>
	public int index { get; internal set; }

	#region Internal

	internal int _id { get; set; }
	internal Vector2? _touchStartPosition { get; set; }
	internal Vector2? _tapLocation { get; set; }

	#endregion
}
