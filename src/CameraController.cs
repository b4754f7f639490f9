/*
 * Eases the camera each frame toward the player's x and y while keeping its own depth; smoothSpeed
 * times frame time sets the blend.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{

    public GameObject _player;
    private Vector3 _targetPosition;
    public float smoothSpeed = 5f;

    void Update()
    {
        _targetPosition = new Vector3(_player.transform.position.x, _player.transform.position.y, transform.position.z);
        transform.position = Vector3.Lerp(transform.position, _targetPosition, smoothSpeed * Time.deltaTime);

    }
}
