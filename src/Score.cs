/*
 * Adds a point each scaled second and shows it. It raises Time.timeScale with the score, scaled by
 * difficulty, and loads the dead scene once the shared death count reaches 4.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class Score : MonoBehaviour
{
    public TextMeshProUGUI ScoreTxt;

    int score;
    public float DifficultValue;
    string DificultyMultiplierPref = "Difficult";
    public float DificultyMultiplier;
    WaitForSeconds pointDelay = new WaitForSeconds(1);
    bool canScore = true;
    public bool deadCounter;
    string DeadScene = "DeadScene";
    string DeadCode = "dead";

    // Start is called before the first frame update
    void Start()
    {
        // Reads the difficulty value saved by Config: 10, 25 or 50.
        DificultyMultiplier = PlayerPrefs.GetInt(DificultyMultiplierPref);
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerPrefs.GetInt(DeadCode) == 4)
        {
            deadCounter = true;
        }

        if (deadCounter)
        {
            SceneManager.LoadScene(DeadScene);
        }
        
        // For example, a score of 100 on hard (10) gives a timeScale of 2, while on easy (50) it
        // gives 1.2.
        DifficultValue = Mathf.Sqrt(score)/DificultyMultiplier;
        Time.timeScale = 1 + DifficultValue;

    }

    private void FixedUpdate()
    {
        ScoreTxt.text = score.ToString();
        // canScore keeps one AddPoint running at a time. Because the wait uses scaled time, points
        // come faster as timeScale grows.
        if(canScore) StartCoroutine("AddPoint");
        canScore = false;
    }

    IEnumerator AddPoint()
    {
        yield return pointDelay;
        score++;
        canScore = true;

    }
}
