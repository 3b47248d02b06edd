using UnityEngine;

/// <summary>
/// The race scene's controller: the level being raced is the one PlayerPrefs "Level" names.
/// </summary>
public class RaceManager : MonoBehaviour {

    public Level GetLevel() {
        return Level.FindLevel(PlayerPrefs.GetString("Level"));
    }
}
