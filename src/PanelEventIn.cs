/*
 * Shows a multiplayer event's details: its circuit, its entry cost in both currencies, its
 * competition mode and its opponent setting. Here the PlayerPrefs key "Level" holds a numeric
 * index into GameManager.EventsMultiplayers rather than a level name, and int.Parse throws if the
 * value is not a number.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelEventIn : MonoBehaviour {

	public Image circuitImage;
	public Text textStagePanelLeft;
	public Text textTituloRight;
	public Text textnumberPanelLeft;
	public Image imageCircuitPanelLeft;
	public Text text1TituloPanelLeft;
	public Text text1DetallePanelLeft;
	public Text text2TituloPanelLeft;
	public Text text2DetallePanelLeft;
	public Text text3TituloPanelLeft;
	public Text text3DetallePanelLeft;
	public Text text4TituloPanelLeft;
	public Text text4DetallePanelLeft;

	void Start () 
	{
		Debug.Log(this.name);
		UpdateData();
	}

	public void UpdateData() {
		
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("Level"))) return;

		// An index outside EventsMultiplayers throws before any label is set.
		EventMultiplayer eventMultiplayer=GameManager.EventsMultiplayers[int.Parse(PlayerPrefs.GetString("Level"))];
		circuitImage.sprite=GameManager.CircuitSprites[(int)eventMultiplayer.Circuit];

		text1TituloPanelLeft.text="CIRCUITO";
		text1DetallePanelLeft.text="- "+CircuitTypeMethods.GetString(eventMultiplayer.Circuit);
		text2TituloPanelLeft.text="INSCRIPCION";
		text2DetallePanelLeft.text="- "+eventMultiplayer.GoldCost.ToString()+" TUERCAS - "+eventMultiplayer.CreditCost.ToString()+" TC$";
		text3TituloPanelLeft.text="COMPETICION";

		// OneLapTime events rank racers by their single best lap, and the other events rank them
		// by total time.
		if (eventMultiplayer.OneLapTime) text3DetallePanelLeft.text="- "+"REGISTRAR EL MEJOR TIEMPO";
		else text3DetallePanelLeft.text="- "+"HACER EL MEJOR TIEMPO TOTAL";
		
		text4TituloPanelLeft.text="OPONENTE";
		if (eventMultiplayer.UseAI) text4DetallePanelLeft.text="- "+"RANDOM";
		else text4DetallePanelLeft.text="- "+"NINGUNO";

		textTituloRight.text="EVENTO "+eventMultiplayer.IdEvento.ToString();
		textStagePanelLeft.text=StageTypeMethods.GetString(eventMultiplayer.Stage);
		textnumberPanelLeft.text=eventMultiplayer.IdEvento.ToString();
		imageCircuitPanelLeft.sprite=GameManager.CircuitSprites[(int)eventMultiplayer.Circuit];
	
		// In the race scene the entry fee is charged: Gold and Credits drop by the event's costs
		// and the user is saved. Each call to UpdateData in that scene charges again, and Start
		// makes one such call.
		if (Application.loadedLevelName=="4 Race") {
			GameManager.Player.Gold-=eventMultiplayer.GoldCost;
			GameManager.Player.Credits-=eventMultiplayer.CreditCost;
			GameManager.SaveUser();
		}
	}
}
