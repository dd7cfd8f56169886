/*
 * Tracks the score for the current run, plays the point and death sounds, and keeps the best score
 * in PlayerPrefs. When a run ends it reloads the "Game" scene one second later. Each frame the
 * score is copied into the persistent AudioManager. If that manager's reloadScore flag is set at
 * start, the score carries into the new scene and the start-up UI switches straight to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public int tempScore;
    public Text tempScoreText;

    public Text highScore;

    public bool gameOver;

    public int check = 6;

    public AudioSource point1;
    public AudioSource point2;
    public AudioSource death;

    public AudioManager am;

    public float timerDuration =2;
    public float startingAmount = 1;
    public bool isLookedAt;
    public float lookTimer;
    public float currentAmount;
    public GameObject titleText;
    public SpawnManager spawner;
    public CameraMotor camMotor;

    public GameObject highscoreTextGo;
    public GameObject scoreTextGo;

    public PlayerMotor triangleMotor;
    public bool levelRestarted;
    // Start is called before the first frame update
    void Start()
    {
        highScore.text = PlayerPrefs.GetInt("score").ToString();
        am = GameObject.FindGameObjectWithTag("AM").GetComponent<AudioManager>();
        // Sign-in is requested only while the AudioManager has not recorded an earlier request.
        if (!FindObjectOfType<AudioManager>().askedOnce)
        {
            FindObjectOfType<PlayGamesScript>().ToActivate();
        }
        if(am.reloadScore)
        {
            tempScore = am.tempScore;
            // The flag is cleared so the carried score is taken only once; later loads start from
            // zero unless the flag is set again.
            am.reloadScore = false;
            levelRestarted = true;
        }

        tempScoreText.text = tempScore.ToString();
        currentAmount = startingAmount;
        
    }

    // Update is called once per frame
    void Update()
    {
        am.tempScore = tempScore;
        if (isLookedAt)
        {
            lookTimer += Time.deltaTime;
            currentAmount -= 0.5f * Time.deltaTime;
            SetUI();
        }

        // At every six points (6, 12, 18, ...) the spawner's current spawnLength is saved to the
        // AudioManager, and check moves on to the next multiple.
        if(tempScore == check)
        {
            FindObjectOfType<AudioManager>().tempSpawnLength = FindObjectOfType<SpawnManager>().spawnLength;
            check += 6;
        }
        if(levelRestarted)
        {
            GameStarted();
        }
    }

    public void SetUI()
    {
    }

    

    public void SetScore()
    {
        tempScoreText.text = tempScore.ToString();
        point1.Play();
        point2.Play();
    }
    public void SetHighscoreScore()
    {
        // Only a better score replaces the stored one; GetInt returns 0 when no "score" key exists
        // yet.
        if(PlayerPrefs.GetInt("score")<tempScore)
        {
            PlayerPrefs.SetInt("score", tempScore);
        }
    }

    public void OnGameEnd()
    {
        gameOver = true;
        death.Play();

        if (am.allowChance)
        {
            GameOver();
        }
        else
        {
            GameOver();
        }
    }
    public void GameOver()
    {
        StartCoroutine(WaitAMin(1f));
        am.allowChance = true;
    }

    public void GameStarted()
    {
        titleText.SetActive(false);
        spawner.enabled = true;
        camMotor.isStarted = true;
        highscoreTextGo.SetActive(false);
        scoreTextGo.SetActive(true);
        triangleMotor.started = true;
        // Cleared so that a restarted level runs this setup once instead of every frame.
        levelRestarted = false;
    }

    IEnumerator WaitAMin(float time)
    {
        yield return new WaitForSeconds(time);
        SceneManager.LoadScene("Game");
    }

}
