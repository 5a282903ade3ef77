/*
 * Runs the main round: the drop button spawns a ball and briefly opens a stopper, escaped balls
 * cost one of three lives, and losing the last one pauses time, shows the restart menu and saves
 * the high score. Other components reach it through its public members: BallRemover reports lost
 * balls and MakePoints raises the score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MakeBallDrop : MonoBehaviour
{
    public GameObject ballStopper;
    public float waitForSeconds;
    public GameObject ball;
    public GameObject cup;
    public GameObject restartMenu;

    /// <summary>
    /// Three lives; reaching exactly zero in BallOutsideCup ends the round.
    /// </summary>
    int mBallsLeft = 3;
    int mScore;
    int mHighScore;
    


    public Text ballsLeftText;
    public Text scoreText;
    public Text topScoreText;
    

    public AudioSource ballDrop;

    int adsShowedLastTime = 1;
    public GameObject removeAds;
    public GameObject removeAdsText;
    public Text watchClipText;

    // Start is called before the first frame update
    void Start()
    {
        UpdateBallsLeft();

       

        // GetInt returns 0 when no high score has been saved yet.
        mHighScore = PlayerPrefs.GetInt("High Score");
        UpdateHighScore();

        adsShowedLastTime = PlayerPrefs.GetInt("ads");

    }

    // Update is called once per frame
    void Update()
    {
        // This is refreshed every frame because MakePoints changes the score through the property
        // without touching this text.
        scoreText.text = mScore.ToString();
    }

    public void CallRemoveAds()
    {
        removeAds.SetActive(true);
    }

    public void SetFalse()
    {
        // While the stopper is hidden, further clicks do nothing, so one press spawns one ball per
        // wait.
        if (ballStopper.activeSelf == true) { 
            
            ballStopper.SetActive(false);
            ballDrop.Play();
            Debug.Log("Button clicked");
            StartCoroutine(LateCall());
            Instantiate(ball, new Vector3(0, 8, 0), Quaternion.identity);
        }
        }

    IEnumerator LateCall()
    {

        yield return new WaitForSeconds(waitForSeconds);

        ballStopper.SetActive(true);
    }
    /// <summary>
    /// Reads and writes the score; MakePoints increments it through this.
    /// </summary>
    public int Score { get => mScore; set => mScore = value; }
    public int BallsLeft { get => mBallsLeft; set => mBallsLeft = value; }

    public int getScore { get => mScore;}

    public void UpdateHighScore()
    {
        if (mScore > mHighScore)
        {
            mHighScore = mScore;
        }

        topScoreText.text = mHighScore.ToString();
    }



    public void BallOutsideCup()
    {
        mBallsLeft--;

        ballsLeftText.text = mBallsLeft.ToString();

        // Example: starting from 3, the third lost ball makes this 0 and triggers game over.
        if (mBallsLeft == 0)
        {
            UpdateHighScore();
            
            Time.timeScale = 0;
            restartMenu.SetActive(true);

            PlayerPrefs.SetInt("High Score", mHighScore);



        }
    }

    public void UpdateBallsLeft()
    {
        ballsLeftText.text = mBallsLeft.ToString();
    }

    public void RestartTheGame()
    {

        SceneManager.LoadScene("main");
    }
}
