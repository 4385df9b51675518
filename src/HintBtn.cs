/*
 * Shows the saved hint count and switches the sprite among three states, indexing the sprites by
 * state order: HINT 0, VIEW 1, GET 2. With no hints it shows GET and retargets the sibling
 * Button's message. RefreshHints and HintSeen are private, so other code can reach them only as
 * Unity messages.
 */
using UnityEngine;

public class HintBtn : MonoBehaviour {
	TextMesh countMesh;
	
	public Sprite[] sprites;
	
	enum State{ HINT, VIEW, GET}
	State curState;
	
	SpriteRenderer spriteRenderer;
	
	void Awake() {
		// The count label is the TextMesh on the first child.
		if(countMesh == null)	countMesh = transform.GetChild(0).GetComponent<TextMesh>();
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		countMesh.text = SaveData.HintCount.ToString();
		if(SaveData.HintCount == 0){
			ChangeState(State.GET);
			GetComponent<Button>().message = "BuyHints";
		}
	}
	
	void RefreshHints() {
		// At zero hints nothing changes, so the button stays in the GET state.
		if(SaveData.HintCount != 0){
			countMesh.renderer.enabled = true;
		countMesh.text = SaveData.HintCount.ToString();
		ChangeState(State.HINT);
		GetComponent<Button>().message = "ShowHints";
		}
	}
	
	void HintSeen() {
		ChangeState(State.VIEW);
	}
	
	void ChangeState(State newState) {
		curState = newState;
		spriteRenderer.sprite = sprites[(int)curState];
		if(curState == State.HINT)
			countMesh.renderer.enabled = true;
		else
			countMesh.renderer.enabled = false;
	}
}
