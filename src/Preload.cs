/*
 * Cancels all pending notifications at launch, then waits half a second and loads the "menu"
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Preload : MonoBehaviour
{

	void Start()
	{
		NotificationManager.CancelAll();
		StartCoroutine(Loading());
	}

	IEnumerator Loading()
	{
		yield return new WaitForSeconds(0.5f);
		SceneManager.LoadScene("menu");
	}
}
