/*
 * Keeps the first instance as a singleton. Its public methods rewrite the score, distance and
 * results texts, and its private button handlers, reached by SendMessage from Program's press
 * command, play the button sound and pause, resume or load scene 0.
 */
using UnityEngine;

public class UIInGameMenu : MonoBehaviour
{
	public TextMesh m_scoreText;
	public TextMesh m_distanceText;
	public GameObject m_resultsPanel;
	public TextMesh m_resultsText;
	public GameObject m_scoreContainer;

	public static UIInGameMenu Instance { get; set; }


	void Awake()
	{
		//  Checks if another UIInGameMenu exists and this isn't it
		if (UIInGameMenu.Instance != null)
		{
			Destroy(this);
			return;
		}
		UIInGameMenu.Instance = this;
	}


	public void UpdateScore(int a_score)
	{
		m_scoreText.text = a_score.ToString();
	}

	public void UpdateDistance(int a_distance)
	{
		m_distanceText.text = a_distance.ToString();
	}

	public void ShowResults()
	{
		m_resultsPanel.SetActive(true);
		// With 3 stars and a distance of 40 this reads SCORE 55 followed by the best score.
		m_resultsText.text = "SCORE " + (Game.Instance.GetStars() * 5 + Game.Instance.GetDistanceRan()) + "  BEST " + Game.Instance.GetBestScore();
	}

	void PauseBtnUp()
	{
		PlayButtonSound();
		Game.Instance.Pause();
	}

	void ResumeBtnUp()
	{
		Game.Instance.UnPause();
		PlayButtonSound();
	}

	void MenuBtnUp()
	{
		PlayButtonSound();
		Application.LoadLevel(0);
	}

	void PlayButtonSound()
	{
		if (SoundManager.Instance)
		{
			SoundManager.Instance.PlayButtonSound();
		}
	}
}
