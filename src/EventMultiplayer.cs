/// <summary>
/// Holds the settings of one multiplayer event: its identifier, award text, image, lap count, stage
/// and circuit, gold and credit costs, and flags for a one-lap time, AI use and whether the event
/// is enabled. The constructor fixes every value and the properties only read them, so changing an
/// event means building a new instance. GameManager.EventsMultiplayers keeps the list of these
/// events.
/// </summary>
public class EventMultiplayer {
    private int idEvento;
    private string award;
    private string image;
    private bool oneLapTime;
    private bool useAI;
    private int laps;
    private StageType stage;
    /// <summary>
    /// Stored separately from stage, so the constructor accepts any pairing of the two.
    /// </summary>
    private CircuitType circuit;
    private int goldCost;
    private int creditCost;
    private bool enable;

    public EventMultiplayer(int idEvento, string award, string image, bool oneLapTime, bool useAI, int laps, StageType stage, CircuitType circuit, int goldCost, int creditCost, bool enable) {
        this.idEvento = idEvento;
        this.award = award;
        this.image = image;
        this.oneLapTime = oneLapTime;
        this.useAI = useAI;
        this.laps = laps;
        this.stage = stage;
        this.circuit = circuit;
        this.goldCost = goldCost;
        this.creditCost = creditCost;
        this.enable = enable;
    }

    public int IdEvento {
        get { return idEvento; }
    }
    public string Award {
        get { return award; }
    }
    public string Image {
        get { return image; }
    }
    public bool OneLapTime {
        get { return oneLapTime; }
    }
    public bool UseAI {
        get { return useAI; }
    }
    public int Laps {
        get { return laps; }
    }
    public StageType Stage {
        get { return stage; }
    }
    public CircuitType Circuit {
        get { return circuit; }
    }
    public int GoldCost {
        get { return goldCost; }
    }
    public int CreditCost {
        get { return creditCost; }
    }
    public bool Enable {
        get { return enable; }
    }
}
