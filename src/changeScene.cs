/*
 * Loads the scene named by static changeSceneName asynchronously and prints its load progress
 * every frame.
 */
using UnityEngine;
using System.Collections;

public class changeScene : MonoBehaviour
{
	AsyncOperation async;
	public static string changeSceneName="sad";
	public tk2dTextMesh text;
	void Start()
	{
		StartCoroutine(loadScene());
	}

	IEnumerator loadScene()
	{
		async = Application.LoadLevelAsync(changeSceneName);
		
		yield return async;
	}

	void Update()
	{
		// async is already set here, because the coroutine runs up to its first yield inside
		// Start.
		text.text=string.Empty+async.progress;
		text.Commit();
	}
}
