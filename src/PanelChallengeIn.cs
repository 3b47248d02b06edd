/*
 * Fills the challenge intro panel from the Level and Desafio PlayerPrefs keys, on Start or
 * whenever UpdateData is called again. The circuit image is set whenever a level is stored. The
 * left-hand texts and image are filled only when Desafio is not -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelChallengeIn : MonoBehaviour 
{
	public Image circuitImage;

	public Text textStagePanelLeft;
	public Text textTituloTrianguloPanelLeft;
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
	// Use this for initialization
	void Start () 
	{
        UpdateData();
	}

    public void UpdateData()
    {
        // With no stored level the panel is left untouched.
        if (string.IsNullOrEmpty(PlayerPrefs.GetString("Level")))
            return;

        Level level = Level.FindLevel(PlayerPrefs.GetString("Level"));

		circuitImage.sprite = GameManager.CircuitSprites[(int)level.circuit];

        int challengeId = PlayerPrefs.GetInt("Desafio");

        // Challenge ids index ChallengeLevels from 1, so id 3 reads element 2. The objective and
        // prize lines are fixed text and are not computed from the result rules in
        // PanelChallengeResult.
        if (challengeId != -1)
        {
            ChallengeLevel challenge = ChallengeLevel.FindLevel(challengeId.ToString());
			Skin skin = Skin.FindSkin(GameManager.ChallengeLevels[challengeId - 1].defaultRacer);

			text1TituloPanelLeft.text = "CIRCUITO";
			text1DetallePanelLeft.text = "- " + CircuitTypeMethods.GetString(level.circuit);

			text2TituloPanelLeft.text = "CONTRINCANTE";
			text2DetallePanelLeft.text = "- " + skin.pilotName.ToUpper();

			text3TituloPanelLeft.text = "OBJETIVO";
			text3DetallePanelLeft.text = "- QUEDAR ENTRE LOS MEJORES 5";

			text4TituloPanelLeft.text = "PREMIO";
			text4DetallePanelLeft.text = "- $2.000";

			textTituloTrianguloPanelLeft.text = "DESAFIO";
			textStagePanelLeft.text = StageTypeMethods.GetString(level.stage);
			textnumberPanelLeft.text = challenge.id.ToString();

			imageCircuitPanelLeft.sprite = GameManager.CircuitSprites[(int)level.circuit];
        }
    }
}
