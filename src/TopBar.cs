/*
 * Shows the player's name, category and balances, and animates the Credits and Gold labels toward
 * new values. It also toggles sliding panels, raising any other panel that is down. Each frame,
 * Update compares the label text with the GameManager values and starts a coroutine when they
 * differ. The label text is therefore both what is shown and where the animation starts from.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TopBar : MonoBehaviour 
{
	public Text labelName;
	public Text labelCategory;
	public Text labelCredits;
	public Text labelGold;
	public GameObject[] panels;


	private IEnumerator ParseCredits()
	{
		yield return 0;
		float delta = 0;
		float _maxDelta = 2;
		
		while (delta < 1) 
		{
			delta += Time.deltaTime / _maxDelta;
			// Lerps from the current label value, not a fixed start, so each frame covers a share
			// of the remaining gap. With label 1000, target 3000 and delta 0.01, the label becomes
			// 1020.
			float newValue = Mathf.Lerp ( int.Parse(labelCredits.text), GameManager.Player.Credits, delta );
			labelCredits.text = ((int)newValue).ToString();
			yield return 0;
		}
	}

	private IEnumerator ParseGold()
	{
		yield return 0;
		float delta = 0;
		float _maxDelta = 2;
		
		while (delta < 1) 
		{
			delta += Time.deltaTime / _maxDelta;
			float newValue = Mathf.Lerp ( int.Parse(labelGold.text), GameManager.Player.Gold, delta );
			labelGold.text = ((int)newValue).ToString();
			yield return 0;
		}
	}

	void Start()
	{
		labelName.text = GameManager.Player.Name + " " + GameManager.Player.SurName;
		switch (GameManager.Player.CategoryType) 
		{
			case CategoryType.TC:
				labelCategory.text = "TC";
			break;
			case CategoryType.TC_PISTA:
				labelCategory.text = "TCP";
			break;
			case CategoryType.TC_MOURAS:
				labelCategory.text = "TCM";
			break;
			case CategoryType.TC_PISTA_MOURAS:
				labelCategory.text = "TCPM";
			break;
		}

		labelCredits.text = GameManager.Player.Credits.ToString();
		labelGold.text = GameManager.Player.Gold.ToString();
	}

	void Update()
	{
		// A new coroutine starts on every frame in which the label and the value still differ.
		if (int.Parse(labelCredits.text) != GameManager.Player.Credits) 
		{
			StartCoroutine(ParseCredits());
		}
		if (int.Parse(labelGold.text) != GameManager.Player.Gold) 
		{
			StartCoroutine(ParseGold());
		}
	}

	public void PlayPanel(GameObject panel)
	{
		foreach (GameObject childGo in panels) 
		{
			if (childGo != panel)
			{
				if (childGo.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("PanelDown")) 
				{
					childGo.GetComponent<Panel> ().Up ();
				}
			}
		}

		// The chosen panel goes up if it is down, and down otherwise.
		if (panel.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("PanelDown")) 
		{
			panel.GetComponent<Panel>().Up();
		} 
		else 
		{
			panel.GetComponent<Panel> ().Down ();
		}

	}

	/// <summary>
	/// Returns the first panel whose layer-0 animator state is "PanelDown", or null if none is.
	/// </summary>
	public GameObject GetActivePanel()
	{
		foreach (GameObject childGo in panels) 
		{
			if (childGo.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("PanelDown")) 
			{
				return childGo;
			}
		}
		return null;
	}
}
