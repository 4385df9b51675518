using UnityEngine;
using UnityEngine.UI;


public class Tutorial : MonoBehaviour {
	public AudioClip bgm;
	public Transform[] stepTransforms;
	
	public GameObject[] pages;
	
	public Text tutorial1Text;
	public Text tutorial2Text;
	public Text tutorial3Text;
	public Text tutorial4Text;
	public Text tutorial5Text;
	public Text tutorial6Text;
	public Text tutorial7Text;
	
	private bool isSkipping = false;
	private int curStep;
	
	/// <summary>
	/// Initialize the tutorial
	/// </summary>
	private void Start(){
		AudioManager.PlayBGM(bgm);
		pages[0].SetActive(true);
		FlurryHelper.LogEvent("Level 1 - Start Tutorial");
	}
	
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("LevelSelection");
		}
	}
	
	/// <summary>
	/// Transition to the next step
	/// </summary>
	public void NextStep(){
		pages[curStep].SetActive(false);
		curStep++;
		pages[curStep].SetActive(true);
	}
	
	/// <summary>
	/// Skip this tutorial
	/// </summary>
	public void Skip() {
		FlurryHelper.LogEvent("Level 1 - Skip Tutorial");
		isSkipping = true;
		Done();
	}
	
	/// <summary>
	/// Notification from the last step that you are now finished with the tutorial
	/// </summary>
	public void Done () {
		if(!isSkipping){
			FlurryHelper.LogEvent("Level 1 - Finish Tutorial");
		}
		Loader.LoadLevel(0);
	}
	

}
