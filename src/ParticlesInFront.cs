using UnityEngine;

public class ParticlesInFront : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		GetComponent<ParticleRenderer>().renderer.sortingLayerName = "foreground";
		GetComponent<ParticleRenderer>().renderer.sortingOrder = 2;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
