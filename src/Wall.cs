/*
 * A wall that lets one player form through and bounces the other. wallType Katie lets the player
 * pass when isKatie is true, and Andrew when it is false; on a mismatch the player is pushed along
 * _bounceDirection with _bounceForce. Passing works by telling physics to ignore this pair of
 * colliders on contact. Update turns collision back on every frame the form does not match, so the
 * wall becomes solid again after a form change.
 */
using UnityEngine;

public class Wall : MonoBehaviour {

    /// <summary>
    /// _player is whoever last touched the wall, while player is the assigned reference that Update
    /// checks every frame.
    /// </summary>
    private PlayerController _player;
    public PlayerController player;
    public string wallType;
    [SerializeField] private float _bounceForce = 2000;
    private Vector2 _bounceDirection;
    private AudioSource _audioSource;
    [SerializeField] private AudioClip _bounceOffWallSound;
    [SerializeField] private AudioClip _passWallSound;

	// Use this for initialization
	void Start () {
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.playOnAwake = false;

        // Only a rotation of 0 or 270 sets a bounce direction (270 rounded, as it reads back
        // inexact); any other angle leaves it at zero and the bounce force does nothing.
        if(transform.eulerAngles.z == 0) {
            _bounceDirection = Vector2.left;
        }

        if(Mathf.Round(transform.eulerAngles.z) == 270) {
            _bounceDirection = Vector2.up;
        }
    }
	
	// Update is called once per frame
	void Update () {

        if(wallType == "Katie")
        {
            if(!player.isKatie)
            {
                // Passing false re-enables collision between the player and this wall, undoing an
                // earlier ignore once the form no longer matches.
                Physics2D.IgnoreCollision(player.GetComponent<Collider2D>(), GetComponent<Collider2D>(), false);
            }
        }
        
        else if(wallType == "Andrew")
        {
            if(player.isKatie)
            {
                Physics2D.IgnoreCollision(player.GetComponent<Collider2D>(), GetComponent<Collider2D>(), false);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll) {

        if(coll.gameObject.tag == "Player") {

            _player = coll.gameObject.GetComponent<PlayerController>();

            if (wallType == "Katie") {

                if(!_player.isKatie) {
                    PlaySomeSound(_bounceOffWallSound);
                    _player.playerRigidbody.AddForce(_bounceDirection * _bounceForce);
                } else {
                    // This first touch has already collided, so the player only passes through
                    // from the next physics step on.
                    Physics2D.IgnoreCollision(coll.collider, GetComponent<Collider2D>());
                    PlaySomeSound(_passWallSound);
                }

            }else if(wallType == "Andrew") {

                if (_player.isKatie) {
                    PlaySomeSound(_bounceOffWallSound);
                    _player.playerRigidbody.AddForce(_bounceDirection * _bounceForce);
                } else {
                    Physics2D.IgnoreCollision(coll.collider, GetComponent<Collider2D>());
                    PlaySomeSound(_passWallSound);
                }
            }
        }
    }

    private void PlaySomeSound(AudioClip audioclip) {
        _audioSource.clip = audioclip;
        _audioSource.Play();
    }
}
