/*
 * Stand-in of Unity's uGUI and events: buttons with their click event, images, raw images, texts,
 * sliders and input fields. They hold what the screen would show; nothing is drawn.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener( UnityAction call ) { listeners.Add( call ); }
		public void Invoke() { foreach( UnityAction a in listeners.ToArray() ) a(); }
	}
}

namespace UnityEngine.UI
{
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class RawImage : MonoBehaviour
	{
		public Texture2D texture;
		public void SetNativeSize() { if( texture ) transform.localScale = Vector3.one; }
	}

	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Slider : MonoBehaviour
	{
		public float value;
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}
}
