using UnityEngine;

/// <summary>
/// Empty component; level changes are made by PlayerController on the transition tags.
/// </summary>
public class SceneTransition : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
