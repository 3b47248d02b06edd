/*
 * Holds one friend's result for a challenge: Facebook id, display name, time and an optional
 * picture. ChallengeManager creates these, sorts them by Time ascending and reads Name, Time and
 * Picture for each ranking row.
 */
using UnityEngine;

public class ChallengeResult {
    //datos
    private string facebookId;
    public string FacebookId {
        get { return facebookId; }
        set { facebookId = value; }
    }

    private string name;
    public string Name {
        get { return name; }
        set { name = value; }
    }

    private float time;
    public float Time {
        get { return time; }
        set { time = value; }
    }

    private Texture2D picture;
    public Texture2D Picture {
        get { return picture; }
        set { picture = value; }
    }

    public ChallengeResult(string _facebookId, string _name, float _time, Texture2D _picture) {
        facebookId = _facebookId;
        name = _name;
        time = _time;
        picture = _picture;
    }
}
