using UnityEngine;

[ExecuteInEditMode]
public class SortingLayer : MonoBehaviour {
    public int myLayerNumber = 0;
    // Use this for initialization
    void Start () {
	
    }
	
    // Update is called once per frame
    void Update () {
        renderer.sortingOrder = myLayerNumber;
    }
}
