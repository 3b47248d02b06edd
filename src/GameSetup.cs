/*
 * Copies the scene's level, challenge, skin, product and circuit sprite arrays into GameManager
 * when the game starts.
 */
using UnityEngine;

public class GameSetup : MonoBehaviour {
    public Level[] levels;
    public ChallengeLevel[] challengeLevel;
    public Skin[] skins;
    public Product[] products;
    public Sprite[] circuitSprites;

    /// <summary>
    /// NeverSleep keeps the screen awake for the whole session.
    /// </summary>
    void Awake() {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The null check on Levels means only the first GameSetup to wake fills GameManager. Later
        // instances, for example after a scene reload, leave the arrays already there untouched.
        if (GameManager.Levels == null) {
            GameManager.Levels = levels;
            GameManager.ChallengeLevels = challengeLevel;
            GameManager.Skins = skins;
            GameManager.Products = products;
            GameManager.CircuitSprites = circuitSprites;
        }
	}
}
