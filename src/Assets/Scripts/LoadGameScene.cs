/*
 * Runs a loading screen that plays a clip on the first AudioSource found, sizes the bar and label
 * from the screen, pulses the label, and fills the slider in timed steps before loading scene
 * index 3. When StartsCount is 1, which the menu stores on the first launch, the bar fills in
 * fixed steps of 5 and calls Adsetus.ShowAd at 70. Later launches fill it by random steps.
 * ResizeUI runs at start and on every UIResizer.UIResize event while the object is enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadGameScene : MonoBehaviour {
    public Text loadingText;
    public Slider loadBar;
    [Range(0.001f, 0.01f)] public float animSpeed;
    public AudioClip clip;
    private bool scaleUp;
    public Image checkConnection;

    private AudioSource audioSource;

    // Use this for initialization
    void Start () {
        // The connection image starts hidden, and DisableCheckConnect hides it again before
        // quitting.
        checkConnection.gameObject.SetActive(false);
        // If no AudioSource exists in the scene, the cast yields null and the next line throws.
        audioSource = FindObjectOfType(typeof(AudioSource)) as AudioSource;
        audioSource.clip = clip;
        audioSource.Play();
        ResizeUI();
        loadBar.value = 0;
        if(PlayerPrefs.GetInt("StartsCount") == 1)
            StartCoroutine(LoadProgress());
        else StartCoroutine(LoadProgressSecond());
    }
	
	// Update is called once per frame
	void Update () {
        // The pulse grows the label by animSpeed per frame up to scale 1.2, then shrinks it until
        // it is below 1, then grows it again, so its rate depends on frame rate.
        if (scaleUp && loadingText.rectTransform.localScale.x < 1.2f)
            loadingText.rectTransform.localScale += new Vector3(animSpeed, animSpeed, 0);
        else
        {
            scaleUp = false;
            loadingText.rectTransform.localScale -= new Vector3(animSpeed, animSpeed, 0);
            if (loadingText.rectTransform.localScale.x < 1f)
                scaleUp = true;
        }
    }

    private void OnEnable()
    {
        UIResizer.UIResize += ResizeUI;
    }

    private void OnDisable()
    {
        UIResizer.UIResize -= ResizeUI;
    }

    public void ResizeUI()
    {
        loadBar.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width - Screen.width * 0.2f, Screen.height / 8);
        loadBar.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, Screen.height / 8);
        loadingText.rectTransform.sizeDelta = new Vector2(Screen.width / 4, Screen.height / 8);
        // On a 1000×800 screen the bar is 800×100 at y 100 and the label is 250×100, so the label
        // x is 0 + 400 - 125 = 275 and its y is 100 + 120 = 220.
        loadingText.rectTransform.anchoredPosition = new Vector2((loadBar.GetComponent<RectTransform>().anchoredPosition.x + loadBar.GetComponent<RectTransform>().sizeDelta.x / 2) - loadingText.rectTransform.sizeDelta.x / 2, (loadBar.GetComponent<RectTransform>().anchoredPosition.y + loadingText.rectTransform.sizeDelta.y * 1.2f));
    }

    private IEnumerator LoadProgress()
    {
        loadBar.value += 5;
        yield return new WaitForSecondsRealtime(5f);
        while (loadBar.value < 100)
        {
            // The value goes 5, 10, 15 and so on, so it equals 70 exactly once and the ad shows
            // once.
            if(loadBar.value == 70)
                Adsetus.ShowAd();
            loadBar.value += 5;
            // This is the int overload of Random.Range, so each wait is a whole number of seconds
            // from 0 to 4.
            yield return new WaitForSecondsRealtime(Random.Range(0, 5));
        }
        SceneManager.LoadScene(3);
    }

    private IEnumerator LoadProgressSecond()
    {
        
        while (loadBar.value < 100)
        {
            // The step is an int from 0 to 9 and the wait is 0 or 1 second, so some steps add
            // nothing and some do not wait.
            loadBar.value += Random.Range(0, 10);
            yield return new WaitForSecondsRealtime(Random.Range(0, 2));
        }
        SceneManager.LoadScene(3);
    }

    public void DisableCheckConnect()
    {
        checkConnection.gameObject.SetActive(false);
        Application.Quit();
    }
}
