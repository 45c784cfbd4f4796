/*
 * Loads the scene with the given name or path, replacing the scenes that are open.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadExamples : MonoBehaviour {
	
	public void LoadExample( string  level)
	{
		SceneManager.LoadScene( level);
	}
}
