using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Tests of what the game does, through the scenes of example/ as the player drives them.
public class GameTests : IDisposable
{
	readonly TextWriter m_console = Console.Out;
	readonly StringWriter m_output = new StringWriter();

	public GameTests()
	{
		Scenes.Register();
		Host.Reset(null);
		GameManager.Instance.b_ExitDialogEnable = false;
		Console.SetOut(m_output);
	}

	public void Dispose()
	{
		Console.SetOut(m_console);
	}

	static void Press(string a_objName, string a_button) => GameObject.Find(a_objName).SendMessage(a_button);

	static void Play()
	{
		Host.LoadScene(0);
		Host.RunFrames(1);
		Press("MainMenu", "PlayBtnUp");
		Host.RunFrames(3);
	}

	static bool Played(AudioClip a_clip) => SoundManager.Instance.GetComponentsInChildren<AudioSource>().Any(s => s.isPlaying && s.clip == a_clip);

	// a spawned character moved away, then onto the player's cube; the distance that the crash counts
	static int Crash()
	{
		ObjBase character = Object.FindObjectsOfType<ObjBase>().First(o => o.GetType() == typeof(ObjBase));
		character.SetPosition(new Vector3(0, 0, -100));
		Host.RunFrames(1);
		character.SetPosition(Player.Instance.m_rendererObj.position);
		int distance = Game.Instance.GetDistanceRan();
		Host.RunFrames(1);
		return distance;
	}

	[Fact]
	public void MainMenuPlaysMusicAndItsButtonsReachTheirServices()
	{
		Host.LoadScene(0);
		Host.RunFrames(1);
		Assert.True(GameObject.Find("MenuBg").GetComponent<AudioSource>().isPlaying);
		Assert.Contains("Login failed", m_output.ToString());

		Press("MainMenu", "RankBtnUp");
		Press("MainMenu", "RateBtnUp");
		Assert.Contains("ShowLeaderboardUI LEADERBOARD_ID", m_output.ToString());
		Assert.Contains("LogEventGoogleAnalytic Show Leaderboard Btn", m_output.ToString());
		Assert.Contains("RateUs", m_output.ToString());

		Press("MainMenu", "PlayBtnUp");
		Host.RunFrames(1);
		Assert.Equal(1, Host.Scene);
		Assert.True(Game.Instance);
	}

	[Fact]
	public void MainMenuIsSilentWhenSoundIsOffAndTheExitDialogHoldsItsButtons()
	{
		PlayerPrefs.SetInt("sound_status", 0);
		Host.LoadScene(0);
		Host.RunFrames(1);
		Assert.False(GameObject.Find("MenuBg").GetComponent<AudioSource>().isPlaying);

		GameManager.Instance.b_ExitDialogEnable = true;
		Press("MainMenu", "RankBtnUp");
		Press("MainMenu", "PlayBtnUp");
		Host.RunFrames(1);
		Assert.Equal(0, Host.Scene);
		Assert.DoesNotContain("ShowLeaderboardUI", m_output.ToString());

		Host.Quit();
		Assert.Contains("SignOut", m_output.ToString());
	}

	[Fact]
	public void TheRunMovesForwardSteersWithinTheEdgesAndTheCameraFollows()
	{
		Play();
		Assert.True(GameObject.Find("GamePlay").GetComponent<AudioSource>().isPlaying);
		Assert.Equal("0", UIInGameMenu.Instance.m_scoreText.text);
		Transform player = Player.Instance.transform;
		Transform cube = Player.Instance.m_rendererObj;

		float z = player.position.z;
		Host.RunFrames(10);
		float nearStep = player.position.z - z;
		Host.SetPointer(0, 0);
		z = player.position.z;
		Host.RunFrames(10);
		Assert.True(nearStep > 0 && player.position.z - z > nearStep);

		Host.PointerHeld = true;
		Host.RunFrames(60);
		Assert.Equal(-2.5f, cube.position.x, 3);
		Host.PointerHeld = false;
		Host.RunFrames(60);
		Assert.Equal(-2.5f, cube.position.x, 3);

		Assert.Equal(player.position.z - 10, GameCamera.Instance.transform.position.z, 3);
		GameCamera.Instance.m_cameraOffset = new Vector3(1, 0, -10);
		Host.RunFrames(5);
		Assert.Equal(1, GameCamera.Instance.transform.position.x, 3);
		Assert.Equal(Mathf.FloorToInt(player.position.z).ToString(), UIInGameMenu.Instance.m_distanceText.text);
		Assert.Equal(2, Game.Instance.m_level);
	}

