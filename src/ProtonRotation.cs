using UnityEngine;

public class ProtonRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        // Spins 90 degrees per second, frame-rate independent.
        transform.Rotate(0, 0, 90 * Time.deltaTime);
	}
}
