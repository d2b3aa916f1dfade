/*
 * Escape toggles pause: pausing sets Time.timeScale to 0 and shows the menu, and unpausing
 * restores 1 and hides it. FPSController reads isPaused to free the cursor. ExitLevel resets the
 * time scale before loading the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
	public GameObject menu;
	public bool isPaused;
	// Update is called once per frame
	void Update()
	{
		if (!isPaused)
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				PauseGame();
			}
		}
		else
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				UnpauseGame();
			}
		}
	}

	public void ExitLevel()
	{
		Time.timeScale = 1;
		SceneManager.LoadScene("Menu Principal");
	}

	public void PauseGame()
	{
        Time.timeScale = 0;
        menu.SetActive(true);
        isPaused = true;
	}

	public void UnpauseGame()
	{
		Time.timeScale = 1;
		menu.SetActive(false);
		isPaused = false;
	}
}
