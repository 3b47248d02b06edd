/*
 * Sets up a level card for the level found under this GameObject's name. Its id is compared with
 * the next playable level, FinishedLevels + 1. Later levels are masked and stop responding,
 * earlier ones hide their prize, and the next one shows its prize in red.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollViewNivelesItem : MonoBehaviour 
{
	public Text labelScene;
	public Text labelCarrera;
	public Text labelNumber;
	public Image imageBanner;
	public Sprite disableBanner;

	// Use this for initialization
	void Start () 
	{
		var level = Level.FindLevel (name);
		// With FinishedLevels 4, level 6 is locked, level 5 is the current level, and levels 1 to
		// 4 are done.
		if (level.id > GameManager.Player.FinishedLevels + 1) 
		{
			labelScene.text = "BLOQUEADO";
			labelNumber.text = string.Empty;
			labelCarrera.text = string.Empty;
			transform.FindChild("TextCategoriaDetalle").GetComponent<Text>().text = "**************";
			transform.FindChild("TextCircuitoDetalle").GetComponent<Text>().text = "**************"; 
			transform.FindChild("TextObjetivoDetalle").GetComponent<Text>().text = "**************"; 
			transform.FindChild("TextPremioDetalle").GetComponent<Text>().text = "**************"; 
			imageBanner.sprite = disableBanner;
			var onClick = GetComponent<Button>().onClick;
			// Turns off the inspector onClick listeners, so a locked card can be pressed but runs
			// none of them.
			for (int i = 0; i < onClick.GetPersistentEventCount(); i++) 
			{
				onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
			}
		} else if (level.id < GameManager.Player.FinishedLevels + 1) 
		{
			transform.FindChild("TextPremioDetalle").GetComponent<Text>().text = "**************"; 
		} 
		else 
		{
			transform.FindChild("TextPremioDetalle").GetComponent<Text>().color = Color.red;
		}
	}
}
