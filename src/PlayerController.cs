/*
 * Drives the player character, whose isKatie form decides which jumps, shots and walls apply to
 * it. Update checks the ground, reads input and sets the jump and fire flags, and FixedUpdate
 * turns those flags into forces and clears them one physics step later. Collected electrons go
 * onto a stack that firing pops from. _electronCounter counts only electrons the player did not
 * shoot; it picks the form and is also read by Switch and UIController. Trigger tags load later
 * levels, move the restart point or send the player back to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerController : MonoBehaviour {

    [Header("Player setting properties")]
    [SerializeField] private float _maxSpeed = 5;
    [SerializeField] private float _movementForce = 365;
    [SerializeField] private float _jumpPower = 500;
    [SerializeField] private float _doubleJumpPower = 500;
    [Header("Prefabs")]
    [SerializeField] private AudioClip _singleJumpSound;
    [SerializeField] private AudioClip _doubleJumpSound;
    [SerializeField] private AudioClip _shootingSound;
    [SerializeField] private AudioClip _transformToKatieSound;
    [SerializeField] private AudioClip _transformToAndrewSound;
    /// <summary>
    /// Set to the spawn position in Start and moved by Checkpoint triggers; a Die trigger teleports
    /// the player back here.
    /// </summary>
    private Vector3 RestartPosition;


    [HideInInspector]
    public bool facingRight = true;
    [HideInInspector]
    public bool jump = false;
    [HideInInspector]
    public int _electronCounter = 0;
    [HideInInspector] public bool isKatie = true;
    [HideInInspector] public Rigidbody2D playerRigidbody;
    [HideInInspector] public int maxElectrons = 8;
    /// <summary>
    /// Created in Awake so collisions and other scripts can push onto it before Start runs; the
    /// last electron collected is the first one fired.
    /// </summary>
    [HideInInspector] public Stack<ElektronController> electronStack;
    private Animator _animator;
    private int _protonValue = 4;
    private bool isInJumpZone = false;
    private bool _isGrounded;
    private bool _doubleJump;
    private bool _specialDoubleJump;
    /// <summary>
    /// 0 on the ground, 1 after a ground jump or after a press inside a DoubelJump zone, and 2
    /// after an air jump; only Katie can jump in the air, and only from 0 or 1.
    /// </summary>
    private int _jumpCounter;
    private bool _fire;
    private AudioSource _audioSource;
    
    public Transform groundCheck;

    void Awake() {
        playerRigidbody = GetComponent<Rigidbody2D>();
        _animator = GetComponent<Animator>();
        electronStack = new Stack<ElektronController>();
        _audioSource = gameObject.AddComponent<AudioSource>();
        _audioSource.playOnAwake = false;
    }

    // Use this for initialization
    void Start () {
        RestartPosition = this.gameObject.transform.position;
    }
	
	// Update is called once per frame
	void Update () {

        // Grounded when the line from the pivot to groundCheck crosses anything on the Ground
        // layer.
        _isGrounded = Physics2D.Linecast(transform.position, groundCheck.position, 1 << LayerMask.NameToLayer("Ground"));

        if (_isGrounded){
            _jumpCounter = 0;
        }

        _animator.SetBool("Grounded", _isGrounded);
        _animator.SetBool("isKatie", isKatie);
        _animator.SetFloat("vSpeed", playerRigidbody.velocity.y);

        if(Input.GetButtonDown("Jump")){
            // A jump zone resets the counter to 1, so Katie gets another air jump even after using
            // her double jump: with the counter at 2, a press in the zone sets it to 1 and the
            // branch below sets it back to 2.
            if(isInJumpZone){
                _jumpCounter = 1;
                isInJumpZone = false;
            }
            if (_isGrounded) {
                PlaySomeSound(_singleJumpSound);
                jump = true;
                _jumpCounter = 1;
            } else if(isKatie && _jumpCounter == 0 && !_specialDoubleJump){
                _specialDoubleJump = true;
                _jumpCounter = 2;
                PlaySomeSound(_doubleJumpSound);
            } else if (isKatie && _jumpCounter == 1) {
                _doubleJump = true;
                _jumpCounter = 2;
                PlaySomeSound(_doubleJumpSound);
            }
        }

        if(Input.GetKeyDown(KeyCode.G)){
            if (isKatie) {
                _animator.SetTrigger("KatieTransition");
                isKatie = false;
                _jumpCounter = 0;
                PlaySomeSound(_transformToKatieSound);
            } else {
                _animator.SetTrigger("AndrewTransition");
                _jumpCounter = 0;
                isKatie = true;
                PlaySomeSound(_transformToAndrewSound);
            }
        }

        // Runs after the G key in the same frame, so a manual switch only lasts when the count is
        // exactly 4. With 2 electrons, a G press that clears isKatie is undone here at once; with
        // 5 electrons, a press that sets it is undone the same way.
        if(isKatie && _electronCounter > _protonValue){
            _animator.SetTrigger("KatieTransition");
            isKatie = false;
            _jumpCounter = 0;
            PlaySomeSound(_transformToKatieSound);
        }else if (!isKatie && _electronCounter < _protonValue){
            _animator.SetTrigger("AndrewTransition");
            _jumpCounter = 0;
            isKatie = true;
            PlaySomeSound(_transformToAndrewSound);
        }

        if(Input.GetButtonDown("Fire1") && !isKatie){
            _fire = true;
        }
    }

    void FixedUpdate () {

        float h = Input.GetAxisRaw ("Horizontal");

        // Flip only mirrors the sprite when the input points against the current facing, so
        // holding one direction never flips it twice.
        if (h > 0 && !facingRight || h < 0 && facingRight)
            Flip ();

        // The raw axis is -1, 0 or 1, so force is added only while the speed in the pressed
        // direction is below _maxSpeed. For example, h 1 at velocity 4 adds force and at velocity
        // 5 does not. Any overshoot is clamped to plus or minus _maxSpeed below.
        if (h * playerRigidbody.velocity.x < _maxSpeed)

            playerRigidbody.AddForce (Vector2.right * h * _movementForce);

        if (Mathf.Abs (playerRigidbody.velocity.x) > _maxSpeed)
            playerRigidbody.velocity = new Vector2 (Mathf.Sign (playerRigidbody.velocity.x) * _maxSpeed, playerRigidbody.velocity.y);

        // Each flag is cleared right after its DoJump, so a single press set in Update gives one
        // impulse here.
        if (jump) {
            DoJump(_jumpPower);
            jump = false;
        }

        if(_doubleJump){
            DoJump(_doubleJumpPower);
            _doubleJump = false;
        }

        if (_specialDoubleJump) {
                DoJump(_doubleJumpPower);
                _specialDoubleJump = false;
            }
        

        if(!isKatie && _fire){
            if (electronStack.Count != 0) {
                PlaySomeSound(_shootingSound);
                ElektronController electron = electronStack.Pop();
                electron.Fire();
            }
                // The request is cleared even when the stack is empty, so a press with no
                // electrons is dropped and does not fire later.
                _fire = false;
        }
    }

    void DoJump(float velocity){
        // Zeroing vertical velocity first gives every jump the same height whether the player was
        // rising or falling.
        playerRigidbody.velocity = new Vector2(playerRigidbody.velocity.x, 0f);
        playerRigidbody.AddForce (new Vector2 (0, velocity));
    }

    void Flip () {

        facingRight = !facingRight;

        Vector3 theScale = transform.localScale;

        theScale.x *= -1;

        transform.localScale = theScale;
    }

    void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.tag == "Electron"){
            ElektronController electronHandler = coll.gameObject.GetComponent<ElektronController>();
            electronStack.Push(electronHandler);
            // The follow distance is the electron's position in the stack, 1 for the first held.
            // Electrons the player shot and picks up again go back on the stack without raising
            // the counter.
            electronHandler._followDistance = electronStack.Count;
            if(!electronHandler._wasShotByPlayer) {
                _electronCounter++;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        //Scene Transition to level 2
        if(collision.gameObject.tag == "SceneTransition1") {
            SceneManager.LoadScene("Level_2");
        }
        //Scene Transition to level 3
        else if(collision.gameObject.tag == "SceneTransition2") {
            SceneManager.LoadScene("Level_3");
        }
        else if(collision.gameObject.tag == "Die") {
            transform.position = RestartPosition;
        }
        else if(collision.gameObject.tag == "Checkpoint") {
            RestartPosition = collision.gameObject.transform.position;
        } else if(collision.gameObject.tag == "DoubelJump") {
            isInJumpZone = true;
        }else if(collision.gameObject.tag == "EndOfGame" ){
           
        }
    }

    private void OnTriggerExit2D(Collider2D collision) {
        if(collision.gameObject.tag == "DoubelJump") {
        }
    }
    private void PlaySomeSound(AudioClip audioclip) {
        _audioSource.clip = audioclip;
        _audioSource.Play();
    }
}
