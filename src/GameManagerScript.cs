/*
 * Shows an intro made of a black image, a text box, a story label and a button, and hides all four
 * when Continue1 runs, which happens by itself five seconds after Start. Start caches the Image
 * and Text components that Continue1 disables, so Continue1 needs Start to have run first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameManagerScript : MonoBehaviour {

    public GameObject textBox;
    public GameObject storyText;
    public GameObject Black;
    Image blackImage;
    Text storyTextLabel;
    Image textBoxImage;
    public GameObject button;


    string firstText = string.Empty;

    void Start () {
        storyTextLabel = storyText.GetComponent<Text>();

        textBoxImage = textBox.GetComponent<Image>();
        blackImage = Black.GetComponent<Image>();
        StartCoroutine(DisableText());
    }

    void FixedUpdate() {
        if (Input.GetMouseButtonDown(0)) {
        }
    }

    public void Continue1() {
        textBoxImage.enabled = false;
        storyTextLabel.enabled = false;
        blackImage.enabled = false;
        button.SetActive(false);
    }

    /// <summary>
    /// Hides the intro after 5 seconds; Start starts it as a coroutine.
    /// </summary>
    IEnumerator DisableText() {

        yield return new WaitForSeconds(5f);
        Continue1();

    }

}
