using UnityEngine;

public class BallRemover : MonoBehaviour
{
    int mBallsLeft;
    public MakeBallDrop makeBallDrop;
    


    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any 2D collider entering this trigger is destroyed and counted as a miss, so only balls
    /// should reach it.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
        makeBallDrop.BallOutsideCup();
    }
}
