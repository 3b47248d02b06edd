/// <summary>
/// Pairs a skin with a position and a flag that tells whether this racer is the player; the
/// constructor sets all three, and the properties keep them writable.
/// </summary>
public class Racer {

    private Skin skin;
    private int position;
    private bool isPlayer;

    public Racer(Skin skin, int position, bool isPlayer) {
        this.skin = skin;
        this.position = position;
        this.isPlayer = isPlayer;
    }
    public Skin Skin {
        get { return skin; }
        set { skin = value; }
    }

    public int Position {
        get { return position; }
        set { position = value; }
    }

    public bool IsPlayer {
        get { return isPlayer; }
        set { isPlayer = value; }
    }
}
