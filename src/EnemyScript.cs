using System;
using System.Collections;
using System.Collections.Generic;                                                                              //Generic Lists. Cannot me used in javascript.
using UnityEngine;

/// <summary>
/// Enemy driven by a per-frame state machine; StateCheck picks the state from grounding, electron
/// count and distance to the player, then Update acts on it.
/// </summary>
public class EnemyScript : MonoBehaviour {

    //Enum declarations for significant enemyStates
    public enum enemyStates { PATROLE, FOLLOW, SHOOT, JUMP, STANDING };
    //Rigidbody and animation initialization
    private Rigidbody2D rBody;
    private Animator anim;
    //Private vector3 for the default start position for patroling of the enemy itself
    private Vector3 startPosition;
    //Player character control
    private GameObject player;
    //Movement speed variables for the follow and the  patrole state
    public float followSpeed = 12f;
    public float patroleSpeed = 5f;
    //Facing right variable for the patroling of the enemy character.  Always initialize as true
    private bool facingRight = true;
    //Patrole state position offset, so that the character doesn't target aposition perfectly. Otherwise it will target the position over
    //and over indefenitely
    public float patrolePositionOffset = 0.4f;
    //Initialize total electron count for the whole enemy character, it vary from 0 to max amount of its electrons
    //Public proton count. So you can manually adjust the amount of protons
    public int protonCount = 3;
    private int electronCount;
    //Direction in which the character is going to jump
    private int jumpDirection = 1;
    //Jump force, so that the character doesn't jump that high anymore
    public float jumpForce = 700;
    //Enemy variables to calculate the distance between the patrole limits
    public float patroleDistance = 3f;
    //Timer in between every shot
    public float timeBetweenShots = 2f;
    //Defining the prefab of cilinder or the pipeline of a prefab
    public bool isCylinder;
    //Electron stack of the enemy
    //It inits the electron stack on every start function on the enemy prefab
    private Stack<ElektronController> _electronStack;
    //circle collided for ground, to find out what to check
    public Transform groundCheck;
    //Radius of the circle, so how far away the circle checks for the impact area
    private float m_GroundRadius = 0.0001f;
    //Binary check for the ground
    private bool isGrounded;
    //Grounded layer mask, so it checks both the top and the bottom part for the triggers, might be detected otw.
    public LayerMask m_WhatIsGround;
    //Bool for jump action
    private bool jump;
    //Distance calculation variable between Vector any
    private float distanceToPlayer;
    //Sight raadius object variable
    public float sightRadius = 20f;
    //Shoot radius object variable
    public float shootRadius = 10f;
    //Enemy state manager variable
    public enemyStates enemyState;
    //Patrole position calculations variables
    private Vector3 rightPatrolePosition;
    private Vector3 leftPatrolePosition;
    //Time passed since last shot
    private float lastShot;
    private AudioSource _audioSource;
    [SerializeField] private AudioClip _enemyShootingSound;
    [SerializeField] private AudioClip _enemyJumpSound;

    // Use this for initialization
    void Start() {
        //Initialize electron stack preview settings
        _electronStack = new Stack<ElektronController>();
        //On the start, assign the animator and rigidbody
        anim = GetComponent<Animator>();
        //Init electroncount for the whole enemy prefab
        electronCount = protonCount + 1;
        // Starts at protons plus one, and nothing shown changes it, so the electronCount == 0
        // branch in StateCheck is only reached if this is set elsewhere.
        rBody = GetComponent<Rigidbody2D>();
        //Set the player character in
        player = GameObject.FindGameObjectWithTag("Player");
        //Get the starting position from the enemy object
        startPosition = transform.position;
        //Setup the patroling positions
        rightPatrolePosition = startPosition + new Vector3(patroleDistance / 2, 0, 0);
        // With patroleDistance 3 the turn points sit 1.5 units either side of the start position.
        leftPatrolePosition = startPosition - new Vector3(patroleDistance / 2, 0, 0);
        //All the enemies have a state. So everys tart, if the enemy if pipeline, then it does not have any state
        //It is still
        _audioSource = gameObject.AddComponent<AudioSource>();
        // Clips are swapped in and out by PlaySomeSound, so nothing should sound on enable.
        _audioSource.playOnAwake = false;
        // Standing enemies never leave this state, because StateCheck returns early for cylinders.
        if (isCylinder) {
            enemyState = enemyStates.STANDING;
        }
    }

    // Update is called once per frame
    void Update() {
        //Grounded state check that is handled by circle overlap
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, m_GroundRadius, m_WhatIsGround);
        anim.SetBool("Grounded", isGrounded);
        anim.SetFloat("vSpeed", rBody.velocity.y);

