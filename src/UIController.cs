/*
 * Shows the player's electron count every frame. At exactly 4 it shows the animatedFour object
 * instead of the image; otherwise it shows the sprite at that count's index, so electronsArray
 * needs an entry for every other count reached.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {
    public PlayerController player;
    public Image currentElectrons;
    public Sprite[] electronsArray;
    public GameObject animatedFour;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if(player._electronCounter == 4) {
            animatedFour.SetActive(true);
            currentElectrons.enabled = false;
        }else {
            currentElectrons.enabled = true;
            animatedFour.SetActive(false);
            currentElectrons.sprite = electronsArray[player._electronCounter];
        }
	}
}
