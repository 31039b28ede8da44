/*
 * Runs a countdown kept in the static Timer, showing it as minutes and seconds each frame; when it
 * reaches zero the end panel shows the score and stores the best score in PlayerPrefs under
 * "record". The pause, continue, restart and menu handlers switch Time.timeScale and panels.
 * Restart and menu reset the static timer and slime count before loading a scene, because static
 * values persist across scene loads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public static class Timer
{
    public static float timer = 240;
}
public class UIController : MonoBehaviour
{
    [SerializeField] private GameObject panel;
    private bool pause;
    [SerializeField] private Text text;
    [SerializeField] private Text countSlime;
    [SerializeField] private Text copySlime;
    [SerializeField] private Text countDunuts;
    [SerializeField] private Text copyDonuts;
    [SerializeField] private Text result;
    [SerializeField] private Text record;
    [SerializeField] private Player player;
    [SerializeField] private GameObject pausePanel;
    [SerializeField] private GameObject dead;
    [SerializeField] private SlimeManager manager;
   
  
    private void Awake()
    {
        // Time.timeScale keeps its value across scene loads, so a scene loaded after EndGame or
        // Pause would otherwise start frozen.
        Time.timeScale = 1f;
    }
    void Update()
    {
        Timer.timer -= Time.deltaTime;
        int _t = (int)Timer.timer;
        if (_t > 0)
        {
            // Seconds under ten get a leading zero, e.g. _t = 125 gives 2 and 5, shown as "2:05".
            if (_t - ((_t / 60) * 60) > 9)
            text.text = (_t / 60) + ":" + (_t - ((_t / 60) * 60));
            else
                text.text = (_t / 60) + ":0" + (_t - ((_t / 60) * 60));
        }
        else
            text.text = "0:00";
        if (Timer.timer <= 0 && pause == false)
            EndGame();
    }
    public void EndGame()
    {
        copySlime.text = player.number.ToString();
        copyDonuts.text = player.cn.ToString();
        panel.SetActive(true);
        int _record  = PlayerPrefs.GetInt("record");
        // Every three donuts count as one slime through integer division, e.g. number 10 and cn 8
        // give 12.
        if (player.number + player.cn/3 > _record)
            _record = player.number + player.cn/3;
        record.text = _record.ToString();
        result.text = (player.number + player.cn/3).ToString();
        PlayerPrefs.SetInt("record", _record);
        Time.timeScale = 0f;
    }
    public void Restart() {
        Adsetus.ShowAd();
        Timer.timer = 240;
        SlimeCount.count = 0;
        SceneManager.LoadScene("Scene");
            }
    public void Pause() {

        // Pausing is skipped unless the game runs at normal speed, so it does nothing while
        // already paused or after EndGame.
        if (Time.timeScale ==1 )
        {
            Time.timeScale = 0f;
            pausePanel.SetActive(true);
            Adsetus.ShowAd();
        }
    }
    public void Continue() {

        pausePanel.SetActive(false);
        dead.SetActive(false);
        Time.timeScale = 1f;
        
    }
    public void toMenu() {

        Timer.timer = 240;
        SlimeCount.count = 0;
        SceneManager.LoadScene(1);
        Adsetus.ShowAd();
    }
}
