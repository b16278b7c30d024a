using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>The host's part: loads the "gameplay" scene and plays one command a line from standard input.</summary>
public static class Program
{
	public static void Main()
	{
		Start();
		Console.WriteLine(Screen());
		for (string line; (line = Console.ReadLine()) != null; )
			Console.WriteLine(Command(line.Trim()));
	}

	public static void Start()
	{
		GameplayScene.Register();
		SceneManager.LoadScene("gameplay");
	}

	/// <summary>A number runs the game that many seconds, "popup NAME" shows a dialog, a name taps that button.</summary>
	public static string Command(string line)
	{
		if (float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
			Engine.Run(seconds);
		else if (line.StartsWith("popup "))
			Popup(line.Substring(6));
		else if (!Engine.Tap(line))
			return "no live button \"" + line + "\"\n" + Screen();
		return Screen();
	}

	public static DialogBox Popup(string name)
	{
		var box = GameObject.Instantiate(GameplayScene.dialog).GetComponent<DialogBox>();
		box.SetPopUpDetails(name, "Heading", "Yes", "No", "Instruction", null, "Bottom line");
		return box;
	}

	public static string Screen()
	{
		var bike = GameManager.Instance.playerController.transform.position;
		return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} x={1:0.00} z={2:0.00}", Time.time, bike.x, bike.z)
			+ string.Concat(GameObject.FindObjectsOfType<Text>().Select(t => " " + t.name + "=\"" + t.text + "\""))
			+ string.Concat(GameObject.FindObjectsOfType<Button>().Select(b => " [" + b.name + "]"));
	}
}
