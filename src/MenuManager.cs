using UnityEngine;

/// <summary>
/// The menu scene's controller: other scripts reach its bottom bar through GetInstance().
/// </summary>
public class MenuManager : MonoBehaviour {

    private static MenuManager instance;

    public BottomBar bottomBar;

    void Awake() {
        instance = this;
    }

    public static MenuManager GetInstance() {
        return instance;
    }
}
