/*
 * Awards one point each time something enters this trigger, plays a sound, and destroys the
 * entering object after a delay. The score itself is kept on MakeBallDrop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MakePoints : MonoBehaviour
{
    int scoreCount;
    public MakeBallDrop makeBallDrop;
    public AudioSource point;
    public int waitForSeconds;
    public float freezeBallAfterSeconds;

    private Rigidbody2D rBody2D;

    public GameObject thisObject;
    private Collider2D other;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        
            // Every trigger entry adds a point, so an object that re-enters before it is destroyed
            // scores again.
            scoreCount = makeBallDrop.Score;
            scoreCount = scoreCount + 1;
            makeBallDrop.Score = scoreCount;
            point.Play();
            Debug.Log("1 point!");

            StartCoroutine(DestroyBall(other));

        
    }

    IEnumerator DestroyBall(Collider2D other)
    {
        // This is a scaled wait, so it stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(waitForSeconds);
        Destroy(other.gameObject);
    }
}
