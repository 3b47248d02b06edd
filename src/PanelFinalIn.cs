/*
 * Builds the order of the final from the three sorted series lists and fills the table, showing
 * the player's row in red.
 */
using UnityEngine;
using System.Collections.Generic;
using RacingGameKit;
using UnityEngine.UI;

public class PanelFinalIn : MonoBehaviour {

	public Text[] textsPosicion;
	public Text[] textsNombres;
	public Text[] textsMarcas;
	public Text[] textsVueltas;
	public Text[] textsTiempos;

	public void Create(List<RaceResult>[] seriesOrdenadas) {

		int indice=0;
		// Places are taken in turn across the series: the winners of series 1, 2 and 3, then their
		// runners-up, and so on. With 9 opponents, results holds the top three of each series.
		// Only 6, 9 or 12 slots are filled, and each series list must hold at least Opponents/3
		// entries.
		RaceResult[] results=new RaceResult[GameManager.Configuration.Opponents];
		results[0]=seriesOrdenadas[0][0];
		results[1]=seriesOrdenadas[1][0];
		results[2]=seriesOrdenadas[2][0];
		results[3]=seriesOrdenadas[0][1];
		results[4]=seriesOrdenadas[1][1];
		results[5]=seriesOrdenadas[2][1];
		if (GameManager.Configuration.Opponents>=9) {
			results[6]=seriesOrdenadas[0][2];
			results[7]=seriesOrdenadas[1][2];
			results[8]=seriesOrdenadas[2][2];
			if (GameManager.Configuration.Opponents==12) {
				results[9]=seriesOrdenadas[0][3];
				results[10]=seriesOrdenadas[1][3];
				results[11]=seriesOrdenadas[2][3];
			}
		}

		foreach (RaceResult raceResult in results) {
			
			textsPosicion[indice].text=(indice+1).ToString();
			textsNombres[indice].text=raceResult.Skin.pilotName;
			textsMarcas[indice].text=CarTypeMethods.GetString(raceResult.Skin.carType);
			
			// The player's row shows "SurName, Name" in place of the skin's pilot name.
			if (raceResult.IsPlayer) {
				textsNombres[indice].text=GameManager.Player.SurName+", "+GameManager.Player.Name;
				textsPosicion[indice].color=Color.red;
				textsNombres[indice].color=Color.red;
				textsMarcas[indice].color=Color.red;
				textsVueltas[indice].color=Color.red;
				textsTiempos[indice].color=Color.red;
			}
			
			indice++;
		}
	}
}
