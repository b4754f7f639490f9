/*
 * Handles main menu button events. Each handler plays a clip through one shared AudioSource, then
 * swaps the button sprite, toggles the settings or credits panel, loads the first level, or quits.
 * Assigning a new clip stops any sound still playing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuScript : MonoBehaviour
{
    //For clickable buttons
    public Sprite normalBackground;
    public Sprite hoverBackground;
    //For pressability
    public Sprite clickBackground;
    public AudioClip mouseOverSound, mouseAwaySound, mouseclickedSound;
    /// <summary>
    /// Set in Start from this same GameObject, so an AudioSource component must be attached here.
    /// </summary>
    AudioSource aSource;
    public GameObject Settings;
    public GameObject Creddits;    

    void Start()
    {
        aSource = GetComponent<AudioSource>();
    }
    void Update()
    {
    }
    public void HoverOverButton(GameObject button)
    {
        aSource.clip = mouseOverSound;
        aSource.Play();
        Image buttonImage = button.GetComponent<Image>();
        // A button without an Image still plays its sound but keeps its sprite.
        if (buttonImage == null) return;
        buttonImage.sprite = hoverBackground;
    }
    public void UnHoverButton(GameObject button)
    {
        aSource.clip = mouseAwaySound;
        aSource.Play();
        Image buttonImage = button.GetComponent<Image>();
        if (buttonImage == null) return;
        buttonImage.sprite = normalBackground;
    }
    public void pressStartButton()
    {
        aSource.clip = mouseclickedSound;
        aSource.Play();
        
        // The scene is loaded by name, so it must be included in the build settings.
        SceneManager.LoadScene("Level_1");
    }
    public void toggleSettingsButton()
    {
        aSource.clip = mouseclickedSound;
        aSource.Play();
        // Inverting activeSelf makes each click alternate between shown and hidden.
        Settings.SetActive(!Settings.activeSelf);
    }
    public void toggleCreditsButton()
    {
        aSource.clip = mouseclickedSound;
        aSource.Play();
        Creddits.SetActive(!Creddits.activeSelf);
    }
    public void leaaveGame()
    {
        aSource.clip = mouseclickedSound;
        aSource.Play();
        Application.Quit();
    }
}
