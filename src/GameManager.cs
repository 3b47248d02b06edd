/*
 * Holds the game's shared state in static fields behind plain get and set properties. The state
 * covers the current user, the configuration, the loaded sets of levels, challenge levels, skins,
 * products and circuit sprites, and the results of the current race. Because every field is
 * static, all callers see and replace the same values, and nothing here sets them, so each one is
 * null or zero until some code assigns it. Level.FindLevel, Skin.FindSkin and Product.FindProduct
 * walk the Levels, Skins and Products arrays, so those arrays must be set before any lookup runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager {
    
    /// <summary>
    /// Whether the game runs online; false until assigned.
    /// </summary>
    private static bool isOnLine;
    private static User player;
    private static Config configuration;
    private static Level[] levels;
    private static ChallengeLevel[] challengeLevels;
    private static Skin[] skins;
    
    private static Product[] products;

    private static Sprite[] circuitSprites;

    /// <summary>
    /// Race state: classification, three series and the final each keep their own results list, and
    /// none is cleared here, so results from a previous race stay until reassigned.
    /// </summary>
    private static float clasificationTime;
    private static List<RaceResult> clasificationResults;
    private static int activeSerie;
    private static int fastedSerie;
    private static List<RaceResult> serie1Results;
    private static List<RaceResult> serie2Results;
    private static List<RaceResult> serie3Results;
    private static List<RaceResult> finalResults;
    private static RaceInstanceType raceInstance;
    private static int maxChallengeFinished;
    /// <summary>
    /// Friends with their per-challenge times, as built by FacebookFriend.
    /// </summary>
    private static List<FacebookFriend> facebookFriends;
    private static List<ChallengeResult> challengeResults; 
    private static List<EventMultiplayer> eventsMultiplayers;

    public static bool IsOnLine {
        get { return isOnLine; }
        set { isOnLine = value; }
    }

    public static User Player {
        get { return player; }
        set { player = value; }
    }
    
    public static Config Configuration {
        get { return configuration; }
        set { configuration = value; }
    }

    public static Level[] Levels {
        get { return levels; }
        set { levels = value; }
    }

    public static ChallengeLevel[] ChallengeLevels {
        get { return challengeLevels; }
        set { challengeLevels = value; }
    }

    public static Skin[] Skins {
        get { return skins; }
        set { skins = value; }
    }

    public static Product[] Products {
        get { return products; }
        set { products = value; }
    }

    public static Sprite[] CircuitSprites {
        get { return circuitSprites; }
        set { circuitSprites = value; }
    }

    public static float ClasificationTime {
        get { return clasificationTime; }
        set { clasificationTime = value; }
    }

    public static List<RaceResult> ClasificationResults {
        get { return clasificationResults; }
        set { clasificationResults = value; }
    }

    public static int ActiveSerie {
        get { return activeSerie; }
        set { activeSerie = value; }
    }

    public static int FastedSerie {
        get { return fastedSerie; }
        set { fastedSerie = value; }
    }

    public static List<RaceResult> Serie1Results {
        get { return serie1Results; }
        set { serie1Results = value; }
    }

    public static List<RaceResult> Serie2Results {
        get { return serie2Results; }
        set { serie2Results = value; }
    }

    public static List<RaceResult> Serie3Results {
        get { return serie3Results; }
        set { serie3Results = value; }
    }

    public static List<RaceResult> FinalResults {
        get { return finalResults; }
        set { finalResults = value; }
    }

    public static RaceInstanceType RaceInstance {
        get { return raceInstance; }
        set { raceInstance = value; }
    }

    public static int MaxChallengeFinished {
        get { return maxChallengeFinished; }
        set { maxChallengeFinished = value; }
    }

    public static List<FacebookFriend> FacebookFriends {
        get { return facebookFriends; }
        set { facebookFriends = value; }
    }

    public static List<ChallengeResult> ChallengeResults {
        get { return challengeResults; }
        set { challengeResults = value; }
    }
    
    public static List<EventMultiplayer> EventsMultiplayers {
        get { return eventsMultiplayers; }
        set { eventsMultiplayers = value; }
    }

    /// <summary>
    /// Lets callers save without referring to StorageManager; what gets written is decided entirely
    /// by StorageManager.SaveUserData.
    /// </summary>
    public static void SaveUser() {
        StorageManager.SaveUserData();
    }

}
