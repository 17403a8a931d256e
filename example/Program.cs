/*
 * Drives the game from standard input: it registers both scene builders, resets the host with a
 * preferences file, loads scene 0, then handles one command per line until input ends or a line
 * reads quit. Frames run only inside wait, which passes its count to Host.RunFrames and then
 * prints Status.
 */
using System;
using UnityEngine;

// The host program: loads the main menu, then feeds the player's input as typed commands, one a line.
const string help = "commands: mouse X Y (pointer, in pixels of 480 x 800) | down | up | press NAME (a button: PlayBtnUp, RateBtnUp, RankBtnUp, PauseBtnUp, ResumeBtnUp, MenuBtnUp) | wait N (run N frames) | quit";

Scenes.Register();
Host.Reset("PlayerPrefs.txt");
Host.LoadScene(0);
Console.WriteLine(help);

string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	switch (words.Length > 0 ? words[0] : "")
	{
		// A mouse line with two numbers sets the pointer; a wrong word count or a non-numeric
		// coordinate fails the when clause and falls to default, which prints help again.
		case "mouse" when words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y):
			Host.SetPointer(x, y);
			break;
		case "down":
			Host.PointerHeld = true;
			break;
		case "up":
			Host.PointerHeld = false;
			break;
		case "press" when words.Length == 2:
			GameObject.Find(Host.Scene == 0 ? "MainMenu" : "UIInGameMenu").SendMessage(words[1]);
			break;
		case "wait" when words.Length == 2 && int.TryParse(words[1], out int frames):
			Host.RunFrames(frames);
			Console.WriteLine(Status());
			break;
		default:
			Console.WriteLine(help);
			break;
	}
}

Host.Quit();

static string Status()
{
	if (Host.Scene != 1)
	{
		return "scene " + Host.Scene + ": main menu";
	}

	UIInGameMenu ui = UIInGameMenu.Instance;
	string status = "scene 1: cube x " + Player.Instance.m_rendererObj.position.x.ToString("0.00") + ", player z " + Player.Instance.transform.position.z.ToString("0.0")
		+ ", score " + ui.m_scoreText.text + ", distance " + ui.m_distanceText.text;
	return ui.m_resultsPanel.activeSelf ? status + ", results: " + ui.m_resultsText.text : status;
}
