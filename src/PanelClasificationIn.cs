/*
 * Shows the selected level's details before qualifying: the personal and world records, the lap
 * counts for series and final, and a left-panel summary of stage, number, circuit, category,
 * objective and reward. The level is found by the name stored under the PlayerPrefs key "Level".
 * UpdateData returns without changing anything when that key is empty or missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelClasificationIn : MonoBehaviour {

	public Text textRecordPersonal;
	public Text textRecordMundial;
	public Text textRecordMundialNombre;
	public Text textVueltasSerie;
	public Text textVueltasFinal;
	public Image circuitImage;

	public Text textStagePanelLeft;
	public Text textnumberPanelLeft;
	public Image imageCircuitPanelLeft;
	public Text textCategoryPanelLeft;
	public Text textCircuitPanelLeft;
	public Text textObjectivePanelLeft;
	public Text textRewardPanelLeft;

	void Start () {
		UpdateData();
	}
	
	public void UpdateData() {

		if (string.IsNullOrEmpty(PlayerPrefs.GetString("Level"))) return;

		Level level=Level.FindLevel(PlayerPrefs.GetString("Level"));
		LevelInfo levelInfo=GameManager.Player.GetLevelInfo(level.id);
		// The circuit enum's integer value indexes GameManager.CircuitSprites, so the array order
		// must match the enum order.
		circuitImage.sprite=GameManager.CircuitSprites[(int)level.circuit];

		// A time of 0 means no record is stored, so a placeholder is shown instead of a formatted
		// time.
		if (levelInfo.BestTime!=0) {
			textRecordMundial.text="RECORD MUNDIAL: "+HudManager.FormatTime(levelInfo.BestTime);
			textRecordMundialNombre.text="PILOTO: "+levelInfo.UserBestTime;
		}
		else {
			textRecordMundial.text="RECORD MUNDIAL: *.**.***";
			textRecordMundialNombre.text="PILOTO: *****************";
		}
		if (levelInfo.MyBestTime!=0) {
			textRecordPersonal.text="RECORD PERSONAL: "+HudManager.FormatTime(levelInfo.MyBestTime);
		}
		else {
			textRecordPersonal.text="RECORD PERSONAL: *.**.***";
		}

		textVueltasSerie.text="VUELTAS SERIE: "+level.vueltasSerie.ToString();
		textVueltasFinal.text="VUELTAS FINAL: "+level.vueltasFinal.ToString();
		
		textStagePanelLeft.text=StageTypeMethods.GetString(level.stage);
		textnumberPanelLeft.text=level.id.ToString();
		imageCircuitPanelLeft.sprite=GameManager.CircuitSprites[(int)level.circuit];
		textCategoryPanelLeft.text="- "+CategoryTypeMethods.GetString(level.category);
		textCircuitPanelLeft.text="- "+CircuitTypeMethods.GetString(level.circuit);
		textObjectivePanelLeft.text="- "+ObjetiveTypeMethods.GetString(level.objetive);
		// premio is shown as stored, with a "$" in front.
		textRewardPanelLeft.text="- $"+level.premio.ToString();
	}
}
