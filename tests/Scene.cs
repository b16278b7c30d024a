/*
 * Gives test classes a text-command interface to the running program. Play feeds commands in
 * order, Printed captures console output, and Ride, Slots and Drift bundle the usual steps of a
 * run.
 */
using UnityEngine;

/// <summary>Starts each test from no saved settings, a fixed seed and a fresh "gameplay" scene.</summary>
public abstract class Scene
{
	protected Scene()
	{
		PlayerPrefs.DeleteAll();
		Random.InitState(1);
		// Time scale and combo are static, so they are reset here so a paused game or a combo left
		// by one test does not carry into the next.
		Time.timeScale = 1f;
		Globals.combo = 0;
		Program.Start();
	}

	protected static GameManager Game => GameManager.Instance;

	protected static string Play(params string[] commands)
	{
		// Only the last command's screen text is returned, and null if no commands are given.
		string screen = null;
		foreach (var command in commands)
			screen = Program.Command(command);
		return screen;
	}

	protected static string Printed(System.Action action)
	{
		var console = System.Console.Out;
		var printed = new System.IO.StringWriter();
		System.Console.SetOut(printed);
		try
		{
			action();
		}
		finally
		{
			// Restoring inside finally keeps the console from staying redirected when the action
			// throws.
			System.Console.SetOut(console);
		}
		return printed.ToString();
	}

	protected static void Ride() => Play("TapToPlay", "8");

	protected static void Slots(bool free)
	{
		foreach (var slot in Object.FindObjectsOfType<ParkingPickupEnabler>())
		{
			slot.parkObj.SetActive(free);
			slot.obstacleObj.SetActive(!free);
		}
	}

	protected static Player Drift(string button)
	{
		var bike = Game.playerController;
		var body = bike.GetComponentInChildren<PlayerCollisionHandler>();
		Play(button);
		// Steps 0.02 s at a time for at most one second until the collision handler reports a
		// park. The bike held before the press is returned because a park replaces
		// playerController.
		for (int frame = 0; frame < 50 && !body.isParked; frame++)
			Play("0.02");
		return bike;
	}
}
