/*
 * Pauses time when the scene loads, then resumes it and reveals the drop button when the game
 * starts.
 */
using UnityEngine;

public class StartGame : MonoBehaviour
{
    public GameObject startMenu;
    public GameObject dropBallButton;

    private void Start()
    {
        Time.timeScale = 0;
    }

    public void StartTheGame()
    {
        Time.timeScale = 1;
        startMenu.SetActive(false);
        dropBallButton.SetActive(true);
    }
}
