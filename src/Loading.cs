/*
 * Release loads the scene it is passed, through SceneManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
	public string sceneName;

	public void Release (string scene)
	{
		SceneManager.LoadScene(scene);
	}
}
