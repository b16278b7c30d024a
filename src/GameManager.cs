/*
 * Runs one gameplay scene. Start loads the saved bike and rider, runs the purchase of bike 0 and
 * rider 0 on the very first launch, and starts the day-night loop and a speed ramp. A tap calls
 * GameAnimStart, whose countdown ends in GameStarts. During play it tracks score and Dollars and
 * handles drifts, stunts and respawns, and once the spawned police car closes on the player it
 * shows the fail panel two seconds later. Saved state lives in PlayerPrefs keys shared with the
 * selection scripts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {
	private static GameManager instance;
	public bool isGameStart;
	public int bikeIndex, riderIndex;
	public BikeSelection bikeSelection;
	public RiderSelection riderSelection;
	public Texture[] bikesTextures, riderTextures;
	public Material bike, rider;
	public Player playerController;
	public Text stratingTimer,tapToPlay;
	public GameObject gamePlayUIPanel,pausePanel;
	public GameObject storeButton;
	public GameObject PauseBtn;
	public GameObject DriftLBtn;
	public GameObject DriftRBtn;
	public GameObject gameFailPanel;
	public Text totalDollarsText;
	public GameObject spendCurrenyParticles;
	public GameObject crashParticles;
	public GameObject[] parkedParticles; 
	public AudioClip[] StartAudioClips;
	public AudioClip[] StuntAudioClips;
	public Text TicketText;
	public GameObject Cam;
	AudioSource startSound;
	float speed,parkSpeed;
	public Text currScoreText, highScoreText;                           // just for score Text //

	int currentScore = 0, highScore = 0;
	bool firstTime;
	private int tempTickets;
	private int totalDollars;
	private int difference;
	private int currCountdownValue;

	// Spawn conditions
	[HideInInspector] public GameObject policeCar;
	private GameObject police;
	private float playerPos, spawnPos;
	private bool isPolice;

	// Position Of Cars
	public GameObject player;
	private GameObject pl;
	private float playerSpawnPos,prevPos;
	private Vector3 target;
	private float progress;
	public float followTime;
	int rand;

	public Light light;
	public float changeLightRate, dayNightRate;
	public GameObject playerHeadLight;
	bool isDay = false;

	// Stunt UI
	public GameObject stuntBtn;
	public Image stuntFiller;
	public float stuntFillerRate;
	int randNum;
	bool canStunt = true;

	// Tutorial
	public GameObject tutorialObj;

	private float lightIntensity = 1f;




	/// <summary>
	/// Finds the scene's GameManager on first use and caches it; the result is null when none
	/// exists.
	/// </summary>
	public static GameManager Instance
	{
		get{ 
			if (!instance) { 
				instance = FindObjectOfType<GameManager> ();
			}
			return instance;
		}
	}
	// Use this for initialization
	void Start () {
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowBanner ();
		}

		if (AdsManager.Instance) {
			AdsManager.Instance.SetEvent("Game Start");
		}

		bikeIndex = PlayerPrefs.GetInt ("BikeSelected", 0);
		riderIndex = PlayerPrefs.GetInt ("RiderSelected", 0);

		SetBikes ();

		// FirstSession is written once, so firstTime is true only on the first run. GameStarts
		// then shows the tutorial in place of the drift buttons.
		if (!PlayerPrefs.HasKey ("FirstSession")) {
			PlayerPrefs.SetInt ("FirstSession", 0);
			firstTime = true;
			if (!PlayerPrefs.HasKey ("UserFirstTime")) {
				PlayerPrefs.SetInt ("UserFirstTime", 0);
				bikeSelection.PurchaseBike (0);
				riderSelection.PurchaseRider(0);
			}
		} else {
			firstTime = false;
		}

		startSound = GetComponents<AudioSource> ()[0];
		SetCurrency ();
		StartCoroutine(ChangeLighting());

		speed = playerController.playerSpeed;
		// After 20 seconds, and every 20 seconds after that, SetPlayerSpeed adds 2 to the speed
		// until it reaches 12.
		InvokeRepeating ("SetPlayerSpeed", 20, 20);
	}

	public void SetCurrency ()
	{
		totalDollars = PlayerPrefs.GetInt ("Dollars", 0);
		totalDollarsText.text = totalDollars.ToString ();
	}

	/// <summary>
	/// Each call counts one point and adds amountToAd to the saved Dollars, keeping the old balance
	/// in tempTickets. The shown total only refreshes in HideTicket, after StopParticles has
	/// displayed the combo.
	/// </summary>
	public void updateDollarsText(int amountToAd = 0, int isFirst = 0, int isSecond = 0, int isThird = 0)
	{
		currentScore++;

		tempTickets = PlayerPrefs.GetInt ("Dollars", 0);
		spendCurrenyParticles.SetActive (true);
		Invoke ("StopParticles", 1);
		totalDollars = PlayerPrefs.GetInt ("Dollars", 0);

		totalDollars += amountToAd;
		PlayerPrefs.SetInt ("Dollars", totalDollars);
	}

	/// <summary>
	/// Runs one second after a reward and shows Globals.combo as a +N label for 1.2 seconds.
	/// </summary>
	public void StopParticles ()
	{
		difference = totalDollars - tempTickets;
		TicketText.text = "+" + Globals.combo.ToString();
		TicketText.gameObject.SetActive (true);
		Invoke ("HideTicket",1.2f);
		spendCurrenyParticles.SetActive (false);

	}

	void HideTicket ()
	{
		Globals.combo = 0;
		totalDollarsText.text = totalDollars.ToString ();
		TicketText.gameObject.SetActive (false);
		CancelInvoke ("HideTicket");
		CancelInvoke ("StopParticles");
	}

	public void SetBikes ()
	{
		// Both indexes must fit their texture arrays. Changing the shared materials retextures
		// every renderer that uses them.
		bike.mainTexture = bikesTextures [bikeIndex];
		rider.mainTexture = riderTextures [riderIndex];
	}

	/// <summary>
	/// Called with 4. Each second the value drops to 3 (red), 2 (yellow) and 1 (green), playing
	/// StartAudioClips at that index. At 1 the start animation plays, then after a second clip 0
	/// and Go, and half a second later GameStarts, which ends the countdown.
	/// </summary>
	public IEnumerator StartCountdown(int countdownValue)
	{
		currCountdownValue = countdownValue;
		while (currCountdownValue > 0)
		{
			Debug.Log("Countdown: " + currCountdownValue);
			yield return new WaitForSeconds(1f);
			currCountdownValue--;
			if(currCountdownValue == 3)
			{
				stratingTimer.color = Color.red;

			}
			else if(currCountdownValue == 2)
			{
				stratingTimer.color = Color.yellow;

			}
			else if (currCountdownValue == 1)
			{
				stratingTimer.color = Color.green;
			}
			if(currCountdownValue > 0)
			{
				startSound.PlayOneShot (StartAudioClips[currCountdownValue]);
			}
			stratingTimer.text = currCountdownValue.ToString();
			if(currCountdownValue == 1)
			{
				playerController.PlayStartingAnim ();
				yield return new WaitForSeconds(1);
				startSound.PlayOneShot (StartAudioClips[0]);
				stratingTimer.text = "Go";
				yield return new WaitForSeconds(.5f);
				stratingTimer.gameObject.SetActive (false);
				GameStarts ();
				StopCoroutine ("StartCountdown");
				break;
			}
		}
	}

	public void GameAnimStart ()
	{
		Cam.GetComponent<Animation> ().Play ();
		tapToPlay.gameObject.SetActive (false);
		storeButton.SetActive (false);
		print ("Game Starts");
		StartCoroutine (StartCountdown (4));
	}

	void GameStarts()
	{
		isGameStart = true;
		Cam.GetComponent<Animation> ().Stop ();
		playerController.SetCamera ();
		playerController.IsPlayerStart = true;
		playerController.PlayIdleSound ();
		storeButton.SetActive (false);

		PauseBtn.SetActive (true);
		DriftLBtn.SetActive (true);
		DriftRBtn.SetActive (true);

		// First session only: the drift buttons stay hidden until CloseTutorial restores them
		// three seconds later.
		if (firstTime)
		{
			DriftLBtn.SetActive (false);
			DriftRBtn.SetActive (false);
			EnableTutorial ();
		}
	}

	/// <summary>
	/// timeScale 0 halts WaitForSeconds, Invoke and deltaTime motion. Resume restarts the idle
	/// sound only once the player has started.
	/// </summary>
	public void PauseGame(bool status)
	{
		if (status) {
			//pause
			Time.timeScale = 0;
			pausePanel.SetActive (true);
			playerController.StopIdleSound ();
		} else {
			//resume
			Time.timeScale = 1;
			pausePanel.SetActive (false);
			if (playerController.IsPlayerStart) {
				playerController.PlayIdleSound ();
			}
		}
	}

	public void Restart()
	{
		if (AdsManager.Instance) {
			AdsManager.Instance.OnReplayButton ();
		}

		if (AdsManager.Instance) {
			AdsManager.Instance.SetEvent("Game Restart");
		}

		// timeScale is global and outlives the scene load, so it is reset before reloading from a
		// paused state.
		Time.timeScale = 1;
		CancelInvoke ();
		StopAllCoroutines ();
		Resources.UnloadUnusedAssets ();
		SceneManager.LoadScene ("gameplay");
	}

	public void GameFail() {
		int highscoreRetrieved = PlayerPrefs.GetInt ("HighScore", 0);
		highScoreText.text = highscoreRetrieved.ToString ();
		// Example: a score of 14 against a saved 10 writes and shows 14; an equal score keeps the
		// old record.
		if (currentScore > highscoreRetrieved) {
			PlayerPrefs.SetInt ("HighScore", currentScore);
			highScoreText.text = currentScore.ToString ();
		}
		currScoreText.text = currentScore.ToString ();


		gameFailPanel.SetActive (true);

		if (AdsManager.Instance) {
			AdsManager.Instance.SetEvent ("Game Fail");
		}


		if (AdsManager.Instance) {
			AdsManager.Instance.OnGameFail ();
		}
	}

	public void SpawnPolice()
	{
		// The car is placed 50 units ahead on z, and playerPos is captured here. Update then moves
		// it 25 units per second along its own forward until its z is at most playerPos plus 5.
		playerPos = playerController.zPos;
		spawnPos = playerPos + 50;

		police = Instantiate (policeCar);
		police.transform.position = new Vector3 (0, 0, spawnPos);
		police.transform.rotation = new Quaternion (0, 180, 0, 0);
		isPolice = true;

		startSound.PlayOneShot (StartAudioClips[4]);
	}

	public IEnumerator MovePolice()
	{
		print ("aa jaaaa111111");
		while (police.transform.position.z == playerPos) {
			print ("aa jaaaa");
			police.transform.Translate (Vector3.back * Time.deltaTime * 0.1f );
		}
		yield return null;
		StopCoroutine (MovePolice ());
	}

	void Update()
	{
		if (isPolice) {
			police.transform.Translate (Vector3.forward * Time.deltaTime * 25);
			// isPolice is cleared first so the fail sequence starts once. The end point ignores
			// where the player has moved since the spawn.
			if (police.transform.position.z <= (playerPos + 5)) {
				isPolice = false;
				StopCoroutine (GameFailed ());
				StartCoroutine(GameFailed ());
			}
		}
	}

	IEnumerator GameFailed ()
	{
		gamePlayUIPanel.SetActive (false);
		yield return new WaitForSeconds(2);
		GameFail ();
	}

	/// <summary>
	/// Respawns a new player 7 units behind prevPos, the z saved at the last Drift, with the ramped
	/// speed. playerController and the headlight now point at it, so later calls act on the new
	/// player.
	/// </summary>
	public void SpawnPlayer()
	{
		playerSpawnPos = prevPos - 7;

		pl = Instantiate (player);
		pl.GetComponent<Player> ().PlayStartingAnim ();
		pl.GetComponent<Player> ().IsPlayerStart = true;
		playerController = pl.GetComponent<Player> ();
		playerController.playerSpeed = speed;
		playerController.PlayIdleSound ();
		playerHeadLight = playerController.GetComponentInChildren<Light>().gameObject;
		PathManager.Instance.playerTransform = pl.transform;
		StartCoroutine (CameraSet ());
		pl.transform.position = new Vector3 (0, 0, playerSpawnPos);
	}

	public IEnumerator CameraSet ()
	{
		// Waits until the new player passes the old drift point, then gives it the camera and the
		// drift buttons.
		yield return new WaitUntil (() => (playerController.transform.position.z >= prevPos));
		playerController.SetCamera ();
		DriftLBtn.SetActive (true);
		DriftRBtn.SetActive (true);
		StopCoroutine (CameraSet ());
	}

	public void Drift(bool isLeft)
	{
		DriftLBtn.SetActive (false);
		DriftRBtn.SetActive (false);

		target = Cam.transform.localPosition;
		// prevPos is the respawn reference for SpawnPlayer and CameraSet. The hidden buttons come
		// back through CameraSet, StuntKaro or CloseTutorial.
		prevPos = playerController.transform.position.z;

		if (isLeft) {
			playerController.PlayerDriftLeftAnim ();
		} else {
			playerController.PlayerDriftRightAnim ();
		}
	}

	public void PlayCrashParticles()
	{
		crashParticles.SetActive (true);
		playerController.crashParticles.SetActive (true);
		Invoke ("StopCrashParticles", 2);
	}

	public void StopCrashParticles ()
	{
		crashParticles.SetActive (false);
		playerController.crashParticles.SetActive(false);
	}

	public void PlayParkParticles ()
	{
		// rand is kept so StopParkParticles turns off the same effect two seconds later; another
		// call within that time replaces it.
		rand = UnityEngine.Random.Range (0, parkedParticles.Length);
		parkedParticles [rand].SetActive (true);
		Invoke ("StopParkParticles", 2);
	}

	public void StopParkParticles ()
	{
		parkedParticles [rand].SetActive (false);
	}

	/// <summary>
	/// Example: from 8, calls raise speed to 10 and then 12, after which nothing changes. Respawned
	/// players copy this speed.
	/// </summary>
	void SetPlayerSpeed ()
	{
		if (playerController.playerSpeed >= 12) {
			return;
		} else {
			speed += 2;
			playerController.playerSpeed = speed;
		}
	}

	/// <summary>
	/// Endless cycle. After dayNightRate seconds the intensity eases toward 0 until it is below
	/// 0.2, then snaps to 0 with the headlight on. After another wait it eases toward 1, turning
	/// the headlight off once above 0.3, and snaps to 1 past 0.9.
	/// </summary>
	public IEnumerator ChangeLighting()
	{
		while (this.enabled) {
			isDay = false;
			lightIntensity = light.intensity;
			yield return new WaitForSeconds(dayNightRate);
			while(lightIntensity >= 0.2) {
				lightIntensity = Mathf.Lerp(lightIntensity, 0f, changeLightRate * Time.deltaTime);
				light.intensity = lightIntensity;
				yield return null;
			}
			light.intensity = 0;
			playerHeadLight.GetComponent<Light>().enabled = true;
			yield return new WaitForSeconds(dayNightRate);
			lightIntensity = 0;
			while (lightIntensity <= .9)
			{
				lightIntensity = Mathf.Lerp(lightIntensity, 1, changeLightRate * Time.deltaTime);
				light.intensity = lightIntensity;
				if (!isDay && lightIntensity > .3) {
					isDay = true;
					playerHeadLight.GetComponent<Light>().enabled = false;
				}
				yield return null;
			}
			light.intensity = 1;
			yield return null;
		}
		StopCoroutine (ChangeLighting());
	}

	public void EnableStuntButton()
	{
		stuntBtn.SetActive (true);
		stuntFiller.fillAmount = 0;
		StartCoroutine (FillStuntFiller ());
	}

	/// <summary>
	/// Example: with a rate of 0.1 the fill passes 0.95 after 10 steps. The button then hides and
	/// the fill resets, ending the stunt window.
	/// </summary>
	IEnumerator FillStuntFiller()
	{
		Debug.Log ("In coroutine");
		while (stuntFiller.fillAmount <= .95f) {
			yield return new WaitForSeconds(0.01f);
			stuntFiller.fillAmount += stuntFillerRate;
		}
		stuntBtn.SetActive (false);
		stuntFiller.fillAmount = 0;
		StopCoroutine (FillStuntFiller ());
	}

	public void StartStunt()
	{
		// canStunt blocks further stunts for the two seconds StuntKaro waits. Each stunt raises
		// the combo and adds one Dollar and one point.
		if (canStunt && playerController.IsAlive) {
			canStunt = false;
			DriftLBtn.SetActive (false);
			DriftRBtn.SetActive (false);
			PlayStuntSound();
			Globals.combo++;
			updateDollarsText (1, 0, 0, 0);
			// Integer Range(0,3) gives 0, 1 or 2, picking one of the three stunt triggers.
			randNum = Random.Range (0, 3);
			StopCoroutine (StuntKaro ());
			StartCoroutine (StuntKaro ());
		}
	}

	void PlayStuntSound ()
	{
		int randSFXIndex = Random.Range (0, 3);
		startSound.PlayOneShot (StuntAudioClips [randSFXIndex]);
	}

	IEnumerator StuntKaro()
	{
		if(randNum == 0)
		{
			playerController.GetComponentInChildren<Animator> ().SetTrigger ("stunt1");
		}
		else if(randNum == 1)
		{
			playerController.GetComponentInChildren<Animator> ().SetTrigger ("stunt2");
		}
		else if(randNum == 2)
		{
			playerController.GetComponentInChildren<Animator> ().SetTrigger ("stunt3");
		}

		PlayParkParticles();

		yield return new WaitForSeconds(2);
		canStunt = true;
		DriftLBtn.SetActive (true);
		DriftRBtn.SetActive (true);
		StopCoroutine (StuntKaro ());
	}

	/// <summary>
	/// Shows the tutorial for three seconds before CloseTutorial clears firstTime and restores the
	/// drift buttons.
	/// </summary>
	public void EnableTutorial()
	{
		tutorialObj.SetActive (true);
		Invoke ("CloseTutorial", 3f);
	}

	void CloseTutorial()
	{
		firstTime = false;
		tutorialObj.SetActive (false);
		DriftLBtn.SetActive (true);
		DriftRBtn.SetActive (true);
	}
}