	[Fact]
	public void StagesComeFromThePoolAtTheSpawnPointAndGoBackWithWhatTheySpawned()
	{
		EncryptedPlayerPrefs.SetInt("CUBE_TYPE", (int)Player.PlayerStat.BLUE);
		Host.LoadScene(1);
		Transform firstGround = Ground.Instance.m_groundObjs[0];
		float firstGroundZ = firstGround.position.z;
		List<Stage> spawned = new List<Stage>();
		void Run(bool a_poolAll)
		{
			for (int frame = 0; frame < 400; frame++)
			{
				foreach (Stage stage in a_poolAll ? Object.FindObjectsOfType<Stage>() : new Stage[0])
				{
					stage.DisableObj();
				}

				Stage[] before = Object.FindObjectsOfType<Stage>();
				Host.RunFrames(1);
				foreach (Stage stage in Object.FindObjectsOfType<Stage>().Except(before))
				{
					Assert.Equal(Game.Instance.m_spawnPos.position.z, stage.transform.position.z);
					Assert.DoesNotContain(stage, spawned.TakeLast(3));
					foreach (StageSpawnContainer container in stage.GetComponentsInChildren<StageSpawnContainer>())
					{
						Assert.Contains(Object.FindObjectsOfType<ObjBase>(), o => !(o is Stage) && (o.transform.position - container.transform.position).magnitude < 0.001f);
					}

					spawned.Add(stage);
				}
			}
		}

		Run(false);
		Assert.True(spawned.Count > spawned.Distinct().Count());
		Assert.Equal(2 * Object.FindObjectsOfType<Stage>().Length, Object.FindObjectsOfType<ObjBase>().Count(o => !(o is Stage)));
		Assert.True(Game.Instance.StageCount > 0);
		Assert.True(firstGround.position.z > firstGroundZ);

		// every stage back in the pool at once: only the rule keeps the last three out
		Run(true);
	}

	[Fact]
	public void ATouchedStarCountsShowsPlaysAndLeavesPlay()
	{
		Play();
		ObjStar star = Object.FindObjectsOfType<ObjStar>()[0];
		star.SetPosition(Player.Instance.m_rendererObj.position);
		Host.RunFrames(2);

		Assert.Equal(1, Game.Instance.StarScore);
		Assert.Equal("1", UIInGameMenu.Instance.m_scoreText.text);
		Assert.True(Played(SoundManager.Instance.m_sFXStarCollected));
		Assert.False(star.IsObjActive);
	}

	[Fact]
	public void TheMagiSpherePullsAStarInRangeTowardIt()
	{
		Play();
		ObjStar star = Object.FindObjectsOfType<ObjStar>()[0];
		star.SetPosition(MagiSphere.Instance.transform.position + new Vector3(1.4f, 0, 0));
		Host.RunFrames(2);

		Assert.True(star.transform.position.x - MagiSphere.Instance.transform.position.x < 1.35f);
	}

	[Fact]
	public void TouchingACharacterEndsTheRunWithResultsAndANewBestScore()
	{
		Play();
		Game.Instance.IncStars(2);
		int score = 2 * 5 + Crash();
		Assert.True(Game.Instance.GameOver);
		Assert.False(Player.Instance.m_renderer.enabled);
		Assert.True(Player.Instance.m_pfxCrash.gameObject.activeSelf);
		Assert.False(GameObject.Find("GamePlay").GetComponent<AudioSource>().isPlaying);
		Assert.True(Played(SoundManager.Instance.m_sFXCollision));
		Assert.Equal(score, Game.Instance.GetBestScore());
		Assert.Equal("SCORE " + score + "  BEST " + score, UIInGameMenu.Instance.m_resultsText.text);
		Assert.Contains("ReportScore " + score + " to LEADERBOARD_ID", m_output.ToString());
		Assert.DoesNotContain("Interstitial", m_output.ToString());

		Host.RunFrames(125);
		Assert.Contains("ShowAdmobInterstitialConditionaly", m_output.ToString());
		Assert.True(Played(SoundManager.Instance.m_sFXHighScore));
		Assert.True(UIInGameMenu.Instance.m_scoreContainer.transform.localScale.x > 1);
	}

