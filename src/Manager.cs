/*
 * Runs a round of play: Awake turns off collisions between certain physics layers, Start loads the
 * saved best score and star bank into the UI, GameStart begins bot spawning once and hides the
 * menu, and GameEnd saves a new best, moves collected stars into the bank and reloads the scene
 * after four seconds. Update handles Escape to leave and Space to pause.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour {

    public BotSpawn BotSpawn;
    public MainCamera MainCamera;
    public GameObject buttonPanelObj;
    public GameObject gameStartUIObj;

    public Text scoreUIText;
    public Text scoreBestUIText;
    public Text starsUIText;

    public int score, scoreBest;
    public int starsBank, starsGet;
    bool gameIsStart;

    public bool twoPlayerMod;

    void Awake () {
        Physics2D.IgnoreLayerCollision (8, 10, true);

        Physics2D.IgnoreLayerCollision (9, 10, true);
        Physics2D.IgnoreLayerCollision (9, 11, true);
        Physics2D.IgnoreLayerCollision (10, 10, true);
        Physics2D.IgnoreLayerCollision (10, 11, true);
    }

    void Start () {
        scoreBest = PlayerPrefs.GetInt ("scoreBest");
        scoreBestUIText.text = "Best Score " + scoreBest;
        starsBank = PlayerPrefs.GetInt ("starsBank");
        starsUIText.text = "Stars " + starsBank;

        MainCamera.ColorChange ();
    }

    public void ScorePlus() {
        score++;
        scoreUIText.text = "Score " + score;
    }
    public void StarCollect(int howMany) {
        starsGet += howMany;
    }

    public void GameStart() {
        // The flag makes repeated taps start bot spawning only once.
        if (gameIsStart == false) {
            BotSpawn.SpawnInvoke ();
            gameIsStart = true;

            scoreBestUIText.enabled = false;
            starsUIText.enabled = false;
            buttonPanelObj.SetActive (false);
            GameObject.Find ("adMob").GetComponent<AdMob> ().ManagerGameStart ();
            Destroy (gameStartUIObj);
        }
    }
    public void GameEnd() {
        Invoke ("Restart", 4f);

        if (score > scoreBest) {
            scoreBest = score;
            scoreBestUIText.text = "Best Score " + scoreBest;
            PlayerPrefs.SetInt ("scoreBest", scoreBest);
        }

        StarsGetTooStarsBank ();
    }

    void StarsGetTooStarsBank() {
        // Moves one star per call and reschedules itself every 0.15 seconds, so 5 collected stars
        // take about 0.75 seconds; the bank is saved only once starsGet reaches zero.
        if (starsGet != 0) {
            starsGet--;
            starsBank++;
            starsUIText.text = "Stars " + starsBank;
            Invoke ("StarsGetTooStarsBank", .15f);
        } else {
            PlayerPrefs.SetInt ("starsBank", starsBank);
        }
    }

    void Restart() {
        if (twoPlayerMod) {
            SceneManager.LoadScene ("2");
        } else {
            SceneManager.LoadScene ("0");
        }
    }

    void Update() {
        if (Input.GetKeyDown (KeyCode.Escape)) {
            // Escape returns from two-player mode to scene 0 and otherwise quits the app.
            if (twoPlayerMod) {
                SceneManager.LoadScene ("0");
            } else {
                Application.Quit ();
            }
        }
        if (Input.GetKeyDown (KeyCode.Space)) {
            // Space toggles between paused and normal speed; any time scale other than 1 is reset
            // to 1.
            if (Time.timeScale == 1) {
                Time.timeScale = 0;
            } else if (Time.timeScale != 1) {
                Time.timeScale = 1;
            }
        }
    }

}
