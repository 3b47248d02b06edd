/*
 * Finds the challenge level by this GameObject's name, then the skin of its default racer, and
 * shows that pilot's name in upper case.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollViewNivelesDesafioItem : MonoBehaviour 
{
	public Text labelScene;
	public Text labelCarrera;
	public Text labelNumber;
	public Image imageBanner;
	public Text labelCompetidor;
	public Sprite disableBanner;

	// Use this for initialization
	void Start () 
	{
		var level = ChallengeLevel.FindLevel (name);
		Skin skin = Skin.FindSkin(level.defaultRacer);
		labelCompetidor.text = skin.pilotName.ToUpper();
	}
}
