/*
 * A scene navigator that persists across loads and is reached through the static instance. From
 * the title, any key starts PlayScene. Escape opens ModeSelect, or quits from there. On the mode
 * screen, keys 1 to 5 load a play scene, and MatchEnded returns there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Menu : MonoBehaviour
{
	public static Menu instance;
	private bool OnTitle = true;
	private bool OnModeScreen = false;

	private void Start()
	{
		DontDestroyOnLoad(transform.gameObject);
		instance = this;
	}

	public void MatchEnded()
	{
		OnModeScreen = true;
		SceneManager.LoadScene("ModeSelect");
	}

	private void Update()
	{
		// Escape is checked first, so it takes priority over the title's any-key start in the same
		// frame.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(OnModeScreen)
			{
				Application.Quit();
			}
			else
			{
				OnTitle = false;
				OnModeScreen = true;
				SceneManager.LoadScene("ModeSelect");
			}
		}
		else if(OnTitle)
		{
			if(Input.anyKeyDown)
			{
				OnTitle = false;
				SceneManager.LoadScene("PlayScene");
			}
		}
		else if(OnModeScreen)
		{
			if(Input.GetKeyDown(KeyCode.Alpha1))
			{
				OnModeScreen = false;
				SceneManager.LoadScene("PlayScene");
			}
			else if(Input.GetKeyDown(KeyCode.Alpha2))
			{
				OnModeScreen = false;
				SceneManager.LoadScene("PlayHard");
			}
			else if(Input.GetKeyDown(KeyCode.Alpha3))
			{
				OnModeScreen = false;
				SceneManager.LoadScene("PlayVeryHard");
			}
			else if(Input.GetKeyDown(KeyCode.Alpha4))
			{
				OnModeScreen = false;
				SceneManager.LoadScene("PlayBouncy");
			}
			else if(Input.GetKeyDown(KeyCode.Alpha5))
			{
				OnModeScreen = false;
				SceneManager.LoadScene("ChillMode");
			}
		}
	}
}
