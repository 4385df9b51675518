/*
 * Creates one dot per five levels, rounded up, spaced left to right, and lights the selected one.
 * For example, 12 levels give ceil(2.4) = 3 dots at x of -3, -2.625 and -2.25.
 */
using UnityEngine;

public class PageDots : MonoBehaviour {
	public Transform dotPrefab;
 
    void Awake () {
        int dsCnt = (int) Mathf.Ceil( LevelData.levels.Count / 5f );
        float offset = -3f;
		for (int i = 0; i < dsCnt; i++) {
			Transform dot = (Transform) Instantiate(dotPrefab,Vector3.zero,Quaternion.identity);
			dot.parent = transform;
            dot.localPosition = new Vector3(offset,0,0);
            offset+=0.375f;
		}
    }

    public void Refresh(int sel) {
	     for (int i = 0; i < transform.childCount; i++) {
	      if(sel ==i){
            // Each dot's second child is its selected marker. An index outside the range leaves
            // every marker off.
            transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
	      }else {
            transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
	      }
	  }
    }
}
