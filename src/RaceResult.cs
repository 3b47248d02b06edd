using UnityEngine;

/// <summary>
/// One racer's row in a finished race: the body it raced with, whether it was the player, its time
/// and the laps it completed.
/// </summary>
public class RaceResult {
    private Skin skin;
    public Skin Skin {
        get { return skin; }
        set { skin = value; }
    }

    private bool isPlayer;
    public bool IsPlayer {
        get { return isPlayer; }
        set { isPlayer = value; }
    }

    private float time;
    public float Time {
        get { return time; }
        set { time = value; }
    }

    private int laps;
    public int Laps {
        get { return laps; }
        set { laps = value; }
    }
}
