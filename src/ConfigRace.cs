/*
 * Sets up a race scene. Awake forces fixed configuration values, saves them, loads user data and
 * fills the race manager's racer list. Two seconds after Start, StarRace finds the scene's
 * waypoint, start and spawn objects and detaches them from their parents. It then hands them to
 * the race manager, starts the countdown and passes the waypoints to the radio. setTime chooses
 * between a full grid of random opponents plus the player and a single fixed car.
 */
using UnityEngine;
using System.Collections.Generic;
using RacingGameKit;

public class ConfigRace : MonoBehaviour
{
    private string sceneName;
    private string circuitName;
    private RacingGameKit.Race_Manager raceManager;


    public float speedMoficatorFactor;
    public RacingRadioManager racingRadioManager;

    public bool setTime;
    private void Awake()
    {
        // Configuration is loaded only when it is missing, so the overrides below always land on
        // an existing object before it is saved.
        if (GameManager.Configuration == null)
        {
            StorageManager.LoadConfigData();

        }

        GameManager.Configuration.Accelerometer = true;
        GameManager.Configuration.AutoBrake = false;
        GameManager.Configuration.AutomaticThrottle = false;
        GameManager.Configuration.Music = false;
        GameManager.Configuration.Radio = true;
        GameManager.Configuration.Opponents = 12;
        StorageManager.SaveConfigData();

        StorageManager.LoadUserData();


        raceManager = GetComponent(typeof(Race_Manager)) as Race_Manager;

        LoadRacers();
    }

    void Start()
    {
        // Invoke finds the method by its string name, so renaming StarRace without updating this
        // string leaves the race unstarted with no compile error.
        Invoke("StarRace", 2);
    }

    private void LoadRacers()
    {
        raceManager.racers = new List<Racer>();


        if (!setTime)
        {
            List<Skin> skins = new List<Skin>();

            foreach (Skin skin in GameManager.Skins)
            {

                // A candidate skin must be enabled, match the player's category and differ from
                // the player's own chassis.
                if (skin.enable && skin.category == GameManager.Player.CategoryType && skin.id != GameManager.Player.ChasisId)
                {
                    skins.Add(skin);
                }
            }

            for (int i = 0; i < 11; i++)
            {
                int rando = UnityEngine.Random.Range(0, skins.Count);
                raceManager.racers.Add(new Racer(skins[rando], (i + 1), false));
                // Removing the chosen skin keeps any opponent skin from being picked twice.
                skins.RemoveAt(rando);
            }

            // The player is added last, at position 12, after opponents 1 to 11.
            raceManager.racers.Add(new Racer(Skin.FindSkin(GameManager.Player.ChasisId), 12, true));
        }
        else
        {
            raceManager.racers = new List<Racer>();

            raceManager.racers.Add(new Racer(Skin.FindSkin("tc-chevrolet-5"), 1, true));
        }

        Debug.Log("Termine de cargar los autos");
    }

    private void StarRace()
    {
         WayPointManager wayPointManager = FindObjectOfType<WayPointManager>();
        StartPointItem startPoint = FindObjectOfType<StartPointItem>();
        SpawnPointManager spawnPointManager = null;


        SpawnPointManager[] spawnPointManagers = FindObjectsOfType<SpawnPointManager>();

        foreach (SpawnPointManager item in spawnPointManagers)
        {
            Debug.Log(item.name);
            // If several managers qualify, the last one in the loop wins.
            if (item.name != "TemporalSpawnPoints")
            {
                spawnPointManager = item;
            }
            
        }

      


        for (int i = 0; i < wayPointManager.transform.childCount; i++)
        {
            // Each waypoint's soft brake speed becomes 30 below its hard brake speed; for example,
            // 150 gives 120.
            wayPointManager.transform.GetChild(i).GetComponent<WayPointItem>().SoftBrakeSpeed = wayPointManager.transform.GetChild(i).GetComponent<WayPointItem>().HardBrakeSpeed - 30;
        }
     
      


        wayPointManager.transform.parent = null;
        startPoint.transform.parent = null;
        spawnPointManager.transform.parent = null;

        raceManager.Waypoints = wayPointManager.gameObject;
        raceManager.StartPoint = startPoint.gameObject;
        // Start and finish share one object, so each of the 20 laps ends where it began.
        raceManager.FinishPoint = startPoint.gameObject;
        raceManager.SpawnPoints = spawnPointManager.gameObject;
        raceManager.RaceLaps = 20;
        raceManager.CreateDistanceMeasurementTransforms();


        if (raceManager != null)
        {
            raceManager.StartCountdown();
            HudManager.Active = true;
        }

        racingRadioManager.SetRacingRadio(raceManager.Waypoints);
    }
}
