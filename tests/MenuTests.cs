/*
 * Drives the menu scenes through typed commands and checks what follows: the splash pulsing and
 * fading into the menu, the start count and music volume kept in PlayerPrefs, the option panel
 * sliding, the loading screen, screen resizes, and ad calls seen in the captured log.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
	/// <summary>
	/// The panel's x shows where it is: below -130 counts as slid in, above 130 as slid out.
	/// </summary>
	static float PanelX => Find<Image>("OptionPanel").rectTransform.anchoredPosition.x;

	[Fact]
	public void SplashPulsesFadesAndOpensTheMenu()
	{
		Run("wait 0.5");
		Assert.NotEqual(1, Find<Text>("LoadingText").rectTransform.localScale.x);
		Run("wait 3.5");
		Assert.True(Find<Image>("Background").color.a < 1);
		// 0.5 + 3.5 + 4 s: the menu is open 8 s after start, which is why the other tests begin
		// with wait 8.
		Assert.Contains("Adsetus.ShowAd", Run("wait 4"));
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AdsStartAndOutliveSceneLoads()
	{
		string log = Run("wait 8", "click Start");
		Assert.Contains("ru.system7a.sdk.MobileAdsSdk.init", log);
		Assert.Contains("Adsetus.Init", log);
		Assert.NotNull(GameObject.Find("AdsManager"));
		Assert.NotNull(GameObject.Find("AdsetusManager"));
	}

	[Fact]
	public void StartsAreCountedAndTheVolumeIsKept()
	{
		Run("wait 8");
		Assert.Equal(1, PlayerPrefs.GetInt("StartsCount"));
		Assert.Equal(0.33f, Find<Slider>("MusicLevel").value);
		Run("slide MusicLevel 0.8");
		Assert.Equal(0.8f, Find<AudioSource>("Music").volume);
		// Calling Start again acts as a relaunch; PlayerPrefs are cleared only in the Game
		// constructor, so the count and the volume carry over.
		Scenes.Start();
		Run("wait 8");
		Assert.Equal(2, PlayerPrefs.GetInt("StartsCount"));
		Assert.Equal(0.8f, Find<Slider>("MusicLevel").value);
		Assert.Equal(0.8f, Find<AudioSource>("Music").volume);
	}

	[Fact]
	public void OptionsSlidesThePanelInAndOut()
	{
		Run("wait 8");
		Assert.Contains("Adsetus.ShowAd", Run("click Options", "wait 1"));
		Assert.True(PanelX < -130);
		Run("click Options", "wait 1");
		Assert.True(PanelX > 130);
	}

	[Fact]
	public void AClickOnThePanelLeavesItOpenAndOneBesideItClosesIt()
	{
		Run("wait 8", "click Options", "wait 1", "click OptionPanel", "wait 1");
		Assert.True(PanelX < -130);
		Run("click Menu", "wait 1");
		Assert.True(PanelX > 130);
	}

	[Fact]
	public void OptionsWhileThePanelMovesDoesNothing()
	{
		// The second click comes before any frame has run, while the panel is moving, and is
		// ignored.
		Run("wait 8", "click Options", "click Options", "wait 1");
		Assert.True(PanelX < -130);
		Assert.True(Find<Menu_1>("Menu").optionsEnabled);
	}

	[Fact]
	public void StartOpensTheLoadingScreenAndQuitOrDisableCheckConnectEndsTheProgram()
	{
		Run("wait 8");
		Assert.Contains("Adsetus.ShowAd", Run("click Start"));
		Assert.Equal("Loading", SceneManager.GetActiveScene().name);
		LoadGameScene loading = Find<LoadGameScene>("Loading");
		// Shown first, so the next assertion proves that DisableCheckConnect hid it.
		loading.checkConnection.gameObject.SetActive(true);
		loading.DisableCheckConnect();
		Assert.False(loading.checkConnection.gameObject.activeSelf);
		Assert.True(Scenes.quit);
		Scenes.Start();
		Run("wait 8");
		Assert.Contains("Adsetus.ShowAd", Run("click Quit"));
		Assert.True(Scenes.quit);
	}

	[Fact]
	public void ANewScreenSizeLaysEachScreenOutAgain()
	{
		Run("screen 1000 600");
		Assert.Equal(new Vector2(250, 75), Find<Text>("LoadingText").rectTransform.sizeDelta);
		Run("wait 8", "screen 800 480");
		Assert.Equal(new Vector2(100, -80), Find<Image>("Logo").rectTransform.anchoredPosition);
		Run("click Start", "screen 1000 600");
		Assert.Equal(new Vector2(0, 75), Find<RectTransform>("LoadBar").anchoredPosition);
	}

	[Fact]
	public void TheFirstLoadingPlaysMusicFillsSlowlyWithAnAdAndOpensTheRound()
	{
		Run("wait 8", "click Start", "wait 4.9");
		AudioSource music = Find<AudioSource>("Music");
		Assert.True(music.isPlaying);
		Assert.Equal("Theme", music.clip.name);
		// On a first start the bar is only at 5 of 100 after 4.9 s.
		Assert.Equal(5, Find<Slider>("LoadBar").value);
		Assert.Contains("Adsetus.ShowAd", Run("wait 90"));
		Assert.Equal("Scene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void LaterLoadingsAreQuicker()
	{
		// A stored count of 1 makes this not the first start.
		PlayerPrefs.SetInt("StartsCount", 1);
		Run("wait 8", "click Start", "wait 4.9");
		Assert.True(Find<Slider>("LoadBar").value > 5);
		Assert.DoesNotContain("Adsetus.ShowAd", Run("wait 60"));
		Assert.Equal("Scene", SceneManager.GetActiveScene().name);
	}
}
