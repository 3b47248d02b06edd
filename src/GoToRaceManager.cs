/*
 * Shows one entry panel chosen by the integer under the PlayerPrefs key "Desafio".
 */
using UnityEngine;

public class GoToRaceManager : MonoBehaviour {

    public GameObject panelClasificationIn;
    public GameObject panelChallengeIn;
    public GameObject panelEventIn;

	// Use this for initialization
	void Start () {
        int goTo = PlayerPrefs.GetInt ("Desafio");
        // -1 opens the classification panel and -2 the event panel. Any other value opens the
        // challenge panel, including the 0 that GetInt returns when the key is missing.
        if (goTo == -1) {
            panelClasificationIn.SetActive (true);
        } else if (goTo == -2) {
            panelEventIn.SetActive (true);
        } else {
            panelChallengeIn.SetActive (true);
        }
	}
}
