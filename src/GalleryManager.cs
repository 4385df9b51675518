/*
 * Opens the photo album picker on start and loads LevelEnd when Escape, the Android back key, is
 * pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class GalleryManager : MonoBehaviour {
	public RawImage photo;
	// Use this for initialization
	void Start () {
		EtceteraAndroid.promptForPictureFromAlbum("albumImage.jpg");
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel ("LevelEnd");
		}
	}
}
