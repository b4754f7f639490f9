using UnityEngine;

/// <summary>
/// Has no logic; ElektronController changes PlayerController._electronCounter directly.
/// </summary>
public class ElectronCounter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
