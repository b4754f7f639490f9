/*
 * When the player enters this trigger in the Katie form and switchType is AndrewSwitch, it spawns
 * enough electrons at the player's position to reach maxElectrons, each flagged as being fired.
 */
using UnityEngine;

public class Switch : MonoBehaviour {
    public ElektronController electron;
    public string switchType;
    private PlayerController player;

    private void OnTriggerEnter2D(Collider2D other) {
        if(other.tag == "Player") {

            player = other.gameObject.GetComponent<PlayerController>();
     
                if (player.isKatie && switchType == "AndrewSwitch") {
                    int _electronsNeededForMax = player.maxElectrons - player._electronCounter;

                    // For example, maxElectrons 8 with a count of 3 spawns 5 electrons; a count at
                    // or above the maximum spawns none.
                    for (int i = 0; i < _electronsNeededForMax; i++) {
                        ElektronController _electron = Instantiate(electron, new Vector3(player.transform.position.x, player.transform.position.y, 0), Quaternion.identity);
                        _electron._isBeingFired = true;
                    }
                }

               if(!player.isKatie && switchType == "KatieSwitch") {
                }
            }
        }
    }