	[Fact]
	public void CrashOffKeepsThePlayerAliveAndTheBestScoreIsNeverLowered()
	{
		Play();
		Game.Instance.m_debugCrashOff = true;
		Crash();
		Assert.False(Game.Instance.GameOver);

		Game.Instance.m_debugCrashOff = false;
		Game.Instance.SetBestScore(10000);
		Crash();
		Assert.True(Game.Instance.GameOver);
		Assert.Equal(10000, Game.Instance.GetBestScore());
		Host.RunFrames(125);
		Assert.False(Played(SoundManager.Instance.m_sFXHighScore));
	}

	static Player StartRunAs(Player.PlayerStat a_stat)
	{
		Host.Reset(null);
		EncryptedPlayerPrefs.SetInt("CUBE_TYPE", (int)a_stat);
		Host.LoadScene(1);
		Host.RunFrames(1);
		return Player.Instance;
	}

	[Fact]
	public void EachSavedCubeTypeTakesEffectAtStart()
	{
		EncryptedPlayerPrefs.SetInt("GREEN_LEVEL_NUM", 3);
		Host.LoadScene(1);
		Host.RunFrames(1);
		Assert.Equal("green", Player.Instance.m_renderer.material.GetTexture("_MainTex").name);
		Assert.Equal(4, Player.Instance.m_interactiveSphere.localScale.x);
		Assert.True(Player.Instance.m_interactiveSphere.gameObject.activeSelf);

		Player blue = StartRunAs(Player.PlayerStat.BLUE);
		Assert.Equal(0.95f, blue.transform.localScale.x, 3);
		blue.SetPlayerStat(Player.PlayerStat.BLUE, 2);
		Assert.Equal(0.9f, blue.transform.localScale.x, 3);
		Assert.Equal(1, blue.m_pfxFlames.startColor.b);
		Assert.False(blue.m_interactiveSphere.gameObject.activeSelf);
		Assert.Equal(Player.PlayerStat.BLUE, Game.Instance.GetPlayerStat());

		StartRunAs(Player.PlayerStat.FAST);
		Assert.Equal(60 + 0.15f, Game.Instance.m_speed, 3);
		Assert.Equal(-1, StartRunAs(Player.PlayerStat.ROTA).m_mousePosObj.localPosition.y);
		Assert.Equal("black", StartRunAs(Player.PlayerStat.BLAK).m_renderer.material.GetTexture("_MainTex").name);

		Assert.Equal("BLUE PULL FAST AGILE BLAK", string.Join(" ", Enum.GetValues<Player.PlayerStat>().Select(Player.GetCubeName)));
	}

	[Fact]
	public void ReleasingThePointerOverGroundJumpsButNotInTheAir()
	{
		Host.LoadScene(1);
		PlayerCollision.Instance.m_jumpEnabled = true;
		PlayerCollision.Instance.m_jumpForce = new Vector3(0, 5, 0);
		for (int jump = 0; jump < 2; jump++)
		{
			Host.PointerHeld = true;
			Host.RunFrames(1);
			Host.PointerHeld = false;
			Host.RunFrames(1);
			Assert.Equal(5, Player.Instance.rigidbody.velocity.y);
			Player.Instance.transform.position += new Vector3(0, 10, 0);
		}
	}

	[Fact]
	public void PauseStopsTimeAndMutesAndResumeOrTheMenuRestoresBoth()
	{
		Play();
		Press("UIInGameMenu", "PauseBtnUp");
		Assert.True(Played(SoundManager.Instance.m_sFXBtn));
		Assert.Equal(0, Time.timeScale);
		Assert.False(SoundManager.Instance.IsSoundEnabled());
		float z = Player.Instance.transform.position.z;
		Host.RunFrames(5);
		Assert.Equal(z, Player.Instance.transform.position.z);

		Press("UIInGameMenu", "ResumeBtnUp");
		Assert.Equal(1, Time.timeScale);
		Assert.True(SoundManager.Instance.IsSoundEnabled());

		Press("UIInGameMenu", "PauseBtnUp");
		Press("UIInGameMenu", "MenuBtnUp");
		Host.RunFrames(1);
		Assert.Equal(0, Host.Scene);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, SoundManager.Instance.GetMusicVolume());

