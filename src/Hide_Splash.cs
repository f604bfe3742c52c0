/*
 * Plays the splash: after 2.5 s the image fades to 25% alpha over 0.5 s, the loading panel shows
 * for 3 s, and then the next button appears. StartGame shows the entrance ad, then loads scene
 * index 1.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Hide_Splash : MonoBehaviour {

	public Image splash;
	public GameObject LoadingPanel ,nextButton;
	// Use this for initialization
	void Start () 
	{
		splash.canvasRenderer.SetAlpha(1.0f);

		StartCoroutine (Loading());
		
	}
	
	IEnumerator Loading()
	{
		yield return new WaitForSeconds (2.5f);
		splash.CrossFadeAlpha (0.25f, 0.5f, false);
		yield return new WaitForSeconds (0.5f);
		LoadingPanel.SetActive (true);
		yield return new WaitForSeconds (3f);
		LoadingPanel.SetActive (false);
		nextButton.SetActive(true);
		
    }

	public void StartGame()
	{
		
		AllAdvertisements.instance.ShowEntranceAds();
		Application.LoadLevel (1);

	}
}
