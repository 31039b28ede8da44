/*
 * Plays parts of a round and checks them: sticks move the player and tilt the camera, taps catch
 * slimes and donuts, pools and the spawner fill the arena, slimes turn, drop donuts and shoot,
 * bullets cost lives, and the timer ends the round with results.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The round, opened as the loading screen opens it, with the spawner off unless a test needs it.
public class RoundTests : Game
{
	readonly Player player;
	readonly GameObject spawner;

	public RoundTests()
	{
		// Timer and count are static, so each test sets them itself; 240 s is the 4:00 round.
		Timer.timer = 240;
		SlimeCount.count = 0;
		// Index 3 is the "Scene" builder, fourth in Scenes.Start's list; wait 0.1 runs three
		// frames so its scripts start.
		SceneManager.LoadScene(3);
		Run("wait 0.1");
		spawner = GameObject.Find("Spawner");
		spawner.SetActive(false);
		player = Find<Player>("Player");
	}

	static string Text(string name) => Find<Text>(name).text;

	static GameObject Place(string prefab, float x, float z)
	{
		GameObject placed = Object.Instantiate(Resources.Load<GameObject>(prefab));
		placed.transform.position = new Vector3(x, 1, z);
		return placed;
	}

	static Bullet Shoot(Vector3 from, Vector3 direction)
	{
		Bullet bullet = Object.Instantiate(Resources.Load<Bullet>("Bullet"), from, new Quaternion());
		bullet.direction = direction;
		return bullet;
	}

	[Fact]
	public void SticksWalkAndTurnThePlayerAndTiltTheCameraWithinItsLimit()
	{
		Run("drag Move 0 1", "wait 1");
		// Full forward for 1 s moves the player 3 units, checked to two decimals.
		Assert.Equal(3, player.transform.position.z, 2);
		Run("drag Move 1 0", "wait 1", "release Move", "wait 1");
		Assert.Equal(3, player.transform.position.x, 2);
		Run("drag Rotate 1 0", "wait 1", "release Rotate", "wait 1");
		Assert.Equal(90, player.transform.eulerAngles.y, 2);
		Transform camera = GameObject.Find("Camera").transform;
		Run("drag Rotate 0 0.5", "wait 0.1");
		// Half up tilts the camera to -20; full up stops at -30, the rotation of 30 set in
		// Scenes.Round.
		Assert.Equal(-20, camera.localEulerAngles.x, 2);
		Run("drag Rotate 0 1", "wait 0.1");
		Assert.Equal(-30, camera.localEulerAngles.x);
	}

	[Fact]
	public void ATapCatchesASlimeInReachAndADonutIsTappedOrWalkedInto()
	{
		GameObject slime = Place("BlueModel", 0, 5);
		// The tap at 400,240 catches the slime placed 5 units ahead; once caught, the slime leaves
		// Engine.objects and Number reads 1.
		Run("tap 400 240");
		Assert.Equal("1", Text("Number"));
		Assert.DoesNotContain(slime, Engine.objects);
		GameObject donut = Place("Donuts", 0, 5);
		Run("wait 0.5", "tap 400 240");
		Assert.False(donut.activeSelf);
		Place("Donuts", 0, 3);
		Run("drag Move 0 1", "wait 1");
		Assert.Equal("2", Text("Donuts"));
	}

	[Fact]
	public void ATapOnNothingOutOfReachOrWhilePausedCatchesNothing()
	{
		Place("BlueModel", 0, 16);
		Run("tap 400 470", "tap 400 240");
		Place("BlueModel", 0, 5);
		Run("click Pause", "tap 400 240");
		Assert.Equal("0", Text("Number"));
		Run("click Continue", "wait 0.5", "tap 400 240");
		Assert.Equal("1", Text("Number"));
	}

	[Fact]
	public void CatchingADangerSlimeEndsTheRound()
	{
		Place("DangerModel", 0, 5);
		Run("tap 400 240");
		Assert.NotNull(GameObject.Find("Dead"));
		Assert.NotNull(GameObject.Find("Results"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void TheManagerPoolsAndTheSpawnerPlacesSlimesThatHop()
	{
		Assert.Equal(150, Engine.objects.Count(o => o.tag == "Slime"));
		Assert.Equal(60, Engine.objects.Count(o => o.tag == "Donuts"));
		spawner.SetActive(true);
		Run("wait 0.2");
		// The pools already hold 150 slimes and 60 donuts; 0.2 s of spawning activates exactly one
		// slime, placed inside the corners' ±19.
		GameObject slime = Engine.objects.Single(o => o.tag == "Slime" && o.activeSelf);
		Assert.InRange(slime.transform.position.x, -19, 19);
		Assert.InRange(slime.transform.position.z, -19, 19);
		Run("wait 3");
		Assert.Equal(6, slime.GetComponent<Rigidbody>().velocity.y);
		Assert.InRange(slime.transform.eulerAngles.y, 45, 180);
		Run("wait 7");
		Assert.Equal(2, SlimeCount.count);
	}

	[Fact]
	public void EmptyPoolsAreRefilledFromResources()
	{
		SlimeManager manager = Find<SlimeManager>("Manager");
		// Draining all 150 slimes and 60 donuts, then asking once more for each, adds exactly two
		// new clones to Engine.objects.
		for (int i = 0; i < 150; i++)
			Assert.EndsWith("Model(Clone)", manager.getSlime().name);
		for (int i = 0; i < 60; i++)
			manager.getDonut();
		int count = Engine.objects.Count;
		Assert.EndsWith("Model(Clone)", manager.getSlime().name);
		Assert.Equal("Donuts(Clone)", manager.getDonut().name);
		Assert.Equal(count + 2, Engine.objects.Count);
	}

	[Fact]
	public void TheSpawnerStopsAtNinetyFreeSlimes()
	{
		SlimeCount.count = 90;
		spawner.SetActive(true);
		Run("wait 11");
		Assert.Equal(90, SlimeCount.count);
		player.number = 1;
		Run("wait 10");
		Assert.Equal(91, SlimeCount.count);
	}

	[Fact]
	public void ASlimeTurnsAtAWallDropsADonutAndFiresOnceAtThePlayerNearby()
	{
		GameObject slime = Place("GreenModel", 0, 19.6f);
		Run("wait 0.1");
		// At z 19.6 the slime is 0.9 from the north wall's centre and has turned to 180° within
		// 0.1 s.
		Assert.Equal(180, slime.transform.eulerAngles.y);
		// Shortening the private nextDonut to 0.05 s makes the drop happen within the next 0.1 s,
		// at the slime's own z.
		typeof(Slime).GetField("nextDonut", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(slime.GetComponent<Slime>(), 0.05f);
		Run("wait 0.1");
		Assert.Contains(Engine.objects, o => o.tag == "Donuts" && o.activeSelf && o.transform.position.z == 19.6f);
		Place("PinkModel", 0, 8);
		Run("wait 0.1");
		// A pink slime 8 units from the player fires exactly one bullet, which costs a quarter of
		// the health bar.
		Assert.Single(Engine.objects, o => o.name == "Bullet(Clone)");
		Run("wait 3");
		Assert.Equal(0.75f, Find<Image>("Health").fillAmount);
	}

	[Fact]
	public void BulletsTakeALifeEachAndTheFourthEndsTheRound()
	{
		// Fired from 3 units ahead towards the player, the bullet hits within 0.5 s: a quarter of
		// the health goes and the bullet is removed.
		Bullet bullet = Shoot(new Vector3(0, 1, 3), new Vector3(0, 0, -3));
		Run("wait 0.5");
		Assert.Equal(0.75f, Find<Image>("Health").fillAmount);
		Assert.DoesNotContain(bullet.gameObject, Engine.objects);
		Assert.Null(GameObject.Find("Results"));
		for (int i = 0; i < 3; i++)
		{
			Shoot(new Vector3(0, 1, 3), new Vector3(0, 0, -3));
			Run("wait 0.5");
		}
		Assert.NotNull(GameObject.Find("Results"));
	}

	[Fact]
	public void ABulletFliesPastSlimesButNotIntoTheGroundNorPastThreeSeconds()
	{
		Place("BlueModel", 15, 10);
		// past crosses the slime at z 10 and keeps flying, while down hits the ground and is gone;
		// after 3.1 s in all, past is gone too.
		Bullet past = Shoot(new Vector3(15, 1, 12), new Vector3(0, 0, -1));
		Bullet down = Shoot(new Vector3(-15, 1, 0), new Vector3(0, -1, 0));
		Run("wait 1");
		Assert.Contains(past.gameObject, Engine.objects);
		Assert.True(past.transform.position.z < 10);
		Assert.DoesNotContain(down.gameObject, Engine.objects);
		Run("wait 2.1");
		Assert.DoesNotContain(past.gameObject, Engine.objects);
	}

	[Fact]
	public void TheTimerCountsDownAndTheEndShowsTheResults()
	{
		Assert.Equal("3:59", Text("Timer"));
		Timer.timer = 185.5f;
		Run("wait 0.1");
		Assert.Equal("3:05", Text("Timer"));
		player.number = 2;
		player.cn = 7;
		Timer.timer = 0.05f;
		Run("wait 0.1");
		Assert.Equal("0:00", Text("Timer"));
		// With 2 slimes and 7 donuts the score is 4; PlayerPrefs were cleared, so the record
		// equals the score.
		Assert.Equal(new[] { "2", "7", "4", "4" }, new[] { "SlimesResult", "DonutsResult", "Score", "Record" }.Select(Text));
	}

	[Fact]
	public void TheRecordIsNotLoweredByAWorseRound()
	{
		// A stored record of 10 outlasts a score of 2, both in the label and in PlayerPrefs.
		PlayerPrefs.SetInt("record", 10);
		player.number = 2;
		Timer.timer = 0.05f;
		Run("wait 0.1");
		Assert.Equal("2", Text("Score"));
		Assert.Equal("10", Text("Record"));
		Assert.Equal(10, PlayerPrefs.GetInt("record"));
	}

	[Fact]
	public void PauseFreezesTimeContinueResumesRestartAndMenuLeaveTheRound()
	{
		Assert.Contains("Adsetus.ShowAd", Run("click Pause", "wait 1"));
		Assert.NotNull(GameObject.Find("PausePanel"));
		Assert.Equal("3:59", Text("Timer"));
		Run("click Continue", "wait 2");
		Assert.Null(GameObject.Find("PausePanel"));
		Assert.Equal("3:57", Text("Timer"));
		Assert.Contains("Adsetus.ShowAd", Run("click Restart", "wait 0.1"));
		Assert.Equal("3:59", Text("Timer"));
		Run("click Menu");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void ARoundStartedAgainFromTheMenuRunsAnew()
	{
		// With 0.05 s left, this round ends at once; a start count of 1 lets the next loading
		// finish inside 60 s, and the new round's results panel is hidden.
		Timer.timer = 0.05f;
		PlayerPrefs.SetInt("StartsCount", 1);
		Run("wait 0.1", "click Menu", "click Start", "wait 60");
		Assert.Equal("Scene", SceneManager.GetActiveScene().name);
		Assert.Null(GameObject.Find("Results"));
	}
}
