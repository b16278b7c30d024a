/*
 * Plays the gameplay scene through text commands and simulated time, following a ride from fade-in
 * and countdown through drifting into parking slots, stunts, crashes, pause, restart, road
 * recycling, day and night, and speed changes. Each test starts from the fresh scene the Scene
 * base builds. Most tests call Ride to tap play and wait out the countdown and tutorial, then use
 * Slots to force every parking slot free or blocked before a Drift. Play durations are chosen
 * around the game's timers, so assertions mostly check a state just before and just after a
 * boundary.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RideTests : Scene
{
	[Fact]
	public void SceneStartFadesInAndOwnsTheFirstBikeAndRider()
	{
		// Dollars saved before the scene starts must appear on the dollars text.
		PlayerPrefs.SetInt("Dollars", 7);
		var overlay = Object.FindObjectOfType<FadeOutController>();
		// At 1 s the overlay alpha is about half. By 2.1 s it is zero and the fade controller is
		// disabled.
		Play("1");
		Assert.InRange(overlay.GetComponent<Image>().color.a, 0.4f, 0.6f);
		Play("1.1");
		Assert.Equal(0f, overlay.GetComponent<Image>().color.a);
		Assert.False(overlay.enabled);
		// A fresh save marks bike 0 and rider 0 as bought and selects bike 0. The -1 default tells
		// a missing key from a stored 0.
		Assert.Equal(1, PlayerPrefs.GetInt("Bike0Bought"));
		Assert.Equal(1, PlayerPrefs.GetInt("Rider0Bought"));
		Assert.Equal(0, PlayerPrefs.GetInt("BikeSelected", -1));
		Assert.Equal("7", Game.totalDollarsText.text);
	}

	[Fact]
	public void TapToPlayCountsDownThenRidesAfterTheTutorial()
	{
		Play("TapToPlay", "0.1");
		Assert.True(Game.Cam.GetComponent<Animation>().isPlaying);
		Assert.False(Game.tapToPlay.gameObject.activeSelf);
		Assert.False(Game.storeButton.activeSelf);
		// One second per step shows 3 in red, 2 in yellow and 1 in green. "Go" follows at about
		// 4.1 s, and the bike has not moved in z until then.
		foreach (var (text, color) in new[] { ("3", Color.red), ("2", Color.yellow), ("1", Color.green) })
		{
			Play("1");
			Assert.Equal(text, Game.stratingTimer.text);
			Assert.Equal(color, Game.stratingTimer.color);
		}
		Play("1");
		Assert.Equal("Go", Game.stratingTimer.text);
		Assert.Equal(0f, Game.playerController.transform.position.z);
		// Half a second after "Go" the bike is moving, but the drift buttons stay hidden while the
		// tutorial is up. Three seconds later the tutorial closes and both drift buttons appear.
		Play("0.5");
		Assert.False(Game.stratingTimer.gameObject.activeSelf);
		Assert.True(Game.playerController.transform.position.z > 0.3f);
		Assert.True(Game.PauseBtn.activeSelf);
		Assert.False(Game.DriftLBtn.activeSelf);
		Assert.True(Game.tutorialObj.activeSelf);
		Play("3");
		Assert.True(Game.DriftLBtn.activeSelf && Game.DriftRBtn.activeSelf);
		Assert.False(Game.tutorialObj.activeSelf);
	}

	[Fact]
	public void ATapOnNoLiveButtonSaysSoAndChangesNothing()
	{
		// Before the race the drift buttons are hidden, so pressing one returns a "no live button"
		// message. Time.time is unchanged, which shows the failed press does not advance time.
		Play("1");
		float time = Time.time;
		Assert.StartsWith("no live button \"DriftL\"", Play("DriftL"));
		Assert.Equal(time, Time.time);
		Assert.False(Game.DriftLBtn.activeSelf);
	}

	[Fact]
	public void DriftSlidesDiagonallyForOneSecond()
	{
		Ride();
		var bike = Game.playerController.transform;
		var start = bike.position;
		// After 0.5 s the bike is 2 units left of where it started. After another 2 s it is 4 left
		// and 4 ahead.
		Play("DriftL", "0.5");
		Assert.Equal(start.x - 2f, bike.position.x, 1);
		Play("2");
		Assert.Equal(start.x - 4f, bike.position.x, 1);
		Assert.Equal(start.z + 4f, bike.position.z, 1);
	}

	[Fact]
	public void AFreeSlotPaysADollarAndSpawnsTheNextBike()
	{
		Ride();
		Slots(true);
		float drift = Game.playerController.transform.position.z;
		// Parking in a free slot saves one dollar and shows the parked particles at once. A new
		// bike takes over 7 units behind the z where the drift began.
		var parked = Drift("DriftL");
		Assert.NotSame(parked, Game.playerController);
		Assert.Equal(drift - 7f, Game.playerController.transform.position.z, 3);
		Assert.Equal(1, PlayerPrefs.GetInt("Dollars"));
		Assert.Contains(Game.parkedParticles, p => p.activeSelf);
		// The "+1" ticket shows after 1 s while the dollar text still reads 0. By 2.3 s the ticket
		// is hidden, the text reads 1, the camera follows the new bike and that bike has passed
		// the drift point.
		Play("1");
		Assert.Equal("+1", Game.TicketText.text);
		Assert.True(Game.TicketText.gameObject.activeSelf);
		Assert.Equal("0", Game.totalDollarsText.text);
		Play("1.3");
		Assert.Equal(Game.playerController.transform, Game.Cam.transform.parent);
		Assert.False(Game.TicketText.gameObject.activeSelf);
		Assert.Equal("1", Game.totalDollarsText.text);
		Assert.True(Game.playerController.transform.position.z > drift);
		// The parked bike is still there after these 1.6 s and is destroyed within the next 0.2 s.
		Play("1.6");
		Assert.True(parked);
		Play("0.2");
		Assert.False(parked);
	}

	[Fact]
	public void AStuntSlotOffersOneStunt()
	{
		Ride();
		Slots(true);
		// DriftR into a free slot offers the stunt button instead of paying at once, and the stunt
		// filler is part full after 1.4 s. Pressing Stunt twice pays only one dollar and sets one
		// of the three stunt animator flags.
		Drift("DriftR");
		Assert.True(Game.stuntBtn.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Dollars"));
		Play("1.4");
		Assert.InRange(Game.stuntFiller.fillAmount, 0.5f, 0.95f);
		Play("Stunt", "Stunt");
		Assert.Equal(1, PlayerPrefs.GetInt("Dollars"));
		var rider = Game.playerController.GetComponentInChildren<Animator>();
		Assert.True(rider.GetBool("stunt1") || rider.GetBool("stunt2") || rider.GetBool("stunt3"));
		Assert.False(Game.DriftLBtn.activeSelf);
		// The drift buttons stay hidden about 2 s after the stunt and then come back.
		Play("1.5");
		Assert.False(Game.stuntBtn.activeSelf);
		Assert.False(Game.DriftLBtn.activeSelf);
		Play("0.6");
		Assert.True(Game.DriftLBtn.activeSelf && Game.DriftRBtn.activeSelf);
	}

	[Fact]
	public void AParkedVehicleBringsThePoliceAndTheFailPanel()
	{
		Ride();
		Slots(true);
		Drift("DriftL");
		// The first drift parks and scores. Blocking every slot afterwards makes the next drift
		// crash.
		Play("2");
		Slots(false);
		float drift = Game.playerController.transform.position.z;
		var bike = Drift("DriftL");
		Assert.True(bike.GetComponentInChildren<Animator>().GetBool("fall1") || bike.GetComponentInChildren<Animator>().GetBool("fall2"));
		Assert.True(bike.GetComponentInChildren<PlayerCollisionHandler>().GetComponent<AudioSource>().isPlaying);
		Assert.True(Game.crashParticles.activeSelf && bike.crashParticles.activeSelf);
		var police = Object.FindObjectOfType<PoliceLight>();
		// The crash spawns the police 49 to 50 units ahead of the drift start. Its lights show red
		// at 0.1 s and blue at 0.3 s.
		Assert.InRange(police.transform.position.z, drift + 49f, drift + 50f);
		Play("0.1");
		Assert.True(police.redLight.activeSelf && !police.blueLight.activeSelf);
		Play("0.2");
		Assert.True(police.blueLight.activeSelf && !police.redLight.activeSelf);
		// By 1.8 s after the crash the gameplay UI is hidden and the police are within 5 units.
		// The fail panel appears between 3.4 s and 3.7 s and shows the single park as score and
		// high score.
		Play("1.7");
		Assert.False(Game.gamePlayUIPanel.activeSelf);
		Assert.True(police.transform.position.z <= drift + 5f);
		Play("1.6");
		Assert.False(Game.gameFailPanel.activeSelf);
		Play("0.3");
		Assert.True(Game.gameFailPanel.activeSelf);
		Assert.Equal("1", Game.currScoreText.text);
		Assert.Equal("1", Game.highScoreText.text);
		Assert.Equal(1, PlayerPrefs.GetInt("HighScore"));
		var busted = Game.gameFailPanel.GetComponentInChildren<FadeInController>().bustedText;
		Assert.False(busted.activeSelf);
		// The busted text inside the fail panel appears about 1.1 s after the panel does.
		Play("1.1");
		Assert.True(busted.activeSelf);
	}

	[Fact]
	public void PauseStopsGameTimeAndResumeGoesOn()
	{
		Ride();
		Play("Pause");
		float z = Game.playerController.transform.position.z;
		// Paused, the bike does not move over 2 s. One second after Resume it has moved 6.
		Play("2");
		Assert.Equal(z, Game.playerController.transform.position.z);
		Assert.True(Game.pausePanel.activeSelf);
		Play("Resume", "1");
		Assert.Equal(z + 6f, Game.playerController.transform.position.z, 1);
		Assert.False(Game.pausePanel.activeSelf);
	}

	[Fact]
	public void RestartKeepsDollarsAndHighScoreWithoutTutorial()
	{
		// A crash on the first drift scores 0, and the saved high score of 3 stays. Dollars
		// changed in PlayerPrefs before Restart are read by the new GameManager.
		PlayerPrefs.SetInt("HighScore", 3);
		Ride();
		Slots(false);
		Drift("DriftL");
		Play("6");
		Assert.Equal("0", Game.currScoreText.text);
		Assert.Equal("3", Game.highScoreText.text);
		PlayerPrefs.SetInt("Dollars", 4);
		var before = Game;
		Play("Restart", "0.1");
		Assert.NotSame(before, Game);
		Assert.Equal("4", Game.totalDollarsText.text);
		Assert.Equal(3, PlayerPrefs.GetInt("HighScore"));
		// 4.6 s after TapToPlay the drift buttons are already live and no tutorial shows. On a
		// first run the tutorial would still be holding them back at that time.
		Play("TapToPlay", "4.6");
		Assert.True(Game.DriftLBtn.activeSelf);
		Assert.False(Game.tutorialObj.activeSelf);
	}

	[Fact]
	public void PathTriggersMoveTheOldestRoadAheadWithSlotsThatPayAgainAndSceneryKeepsAheadOfTheNextBike()
	{
		Ride();
		// Each road is 57.6 long. After a park and 8 s, the oldest road has been moved to three
		// road lengths ahead, and at least one slot on it shows its obstacle. Its trigger is off
		// and comes back on within 3 s. Six seconds later the next road has moved to four lengths
		// ahead.
		var roads = Object.FindObjectOfType<PathGenerator>().paths;
		var trigger = roads[0].GetComponentInChildren<BoxCollider>().gameObject;
		Slots(true);
		Drift("DriftL");
		Play("8");
		Assert.Equal(57.6f * 3, roads[0].transform.position.z, 2);
		Assert.Contains(Object.FindObjectsOfType<ParkingPickupEnabler>(), s => s.transform.parent == roads[0].transform && s.obstacleObj.activeSelf);
		Assert.False(trigger.activeSelf);
		Play("3");
		Assert.True(trigger.activeSelf);
		Play("6");
		Assert.Equal(57.6f * 4, roads[1].transform.position.z, 2);

		// Scenery objects under PathManager must be 57.661 apart, checked to two decimals between
		// neighbours, and the last must lie more than five spacings beyond the bike.
		var scenery = Object.FindObjectsOfType<Transform>().Where(t => t.parent == PathManager.Instance.transform).Select(t => t.position.z).ToArray();
		Assert.All(scenery.Skip(1).Zip(scenery), pair => Assert.Equal(57.661f, pair.First - pair.Second, 2));
		Assert.True(scenery.Last() > Game.playerController.transform.position.z + 5 * 57.661f);

		// Stepping in 0.02 s frames until the bike is 21 units onto the recycled road lets the
		// park that follows land on that road, and it pays the second dollar.
		while (Game.playerController.transform.position.z < 57.6f * 3 + 21f)
			Play("0.02");
		Slots(true);
		Drift("DriftL");
		Assert.Equal(2, PlayerPrefs.GetInt("Dollars"));
	}

	[Fact]
	public void NightFallsAfterDayNightRateAndDayComesBack()
	{
		var headlight = Game.playerHeadLight.GetComponent<Light>();
		// At 31 s the sun is dimming. By 33 s it is dark and the headlight is on. Another 31 s
		// brings full light back and turns the headlight off.
		Play("31");
		Assert.InRange(Game.light.intensity, 0.2f, 0.99f);
		Play("2");
		Assert.Equal(0f, Game.light.intensity);
		Assert.True(headlight.enabled);
		Play("31");
		Assert.Equal(1f, Game.light.intensity);
		Assert.False(headlight.enabled);
	}

	[Fact]
	public void SpeedRisesEveryTwentySecondsUpToTwelve()
	{
		// Speed is 8 after 20.1 s and 12 after 60.1 s. It stays 12 at 80.1 s, so 12 is the cap.
		Play("20.1");
		Assert.Equal(8f, Game.playerController.playerSpeed);
		Play("40");
		Assert.Equal(12f, Game.playerController.playerSpeed);
		Play("20");
		Assert.Equal(12f, Game.playerController.playerSpeed);
	}
}