        // StateCheck runs before distanceToPlayer is refreshed, so it decides with last frame's
        // distance (0 on the very first frame).
        StateCheck();

        //Calls the distance in between vector
        distanceToPlayer = CalcDistBetweenVectors(transform.position, player.transform.position);
        //If there is any electrons left in the stack, keep track of the time passed. If the stack is empty, no more counting
        if (_electronStack.Count != 0) {
            // The timer only grows while there is ammo, so an enemy that picks up electrons after
            // a long empty spell still has to wait a full interval before it fires.
            lastShot += Time.deltaTime;
        }
        //Anything and everything that can work for a state goes here with the switch cases
        switch(enemyState) {
            case enemyStates.PATROLE:
                //Recalculate the positions between patrole to make sure the current is always correct
                rightPatrolePosition = startPosition + new Vector3(patroleDistance / 2, 0, 0);
                // Recomputed every frame because StateCheck moves startPosition whenever the enemy
                // drops back into patrol.
                leftPatrolePosition = startPosition - new Vector3(patroleDistance / 2, 0, 0);
                float patroleDirection = 0f;
                //If the enemy is anywhere in the patrole offset, change the direction of it, so it does not overshoot the player
                //area and give sudden changes to the game as it will make it most likely feel unfair towards the player
                if(CalcDistBetweenVectors(transform.position, rightPatrolePosition) <= patrolePositionOffset) {
                    // Turning toward the centre, not flipping, so frames spent inside the band
                    // cannot turn the enemy back out again.
                    facingRight = false;
                } else if(CalcDistBetweenVectors(transform.position, leftPatrolePosition) <= patrolePositionOffset) {
                    facingRight = true;
                } if(facingRight) {
                    patroleDirection = 1f;
                } else {
                    patroleDirection = -1f;
                }
                //Movement applying
                rBody.velocity = new Vector2(patroleDirection * patroleSpeed, rBody.velocity.y);
                break;

            case enemyStates.FOLLOW:
                //Set direction of the enemy, such that it will always face the player character
                if(transform.position.x <= player.transform.position.x) {
                    facingRight = true;
                } else {
                    facingRight = false;
                } if(facingRight) {
                    patroleDirection = 1f;
                } else {
                    patroleDirection = -1f;
                } if(isGrounded && jump) {
                    // The jump is only taken when the player is higher; otherwise this frame
                    // applies no horizontal movement at all.
                    if(transform.position.y < player.transform.position.y) {
                        //Remove another double jumps
                        jump = false;
                        //adds force
                        rBody.AddForce(new Vector2(0, jumpForce));
                        //adds state
                        enemyState = enemyStates.JUMP;
                    }
                } else {
                    //Movement speed of the follow state for the character is always faster than patroling
                    rBody.velocity = new Vector2(patroleDirection * followSpeed, rBody.velocity.y);
                }
                break;

            // Chasing and jumping run as in FOLLOW, but the velocity is zeroed straight after, so
            // only a jump force carries over into this frame.
            case enemyStates.SHOOT:
                //Same goes for the follow state, but only when state == SHOOT
                if(transform.position.x <= player.transform.position.x) {
                    facingRight = true;
                } else {
                    facingRight = false;
                } if(facingRight) {
                    patroleDirection = 1f;
                } else {
                    patroleDirection = -1f;
                } if(isGrounded && jump) {
                    if(transform.position.y < player.transform.position.y) {
                        jump = false;
                        rBody.AddForce(new Vector2(0, jumpForce));
                        enemyState = enemyStates.JUMP;
                        PlaySomeSound(_enemyJumpSound);
                    }
                } else {
                    rBody.velocity = new Vector2(patroleDirection * followSpeed, rBody.velocity.y);
                }
                //Once the state has been changed to shoot, the velocity should stop everything
                rBody.velocity = Vector2.zero;
                //The time since the last shot is tracked constantly, so the timer has to reach the time between shots
                if(lastShot >= timeBetweenShots) {
                    //If the electron stack still has something in the the, then pop it out and fire it
                    if(_electronStack.Count != 0) {
                        //Get electron from stack, then remove it, then shoot
                        // The popped electron is no longer tracked by the enemy; firing it is left
                        // to ElektronController.
                        _electronStack.Pop().EnemyFire();
                        PlaySomeSound(_enemyShootingSound);
                    }
                    // Reset even with an empty stack, though with no ammo lastShot is not
                    // advancing anyway.
                    lastShot = 0;
                }
                break;

            case enemyStates.JUMP:
                //If the enemy is in the air, it has to choose it's orientation accordingly
                if (transform.position.x <= player.transform.position.x) {
                    facingRight = true;
                } else {
                    facingRight = false;
                }
                if (facingRight) {
                    patroleDirection = 1f;
                } else {
                    patroleDirection = -1f;
                }
                // Air steering is 2 faster than follow speed so the jump covers ground toward the
                // player.
                rBody.velocity = new Vector2(patroleDirection * (followSpeed + 2), rBody.velocity.y);
                break;

            case enemyStates.STANDING:
                //If the distance to player is or greater than shootarea, the object should stay still
                if(distanceToPlayer >= shootRadius) {
                    // Returns out of Update entirely; no code runs after the switch anyway.
                    return;
                }
                //Other wise keep standing around look at the character until time has passed usually, it rarely changes state after it has spotted the player either way
                rBody.velocity = Vector2.zero;
                //Shooting logic just like with the shoot state
                if(lastShot >= timeBetweenShots) {
                    if(_electronStack.Count != 0) {
                        _electronStack.Pop().EnemyFire();
                        PlaySomeSound(_enemyShootingSound);
                    }
                    lastShot = 0;
                }
                break;
        }
    }
    //Function for the calcuation of the distance between two given positions. Returning float
    private float CalcDistBetweenVectors(Vector2 localPosition, Vector2 otherPosition) {
       // Plain Euclidean distance, equivalent to Vector2.Distance; e.g. (0,0) to (3,4) gives 5.
       return Mathf.Sqrt(Mathf.Pow((localPosition.x - otherPosition.x), 2) + Mathf.Pow((localPosition.y - otherPosition.y), 2));
    }

    //The state check function for ALL the states
    public void StateCheck() {
        //If the character is not grounded or the object is cylinder, dont check it and don't afffect it
        if(!isGrounded || isCylinder) {
            // Mid-air enemies keep their state, so a JUMP state lasts until landing.
            return;
        } else if (electronCount == 0) {
            //if it is and the electrons still gre below one, make it patrole around. And if the state has changed before, save the start position
            //of that state so that it patroles around in a fine manner
            if(enemyState != enemyStates.PATROLE) {
                // The patrol centre moves to wherever the enemy is when it starts patrolling, so
                // it patrols around its current spot rather than its spawn point.
                startPosition = transform.position;
            }
            enemyState = enemyStates.PATROLE;
        } else if(distanceToPlayer <= shootRadius) {
            //If the distance from the player is smaller than shoot radius, change state
            enemyState = enemyStates.SHOOT;
        } else if(distanceToPlayer <= sightRadius) {
            //If the player is spotted from the sight radius, then follow radius should be applied until the player is close up
            //enough depends on the shoot radius through another state check
            enemyState = enemyStates.FOLLOW;
        } else {
            //The last piece of the state and if all else fails, the state to change is patrole withe the same criteria like it was before
            //meaning that the start poisition should be saved once it is needed
            if(enemyState != enemyStates.PATROLE) {
                startPosition = transform.position;
            }
            enemyState = enemyStates.PATROLE;
        }
    }
    //Trigger 
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.tag.Equals("JumpTrigger")) {
            jump = true;
        }
        if (other.tag.Equals("JumpTriggerLeft")) {
            jump = true;
            // Both left and right triggers set the same direction of 1, and jumpDirection is not
            // read in this class.
            jumpDirection = 1;
        } else if (other.tag.Equals("JumpTriggerRight")) {
            jump = true;
            jumpDirection = 1;
        }

        if(other.tag.Equals("Die")) {
            // Falling into a Die zone returns the enemy to its current patrol centre, not
            // necessarily its spawn point.
            transform.position = startPosition;
        }
    }
    private void OnTriggerExit2D(Collider2D collision) {
        if (collision.tag.Equals("JumpTrigger")) {
            jump = false;
        }
    }
    //Electron colliding for the stack adding process
    private void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.tag == "Electron") {
            //Get electron class and put it in
            _electronStack.Push(coll.gameObject.GetComponent<ElektronController>());
            // The stack size at push time becomes the electron's follow slot, so each newly caught
            // electron trails at the next index.
            coll.gameObject.GetComponent<ElektronController>()._enemyFollowDistance = _electronStack.Count;

        }
    }
    private void PlaySomeSound(AudioClip audioclip) {
        _audioSource.clip = audioclip;
        _audioSource.Play();
    }
}
