/*
 * Swaps to the pressed sprite on mouse down and sends the configured message, with its string
 * parameter, to the target. On mouse up it swaps to the released sprite.
 */
using UnityEngine;

public class Button : MonoBehaviour {
	public GameObject target;
	public string message;
	public string parameter;
	public Sprite downState;
	public Sprite upState;
	
	SpriteRenderer spriteRenderer;
	void Start(){
		spriteRenderer = GetComponent<SpriteRenderer>();
	}
	void OnMouseDown() {
		if(downState)spriteRenderer.sprite = downState;
		// DontRequireReceiver lets a target without a matching method ignore the message without
		// an error.
		if(target) target.SendMessage(message, parameter, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnMouseUp() {
		if(upState)spriteRenderer.sprite = upState;
	}
}