		SoundManager.Instance.DisableAllSound();
		Press("MainMenu", "PlayBtnUp");
		Host.RunFrames(2);
		Press("UIInGameMenu", "PauseBtnUp");
		Press("UIInGameMenu", "ResumeBtnUp");
		Assert.False(SoundManager.Instance.IsSoundEnabled());
	}

	[Fact]
	public void SoundSettingsAreSavedAndReadBackAtTheNextStart()
	{
		string path = Path.GetTempFileName();
		Host.Reset(path);
		Host.LoadScene(0);
		SoundManager.Instance.DisableAllSound();
		SoundManager.Instance.SetMusicValue(0.25f);
		SoundManager.Instance.SetSoundFXValue(0.5f);

		Host.Reset(path);
		Host.LoadScene(0);
		Host.RunFrames(1);
		File.Delete(path);
		Assert.Equal(0.25f, SoundManager.Instance.GetMusicVolume());
		Assert.Equal(0.5f, SoundManager.Instance.GetSoundFXVolume());
		Assert.False(SoundManager.Instance.IsSoundEnabled());
		Assert.False(GameObject.Find("MenuBg").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void EffectsTakeThePoolInTurnAndMusicStepsAndFadesOut()
	{
		Host.LoadScene(0);
		SoundManager sound = SoundManager.Instance;
		AudioSource[] sources = sound.GetComponentsInChildren<AudioSource>();
		sound.PlayClipAtPoint(sound.m_sFXStarCollected);
		sound.PlayClipAtPoint(sound.m_sFXCollision);
		Assert.Equal(new[] { sound.m_sFXStarCollected, sound.m_sFXCollision }, sources.Take(2).Select(s => s.clip));

		AudioClip a = new AudioClip();
		AudioClip b = new AudioClip();
		Assert.True(sound.PlayAudioSource1(a));
		Assert.False(sound.PlayAudioSource1(b, true));
		Assert.True(sound.PlayAudioSource1(b));

		AudioSource music = GameObject.Find("BackgroundMusic").GetComponent<AudioSource>();
		sound.m_music = new[] { a, b };
		sound.PlayBackgroundMusicRandom();
		Assert.Equal(b, music.clip);
		sound.PlayBackgroundMusicRandom();
		Assert.Equal(a, music.clip);
		sound.StopBackgroundMusic(true, 2);
		Host.RunFrames(10);
		Assert.True(music.isPlaying && music.volume < 1);
		Host.RunFrames(30);
		Assert.False(music.isPlaying);

		List<AudioClip> clips = new List<AudioClip> { a, b };
		Assert.Equal(a, sound.GetNIL(clips));
		Assert.Equal(new[] { b, a }, clips);
		Assert.Equal(b, sound.GetLRU(clips));
		Assert.Equal(new[] { a, b }, clips);
	}

	[Fact]
	public void StarsStopAtZeroAndAHandEditedBestScoreIsNotTrusted()
	{
		string path = Path.GetTempFileName();
		Host.Reset(path);
		Host.LoadScene(1);
		Game.Instance.IncStars(2);
		Game.Instance.DecStars(5);
		Assert.Equal(0, Game.Instance.GetStars());
		Assert.Equal(0, EncryptedPlayerPrefs.GetInt("STAR_COUNT", -1));
		Game.Instance.SetBestScore(120);

		Host.Reset(path);
		Host.LoadScene(1);
		Assert.Equal(120, Game.Instance.GetBestScore());
		File.WriteAllText(path, File.ReadAllText(path).Replace("=120\n", "=999\n"));
		Host.Reset(path);
		Host.LoadScene(1);
		File.Delete(path);
		Assert.Equal(0, Game.Instance.GetBestScore());
	}
}
