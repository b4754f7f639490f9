using UnityEngine;

public class rotate : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
        Vector3 r = transform.localEulerAngles;
        // A fixed 2 degrees per frame, so the spin speed follows the frame rate: 60 fps gives 120
        // degrees per second.
        r.z += 2;
        transform.localEulerAngles = r;
    }
}
