using UnityEngine;

/// <summary>
/// Shifts each background against the camera's horizontal movement to fake depth.
/// </summary>
public class Parallax : MonoBehaviour {
    public Transform[] backgrounds; //Array of storing backround images
    public float[] parallaxScales;  //Proportion of camera movement backgrounds should move with
    public float smoothing = 1f;    //How smooth parallax is going to be Make sure this above 0
    private Transform cam;    //refrence to the main camera transform
    private Vector3 previousCamPos; //Stores the position of the camera in the previous frame 

    void Awake() {
        //set up camera refrence
        cam = Camera.main.transform;
    }


    // Use this for initialization
    void Start() {
        //The previous position will be the initial refrence frame
        previousCamPos = cam.position;
        // Any scales set in the Inspector are overwritten here; each scale comes from the layer's
        // depth.
        parallaxScales = new float[backgrounds.Length];
        //Assigning corresponding parallaxScale for the backrounds
        for (int i = 0; i < backgrounds.Length; i++) {
            // Scale is minus z, so a layer at z = -2 moves 2 units per camera unit, opposite to
            // the camera; layers at positive z move with the camera.
            parallaxScales[i] = backgrounds[i].position.z*-1;
        }

    }


    // Update is called once per frame
    void Update() {
        //for each backround
        for (int i=0; i< backgrounds.Length; i++) {
            // A camera step of +1 on x with scale 0.5 gives a target 0.5 units to the left.
            float parallax = (previousCamPos.x - cam.position.x) * parallaxScales[i];

            float backgroundTargetPosX = backgrounds[i].position.x + parallax;

            Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, backgrounds[i].position.y, backgrounds[i].position.z);

            // With smoothing times deltaTime under 1 only part of the offset is applied each
            // frame, and the remainder is not carried into the next frame.
            backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing*Time.deltaTime);
        }

        // Stored after the loop so every layer uses the same camera delta this frame.
        previousCamPos = cam.position;
    }
}
