/*
 * Asks for a player name once: the typed text is saved, and a saved name hides the input field on
 * later loads.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPlayerName : MonoBehaviour
{
    [SerializeField] private Text userInputText;
    [SerializeField] private GameObject inputField;

    private void Start()
    {
        if (PlayerPrefs.GetString("PlayerName") != string.Empty)
        {
            inputField.SetActive(false);
        }
    }

    public void SetPlayerName()
    {
        string playerName = userInputText.text;
        Debug.Log("Player Name: " + playerName);

        // UploadPlayerScore reads this same key for the name it sends.
        PlayerPrefs.SetString("PlayerName", playerName);
    }
}
