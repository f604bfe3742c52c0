/*
 * Cycles the dots on the Text component of the same object as a simple loading animation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingText : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		StartCoroutine (Loading ());
	}
	
	/// <summary>
	/// Runs once and does not loop. It sets 13 texts with a 0.3 s wait between each, 12 waits or
	/// 3.6 s in total, and ends on "Loading" with no dots.
	/// </summary>
	IEnumerator Loading()
	{
		GetComponent<Text> ().text = "Loading";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading.";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading..";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading...";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading..";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading.";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading.";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading..";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading...";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading..";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading.";
		yield return new WaitForSeconds (0.3f);

		GetComponent<Text> ().text = "Loading";
    }
}
