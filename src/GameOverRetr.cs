/*
 * Counts deaths in PlayerPrefs and, after deadCooldown seconds, switches both texts to retryMSG. A
 * tap then reloads the current scene after 0.35 s. On every second death it first shows the reload
 * interstitial: the first death stores 1 and shows no ad, the second reaches 2, shows the ad and
 * resets the count to 0.
 */
using UnityEngine;

public class GameOverRetr : MonoBehaviour {

	public GUIText gt1,gt2;
	public float deadCooldown = 3.0f;
	float cooldownD;

	bool changeMSG;

	public string retryMSG = "TAP TO RETURN HOME";

	void Awake()
	{
		// how many times you died
		if (PlayerPrefs.HasKey ("DeathCounter"))
		{
			PlayerPrefs.SetInt ("DeathCounter", PlayerPrefs.GetInt ("DeathCounter") + 1);
		} 
		else
		{
			PlayerPrefs.SetInt ("DeathCounter", 1);
		}
	}

	void Update()
	{
		cooldownD += Time.deltaTime;

		if(cooldownD > deadCooldown)
		{
			if(!changeMSG)
			{
				ChangeToRetry ();
			}

			if(Input.GetMouseButtonUp (0))
			{
			    if (PlayerPrefs.GetInt("DeathCounter") >= 2) // if you die 2 times, an ad will show
			    {
			        PlayerPrefs.SetInt("DeathCounter", 0); // set back to 0
			        AllAdvertisements.instance.ShowReloadInterstitial();
			    }
				gt1.text = "LOADING...";
				gt2.text = "LOADING...";

				Invoke("DelayLoadingLevel" , 0.35f);
			}
		}
	}

	void DelayLoadingLevel()
	{
		Application.LoadLevel (Application.loadedLevel);
	}

	void ChangeToRetry()
	{
		changeMSG = true;
		gt1.text = retryMSG;
		gt2.text = retryMSG;
	}
}
