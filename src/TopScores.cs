/*
 * Holds a score record type and one static current-player record, plus a quit action.
 */
using UnityEngine;
using System;

public class TopScores : MonoBehaviour {
    public class Score {
        public string id;
        public string name;
        public int score;
        public string category;
        public DateTime time;

        public override bool Equals (object obj)
        {
            if (obj == null) return false;
            Score p = obj as Score;
            if (p == null) return false;
            // Equality uses only id, so two records with the same id but different scores compare
            // equal.
            return id == p.id;
        }
    }
    
    public static Score player;

    public static void SetPlayer (string id, string name, int score, string category) {
        player = new Score ();
        player.id = id;
        player.name = name;
        player.score = score;
        player.category = category;
        // The parameterless constructor gives DateTime.MinValue, not the current time.
        player.time = new DateTime ();
    }

    public void Quit()
    {
        Application.Quit();
    }


}
