/*
 * Posts the saved player name and MakeBallDrop's current score as JSON when this component starts.
 * Before sending, the name is trimmed, replaced with a fallback if blank, and cut to 30
 * characters.
 */
using System;
using System.Collections;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

public class UploadPlayerScore : MonoBehaviour
{
    public MakeBallDrop makeBallDrop;
    public string databaseUrl;

    public void Start()
    {
       
        // This runs once at Start, so the score sent is whatever MakeBallDrop holds at that
        // moment.
        BtnSendScore("finish");
    }

    public void BtnSendScore(string category)
    {
        string name = PlayerPrefs.GetString("PlayerName");
        
        // Basic Validation checks
        if (name == null || String.IsNullOrEmpty(name.Trim()))
            name = "Some random player";
        name = name.Trim();
        // Example: a 45-character name keeps only its first 30 characters.
        if (name.Length > 30)
        {
            name = name.Substring(0, 30);
        }

        int score = makeBallDrop.getScore;
        Debug.Log(makeBallDrop.getScore);

        SendScore(name, score, category);
    }

    protected void SendScore(string name, int score, string category)
    {

        Hashtable value = new Hashtable();
        value.Add("name", name);
        value.Add("score", score);
        value.Add("cat", category);

        Hashtable timestamp = new Hashtable();
        timestamp.Add(".sv", "timestamp");
        value.Add("time", timestamp);

        // Passing a body makes WWW send a POST; the request is not stored, so nothing here reads
        // the response.
        new WWW(databaseUrl + "/scores.json", Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)));
    }
}
