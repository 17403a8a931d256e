// Stand-in for the ad, rating and analytics services (not their code): each request is only logged.
using UnityEngine;

public static class AdsController
{
	public static void ShowAdmobInterstitialConditionaly()
	{
		Debug.Log("AdsController.ShowAdmobInterstitialConditionaly");
	}
}

public class AdsHandler
{
	public static AdsHandler Instance { get; } = new AdsHandler();

	public void RateUs()
	{
		Debug.Log("AdsHandler.RateUs");
	}

	public void LogEventGoogleAnalytic(string a_eventName)
	{
		Debug.Log("AdsHandler.LogEventGoogleAnalytic " + a_eventName);
	}
}
