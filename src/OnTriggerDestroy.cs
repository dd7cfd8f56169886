/*
 * Decides what happens when something enters a colored cube's trigger. The cube's own tag gives
 * its color. A collider tagged with the same color scores a point. A collider tagged with either
 * of the other two colors destroys the player, saves the high score and ends the game. Colliders
 * with any other tag are ignored.
 */
using UnityEngine;

public class OnTriggerDestroy : MonoBehaviour
{
    public GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        // Cached at start so that any mismatch destroys this same player object.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    private void OnTriggerEnter(Collider other)
    {
        if (gameObject.tag =="blueCube")
        {
            if (other.gameObject.tag == "blue")
            {
                FindObjectOfType<GameManager>().tempScore += 1;
                FindObjectOfType<GameManager>().SetScore();
                // Color codes 1, 2 and 3 (blue, yellow and red here) tell SpawnManager which
                // particle effect to play; the same call also spawns a new piece and removes the
                // oldest one.
                FindObjectOfType<SpawnManager>().OnDestroyIt(1,transform.position,transform.rotation);
            }
            else if (other.gameObject.tag == "red" || other.gameObject.tag == "yellow")
            {
                print("not blue");
                Destroy(player);
                // The high score is saved before OnGameEnd starts the one-second wait that reloads
                // the scene.
                FindObjectOfType<GameManager>().SetHighscoreScore();
                FindObjectOfType<GameManager>().OnGameEnd();
            }
        }
        else if (gameObject.tag == "yellowCube")
        {
            if (other.gameObject.tag == "yellow")
            {
                FindObjectOfType<GameManager>().tempScore += 1;
                FindObjectOfType<GameManager>().SetScore();
                FindObjectOfType<SpawnManager>().OnDestroyIt(2, transform.position, transform.rotation);
            }
            else if (other.gameObject.tag == "red" || other.gameObject.tag == "blue")
            {
                print("not yellow");
                Destroy(player);
                FindObjectOfType<GameManager>().SetHighscoreScore();
                FindObjectOfType<GameManager>().OnGameEnd();
            }
        }
        else if (gameObject.tag == "redCube")
        {
            if (other.gameObject.tag == "red")
            {
                FindObjectOfType<GameManager>().tempScore += 1;
                FindObjectOfType<GameManager>().SetScore();
                FindObjectOfType<SpawnManager>().OnDestroyIt(3, transform.position, transform.rotation);
            }
            else if (other.gameObject.tag == "blue" || other.gameObject.tag == "yellow")
            {
                print("not red");
                Destroy(player);
                FindObjectOfType<GameManager>().SetHighscoreScore();
                FindObjectOfType<GameManager>().OnGameEnd();
            }
        }
    }
}
