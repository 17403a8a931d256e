/*
 * Drives the main menu. It plays menu music when the stored sound flag is 1, activates Google Play
 * Games, and signs the user in. It also handles the play, rate and leaderboard buttons; play and
 * leaderboard do nothing while the exit-dialog flag is set. On quit it signs out and logs any
 * exception.
 */
using UnityEngine;
using GooglePlayGames;

public class MainMenu : MonoBehaviour
{

	void Start () {
		// The sound flag defaults to 1, so music plays when no value has been stored.
		if (PlayerPrefs.GetInt("sound_status", 1)==1 &&
		    !GameObject.Find("MenuBg").GetComponent<AudioSource>().isPlaying ){
			GameObject.Find("MenuBg").GetComponent<AudioSource>().Play();
		}

		/* Google Play Services*/
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate(); 

		// The sign-in result is only logged; later code does not depend on it.
		Social.localUser.Authenticate(success => {
			if (success){
				Debug.Log("You've successfully logged in");
			}
			else{
				Debug.Log("Login failed for some reason");
			}
		});
		
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = 
			new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
			.Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		
		PlayGamesPlatform.DebugLogEnabled = true;
		
	}

	void Awake(){


		PlayGamesPlatform.Activate(); //google play services

		
	}

	private	 void PlayBtnUp(){

		if (!GameManager.Instance.b_ExitDialogEnable){
			// Loads the scene at build index 1.
			Application.LoadLevel(1);
		}
	}

	private  void RateBtnUp(){
		
		AdsHandler.Instance.RateUs();
		
	}

	private  void RankBtnUp(){
		if (!GameManager.Instance.b_ExitDialogEnable){
			PlayGamesPlatform.Instance.ShowLeaderboardUI("LEADERBOARD_ID");
			AdsHandler.Instance.LogEventGoogleAnalytic("Show Leaderboard Btn");
		}

	}

	void  OnApplicationQuit () {
		try{
			
			// The catch keeps a sign-out failure from interrupting quit; the exception is only
			// logged.
			PlayGamesPlatform.Instance.SignOut();
			
		}catch(System.Exception e){
			Debug.Log("*********HERE IS EXCEPTION DESCRIPTION**************" + e.ToString());
		}

	}

	
	
	// Update is called once per frame
	void Update () {
	 
	}
}
