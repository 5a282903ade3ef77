/*
 * Swaps which of two panels is shown, hiding the start menu while the credits are open.
 */
using UnityEngine;

public class CloseCredits : MonoBehaviour
{
    public GameObject credits;
    public GameObject startMenu;

    public void CloseTheCredits()
    {
        credits.SetActive(false);
        startMenu.SetActive(true);
    }

    public void OpenTheCredits()
    {
        startMenu.SetActive(false);
        credits.SetActive(true);
    }
}
