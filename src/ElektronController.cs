/*
 * Moves one electron by a small state machine of four flags: following the player, flying back to
 * the player, flying back to an enemy, and orbiting an enemy. Update acts only on the first true
 * flag in that order, and each branch clears the other flags. Contact with a Player- or
 * Enemy-tagged object switches the electron into a follow mode and disables its collider. Fire and
 * EnemyFire launch it with a fixed force and start two timers. The first timer re-enables the
 * collider after 0.1 s, and the second switches to the return flight after 1 s unless the electron
 * was caught in the meantime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElektronController : MonoBehaviour
{
    [HideInInspector]
    public Rigidbody2D _rigidbody;

    /// <summary>
    /// Scales the trailing offset in the isKatie mode and the spin step in orbit mode; with 1, the
    /// trail offset is 0.5 + 0.4 = 0.9.
    /// </summary>
    [HideInInspector]
    public float _followDistance;

    /// <summary>
    /// Spin step multiplier used while orbiting an enemy.
    /// </summary>
    [HideInInspector]
    public float _enemyFollowDistance;

    private float _actualOffsetX;
    /// <summary>
    /// _returnForce is used as a Lerp rate rather than a physics force, while _fireForce is the
    /// magnitude passed to AddForce.
    /// </summary>
    private float _offsetX = 0.5f, _offsetY = -0.1f, _smoothSpeed = 2f, _electronRotationSpeed = 0.2f,_returnForce=10f, _fireForce = 700f;

    /// <summary>
    /// The Player-tagged object found in Start; it is the follow centre, the return point after
    /// Fire, and the aim point for EnemyFire.
    /// </summary>
    private GameObject _target;
    private PlayerController _player;
    private CircleCollider2D _circleCollider;

    [HideInInspector]
    public bool _isFollowingPlayer, _isBeingFired;

    private bool _isBeingFiredByEnemy;

    private Vector2 _firePoint;
    private Vector3 _vec3FirePoint;
    private bool _isFollowingEnemy;
    /// <summary>
    /// Set on contact with an enemy; it is the orbit centre and the return point after EnemyFire.
    /// </summary>
    private GameObject _enemy;

    private AudioSource _audioSource;

    /// <summary>
    /// True after Fire and false after EnemyFire; while true, each enemy hit takes one from the
    /// player's _electronCounter.
    /// </summary>
    [HideInInspector]
    public bool _wasShotByPlayer;

    [SerializeField]
    private AudioClip _collectIonSound, _hitWithIonSound, _slurpSound;

    void Start()
    {
        _target = GameObject.FindGameObjectWithTag("Player");
        if (_target!=null)
        {
            _player= _target.GetComponent<PlayerController>();
        }

        _rigidbody = this.GetComponent<Rigidbody2D>();
        _circleCollider = this.GetComponent<CircleCollider2D>();
        // Kinematic until fired, so physics does not move the electron before a shot.
        _rigidbody.isKinematic = true;

        _audioSource = this.gameObject.AddComponent<AudioSource>();
        // playOnAwake is off, so sound plays only through PlaySomeSound.
        _audioSource.playOnAwake = false;
    }



    void Update()
    {
        if (_isFollowingPlayer)
        {
            _isFollowingEnemy = false;
            _isBeingFiredByEnemy = false;
            _isBeingFired = false;
            if (_player.isKatie)
            {
                if (_player.facingRight)
                {
                    // Facing right puts the electron on the left, behind the player; with
                    // _followDistance 1, the offset is -0.9.
                    _actualOffsetX = -(_offsetX + (_followDistance * 0.4f));
                } else {
                    _actualOffsetX = _offsetX + (_followDistance * 0.4f);
                }
                // The body is non-kinematic after a catch, so leftover velocity would drift it
                // between frames against the Lerp.
                if (_rigidbody.velocity!=Vector2.zero)
                {
                    _rigidbody.velocity = Vector2.zero;
                }
                // Each frame closes a fraction of the gap equal to 2 × deltaTime, about 3.3% at 60
                // fps, giving a lagging trail.
                transform.position = Vector2.Lerp(transform.position, new Vector2(_target.transform.position.x + _actualOffsetX, _target.transform.position.y +_offsetY), _smoothSpeed * Time.deltaTime);
            }
            else
            {
                // Orbit: the spin accumulates in the rotation, the position is reset to the
                // centre, and then Translate moves 0.81 along the rotated local up axis, so the
                // electron sits on a circle of radius 0.81.
                transform.Rotate(0, 0, _electronRotationSpeed * _followDistance);
                transform.position = new Vector2(_target.transform.position.x, _target.transform.position.y);
                transform.Translate(new Vector2(0, 0.81f));
                transform.Rotate(0, 0, 90 * Time.deltaTime);
            }

        }else if (_isBeingFired)
        {
            _isBeingFiredByEnemy = false;
            _isFollowingEnemy = false;
            _isFollowingPlayer = false;
            // Pulls the electron toward the player's current position at a rate of 10 × deltaTime
            // per frame until a Player contact catches it.
            transform.position = Vector2.Lerp(transform.position, new Vector2(_target.transform.position.x, _target.transform.position.y), _returnForce * Time.deltaTime);

        }else if (_isBeingFiredByEnemy)
        {
            _isBeingFired = false;
            _isFollowingEnemy = false;
            _isFollowingPlayer = false;
            transform.position = Vector2.Lerp(transform.position, new Vector2(_enemy.transform.position.x, _enemy.transform.position.y), _returnForce * Time.deltaTime);

        }else if (_isFollowingEnemy)
        {
            _isFollowingPlayer = false;
            _isBeingFiredByEnemy = false;
            _isBeingFired = false;
            transform.Rotate(0, 0, _electronRotationSpeed * _enemyFollowDistance);
            transform.position = new Vector2(_enemy.transform.position.x, _enemy.transform.position.y);
            transform.Translate(new Vector2(0, 0.81f));
            transform.Rotate(0, 0, 90 * Time.deltaTime);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // Catching disables the collider, so the electron gets no further contacts until the next
        // shot re-enables it.
        if (coll.gameObject.tag == "Player")
        {
            _rigidbody.velocity = Vector2.zero;
            _isBeingFired = false;
            _isFollowingEnemy = false;
            _isBeingFiredByEnemy = false;
            _circleCollider.enabled = false;
            _rigidbody.isKinematic = false;
            _isFollowingPlayer = true;
            PlaySomeSound(_collectIonSound);
        }

        // The Enemy branch runs after the Player branch, so on a single contact with an object
        // carrying the Enemy tag, this branch decides the final state.
        if (coll.gameObject.tag == "Enemy")
        {
            _rigidbody.velocity = Vector2.zero;
            _isBeingFiredByEnemy = false;
            _isBeingFired = false;
            _isFollowingPlayer = false;
            _circleCollider.enabled = false;
            _rigidbody.isKinematic = false;
            _isFollowingEnemy = true;
            _enemy = coll.gameObject;
            PlaySomeSound(_hitWithIonSound);

            if (_wasShotByPlayer)
            {
                _player._electronCounter -= 1;
            }

        }
    }

    /// <summary>
    /// Same capture as the collision path, for enemy trigger colliders, but with its own sound.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Enemy")
        {
            _rigidbody.velocity = Vector2.zero;
            _isBeingFiredByEnemy = false;
            _isBeingFired = false;
            _isFollowingPlayer = false;
            _circleCollider.enabled = false;
            _rigidbody.isKinematic = false;
            _isFollowingEnemy = true;
            _enemy = coll.gameObject;
            PlaySomeSound(_slurpSound);
            if (_wasShotByPlayer)
            {
                _player._electronCounter -= 1;
            }   
        } 
    }

    public void Fire()
    {
        // A return timer left from an earlier shot must not steer this one.
        StopAllCoroutines();
        _wasShotByPlayer = true;
        _isFollowingPlayer = false;
        _isBeingFired = false;
        _isBeingFiredByEnemy = false;
        _isFollowingEnemy = false;
        _rigidbody.isKinematic = false;

        // The collider stays as it was for 0.1 s, so the electron cannot touch anything right
        // after it leaves.
        StartCoroutine(WaitTimeForShooting());
        // The mouse screen position becomes a world point through the ray origin, and z is zeroed
        // so the aim stays in the 2D plane.
        _firePoint = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
        _vec3FirePoint = new Vector3(_firePoint.x, _firePoint.y, 0f);
        // Normalizing makes the launch force always equal _fireForce, however far the aim point
        // is.
        Vector2 direction = (_vec3FirePoint - this.transform.position).normalized;
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.AddForce(direction * _fireForce);
        StartCoroutine(WaitTimeForReturn());
    }

    public void EnemyFire()
    {
        StopAllCoroutines();
        _wasShotByPlayer = false;
        _isFollowingEnemy = false;
        _isBeingFired = false;
        _isBeingFiredByEnemy = false;
        _isFollowingPlayer= false;
        _rigidbody.isKinematic = false;

        StartCoroutine(WaitTimeForShooting());

        // Enemy shots aim at the player's current position instead of the mouse.
        _vec3FirePoint = new Vector3(_target.transform.position.x, _target.transform.position.y, 0f);
        Vector2 direction = (_vec3FirePoint - this.transform.position).normalized;
        _rigidbody.velocity = Vector2.zero;
        _rigidbody.AddForce(direction * _fireForce);
        StartCoroutine(WaitTimeForReturnEnemy());

    }

    IEnumerator WaitTimeForReturn()
    {
        yield return new WaitForSeconds(1f);
        // The return flight begins only if nothing caught the electron during the 1 s flight.
        if (!_isFollowingEnemy && !_isFollowingPlayer && !_isBeingFiredByEnemy)
        {
            _isBeingFiredByEnemy = false;
            _isFollowingEnemy = false;
            _isFollowingPlayer = false;
            _isBeingFired = true;
            // Kinematic, so the Lerp-driven return is not disturbed by physics.
            _rigidbody.isKinematic = true;
        }
    }

    IEnumerator WaitTimeForReturnEnemy()
    {
        yield return new WaitForSeconds(1f);
        if (!_isFollowingPlayer && !_isFollowingEnemy && !_isBeingFired)
        {
            _isBeingFired = false;
            _isFollowingEnemy = false;
            _isFollowingPlayer = false;
            _isBeingFiredByEnemy = true;
            _rigidbody.isKinematic = true;
        }
    }

    IEnumerator WaitTimeForShooting()
    {
        yield return new WaitForSeconds(0.1f);
        // The collider is restored only if the electron was not caught within 0.1 s.
        if (!_isFollowingPlayer && !_isFollowingEnemy)
        {
            _isBeingFired = false;
            _isFollowingEnemy = false;
            _isFollowingPlayer = false;
            _isBeingFiredByEnemy = false;
            _rigidbody.isKinematic = false;
            _circleCollider.enabled = true;
        }
    }

    void PlaySomeSound(AudioClip audioclip)
    {
        // A single AudioSource is shared, so a new clip cuts off any clip still playing.
        _audioSource.clip = audioclip;
        _audioSource.Play();
    }

}
