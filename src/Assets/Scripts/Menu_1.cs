/*
 * Drives the main menu. It counts launches in PlayerPrefs, keeps the music player across scenes,
 * binds its volume to a slider saved as MusicVolume, and lays out buttons and a sliding options
 * panel relative to the screen size. StartGame, Options and Quit show an Adsetus ad before loading
 * scene 2, opening the panel or quitting. The panel slides 10 units per frame between two x
 * positions. optionsEnabled records whether the panel is open, isWorked blocks new slides from
 * Options while one runs, and a click that does not land on the panel closes it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Menu_1 : MonoBehaviour, IPointerClickHandler
{

    public Button start;
    public Button options;
    public Button quit;
    public Image optionPanel, logo;
    public Slider musicLevel;
    public Text volumeText;
    public Toggle graphic;
    public Toggle blur;
    public Toggle mute;
    /// <summary>
    /// This is set to true when OpenOptions finishes and cleared by CloseOptions and by every
    /// ResizeUI call.
    /// </summary>
    public bool optionsEnabled;
    /// <summary>
    /// This is set while a slide coroutine runs so that Options ignores further presses;
    /// OnPointerClick does not check it.
    /// </summary>
    public bool isWorked = false;
    public AudioSource musicPlayer;

    private void OnEnable()
    {
        UIResizer.UIResize += ResizeUI;
    }

    private void OnDisable()
    {
        UIResizer.UIResize -= ResizeUI;
    }

    void Start()
    {
        // GetInt returns 0 for a missing key, so the first launch stores 1, which LoadGameScene
        // checks to pick its first-launch path.
        PlayerPrefs.SetInt("StartsCount", PlayerPrefs.GetInt("StartsCount") + 1);
        // The default volume is written only on the first launch; later launches keep the saved
        // value.
        if (PlayerPrefs.GetInt("StartsCount") == 1)
            PlayerPrefs.SetFloat("MusicVolume", 0.33f);

        Debug.Log(PlayerPrefs.GetInt("StartsCount"));
        DontDestroyOnLoad(musicPlayer.gameObject);
        // The value is set before AddListener, so this initial assignment does not trigger the
        // save callback.
        musicLevel.value = musicPlayer.volume = PlayerPrefs.GetFloat("MusicVolume");
        // Each slider change applies the volume immediately and writes it to PlayerPrefs.
        musicLevel.onValueChanged.AddListener(delegate {
            musicPlayer.volume = musicLevel.value;
            PlayerPrefs.SetFloat("MusicVolume", musicLevel.value);
        });

        ResizeUI();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log(eventData.pointerCurrentRaycast.gameObject);
        // The comparison is against the exact panel object, so a hit on any other object under the
        // pointer, including a child of the panel, counts as an outside click.
        if (!eventData.pointerCurrentRaycast.gameObject.Equals(optionPanel.gameObject))
            if (optionsEnabled)
                StartCoroutine(CloseOptions());
    }

    public void ResizeUI()
    {
        // The logo is a quarter of the screen width by a third of its height, and the three
        // buttons are a quarter of the width by a sixth of the height, stacked downward from start
        // with no gaps.
        logo.rectTransform.sizeDelta = new Vector2(Screen.width / 4, Screen.height / 3f);
        logo.rectTransform.anchoredPosition = new Vector2(logo.rectTransform.sizeDelta.x/2, -logo.rectTransform.sizeDelta.y/2);
        start.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width / 4, Screen.height / 6);
        options.GetComponent<RectTransform>().sizeDelta = quit.GetComponent<RectTransform>().sizeDelta = start.GetComponent<RectTransform>().sizeDelta;
        start.GetComponent<RectTransform>().anchoredPosition = new Vector2(start.GetComponent<RectTransform>().sizeDelta.x / 2, Screen.height / 2 - start.GetComponent<RectTransform>().sizeDelta.y / 2);
        options.GetComponent<RectTransform>().anchoredPosition = start.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, options.GetComponent<RectTransform>().sizeDelta.y);
        quit.GetComponent<RectTransform>().anchoredPosition = options.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, quit.GetComponent<RectTransform>().sizeDelta.y);
        // The panel is a third of the width and the full height; an x of half its width is the
        // closed position that CloseOptions slides toward.
        optionPanel.rectTransform.sizeDelta = new Vector2(Screen.width / 3, Screen.height);
        optionPanel.rectTransform.anchoredPosition = new Vector2(optionPanel.rectTransform.sizeDelta.x / 2, 0);
        // The option controls are 80% of the panel width. The slider sits an eighth of the panel
        // height above centre with its label above it, and the toggles stack downward from an
        // eighth below centre.
        musicLevel.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);

        musicLevel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, optionPanel.rectTransform.sizeDelta.y / 8);
        volumeText.rectTransform.sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 12);
        volumeText.rectTransform.anchoredPosition = musicLevel.GetComponent<RectTransform>().anchoredPosition + new Vector2(0, volumeText.rectTransform.sizeDelta.y + musicLevel.GetComponent<RectTransform>().sizeDelta.y/2);
        graphic.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);
        graphic.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -optionPanel.rectTransform.sizeDelta.y/8);
        blur.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);
        blur.GetComponent<RectTransform>().anchoredPosition = graphic.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, blur.GetComponent<RectTransform>().sizeDelta.y);
        mute.GetComponent<RectTransform>().sizeDelta = new Vector2(optionPanel.rectTransform.sizeDelta.x - optionPanel.rectTransform.sizeDelta.x * 0.2f, optionPanel.rectTransform.sizeDelta.y / 10);
        mute.GetComponent<RectTransform>().anchoredPosition = blur.GetComponent<RectTransform>().anchoredPosition - new Vector2(0, mute.GetComponent<RectTransform>().sizeDelta.y);
        Debug.Log("Resized Options");
        // The layout just placed the panel at its closed position, so the open flag is cleared to
        // match.
        optionsEnabled = false;
    }

    public void StartGame()
    { 
        Adsetus.ShowAd();
        SceneManager.LoadScene(2);
    }

    public void Options()
    {
        // A press while idle and closed shows an ad and slides the panel open, a press while open
        // slides it closed, and presses during a slide do nothing.
        if (!optionsEnabled && !isWorked)
        {
            Adsetus.ShowAd();
            isWorked = true;
            StartCoroutine(OpenOptions());
        }
        else if(optionsEnabled && !isWorked)
        {
                isWorked = true;
                StartCoroutine(CloseOptions());
        }
    }

    private IEnumerator OpenOptions()
    {
        // The panel moves left 10 units per frame until x reaches minus half its width; the last
        // step can overshoot by up to 9 units.
        while (optionPanel.rectTransform.anchoredPosition.x > -optionPanel.rectTransform.sizeDelta.x/2)
        {
            optionPanel.rectTransform.anchoredPosition -= new Vector2(10, 0);
            yield return null;
        }
        optionsEnabled = true;
        isWorked = false;
    }

    private IEnumerator CloseOptions()
    {
        // For a panel 300 wide starting at x -150, reaching 150 takes 30 frames.
        while (optionPanel.rectTransform.anchoredPosition.x < optionPanel.rectTransform.sizeDelta.x/2)
        {
            optionPanel.rectTransform.anchoredPosition += new Vector2(10, 0);
            yield return null;
        }
        optionsEnabled = false;
        isWorked = false;
    }

    public void Quit()
    {
        Adsetus.ShowAd();
        Application.Quit();
    }

}
