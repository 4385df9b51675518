/*
 * Picks one assigned sprite at random on Awake. The integer Random.Range excludes its upper bound,
 * so every index can be chosen and none is out of range.
 */
using UnityEngine;

public class RandomButton : MonoBehaviour {
	public Sprite[] sprites;
	
	void Awake () {
		GetComponent<SpriteRenderer>().sprite = sprites[Random.Range(0, sprites.Length)];
	}
}
