/*
 * If the shared cache has finished downloading, builds a centered sprite from the downloaded
 * texture and shows it. Otherwise it hides the promo object and asks the cache instance, by
 * message, to fetch again.
 */
using UnityEngine;

public class Inter_YoyoHeadImage : MonoBehaviour {

  public GameObject yoyoObject;
  
	// Use this for initialization
	void Start () {
      if(Inters_YoyoImageCache.bUrlLoad){
          Texture2D mainTexture = Inters_YoyoImageCache.wwwUrl.texture ;
          Sprite mainSprite = Sprite.Create(mainTexture, new Rect(0, 0, mainTexture.width, mainTexture.height), new Vector2(0.5f, 0.5f));
          GetComponent<SpriteRenderer>().sprite = mainSprite;
      }else {
          yoyoObject.gameObject.SetActive(false);
          Inters_YoyoImageCache.Instance.gameObject.SendMessage("RefreshImage");
      }
	}
}
