/*
 * Snaps this object onto toFollow's full position every frame.
 */
using UnityEngine;

public class FollowLight2d : MonoBehaviour {
  public GameObject toFollow;
  void Update () {
    gameObject.transform.position = toFollow.transform.position;
  }
}
