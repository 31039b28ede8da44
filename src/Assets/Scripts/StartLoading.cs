/*
 * Shows a splash screen. It sizes the label and spinner from the screen and pulses the label, then
 * waits three seconds. After that it fades the background, label and spinner out together, shows
 * an ad and loads scene 1. ResizeUI also runs on each UIResizer.UIResize event while the object is
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartLoading : MonoBehaviour {
    public Text loadingText;
    public Image backGround, circleLoad;
    [Range(0.001f, 0.01f)] public float animSpeed;

    private bool scaleUp;

    // Use this for initialization
    void Start () {
        ResizeUI();
        StartCoroutine(Load());
    }
	
	// Update is called once per frame
	void Update () {
        // The label grows by animSpeed per frame up to scale 1.2, then shrinks until it is below
        // 1, then grows again.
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

    void ResizeUI()
    {
        loadingText.rectTransform.sizeDelta = new Vector2(Screen.width / 4, Screen.height / 8);
        // The spinner is square, with each side a fifth of the screen height.
        circleLoad.rectTransform.sizeDelta = new Vector2(Screen.height / 5, Screen.height / 5);
    }

    IEnumerator Load()
    {
        // The three-second wait starts only after at least one frame has been counted.
        while (Time.frameCount < 1)
        {
            yield return null;
        }
        yield return new WaitForSeconds(3f);
        // Each frame removes 0.01 alpha from all three. From full opacity that takes about 99
        // frames, and only the background's alpha ends the loop.
        while(backGround.color.a > 0.01f)
        {
            Color bgColor = backGround.color;
            Color lColor = loadingText.color;
            bgColor -= new Color(0, 0, 0, 0.01f);
            lColor -= new Color(0, 0, 0, 0.01f);
            backGround.color = bgColor;
            loadingText.color = lColor;
            Color cColor = circleLoad.color;
            cColor -= new Color(0, 0, 0, 0.01f);
            circleLoad.color = cColor;
            yield return null;
        }
        Adsetus.ShowAd();
        SceneManager.LoadScene(1);
    }
    
}
