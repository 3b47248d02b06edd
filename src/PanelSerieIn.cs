/*
 * Splits the qualifying results into three heats and fills the pre-race heat table with them.
 * Create reads GameManager.ClasificationResults and the opponent count and stores the heats in
 * GameManager.Serie1Results, Serie2Results and Serie3Results. It then writes each heat into its
 * own four-row block of the label arrays. PanelSerieResult.Create reads the same three lists back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelSerieIn : MonoBehaviour
{
    /// <summary>
    /// The five arrays are parallel, so index k in each is one table row: rows 0-3 are heat 1, 4-7
    /// heat 2 and 8-11 heat 3.
    /// </summary>
    public Text[] labelsPosicion;
    public Text[] labelsNombres;
    public Text[] labelsMarcas;
    public Text[] labelsVueltas;
    public Text[] labelsTiempos;

    public void Create()
    {
        // Results are dealt round-robin, so entry k goes to heat (k mod 3)+1. With Opponents at 9,
        // heat 1 gets entries 0, 3 and 6, and heat 2 gets 1, 4 and 7.
        GameManager.Serie1Results = new List<RaceResult>();
        GameManager.Serie1Results.Add(GameManager.ClasificationResults[0]);
        GameManager.Serie1Results.Add(GameManager.ClasificationResults[3]);

        // Each heat takes two drivers. A third is added at 9 or more, and a fourth only at exactly
        // 12, so 10 or 11 still give three per heat.
        if (GameManager.Configuration.Opponents >= 9)
        {
            GameManager.Serie1Results.Add(GameManager.ClasificationResults[6]);
        }

        if (GameManager.Configuration.Opponents == 12)
        {
            GameManager.Serie1Results.Add(GameManager.ClasificationResults[9]);
        }

        GameManager.Serie2Results = new List<RaceResult>();
        GameManager.Serie2Results.Add(GameManager.ClasificationResults[1]);
        GameManager.Serie2Results.Add(GameManager.ClasificationResults[4]);

        if (GameManager.Configuration.Opponents >= 9)
        {
            GameManager.Serie2Results.Add(GameManager.ClasificationResults[7]);
        }

        if (GameManager.Configuration.Opponents == 12)
        {
            GameManager.Serie2Results.Add(GameManager.ClasificationResults[10]);
        }

        GameManager.Serie3Results = new List<RaceResult>();
        GameManager.Serie3Results.Add(GameManager.ClasificationResults[2]);
        GameManager.Serie3Results.Add(GameManager.ClasificationResults[5]);

        if (GameManager.Configuration.Opponents >= 9)
        {
            GameManager.Serie3Results.Add(GameManager.ClasificationResults[8]);
        }

        if (GameManager.Configuration.Opponents == 12)
        {
            GameManager.Serie3Results.Add(GameManager.ClasificationResults[11]);
        }


        // i is the row in the label arrays, and j is the place shown within the heat, restarting
        // at 1 for each heat.
        int i = 0;
        int j = 1;
        foreach(RaceResult res in GameManager.Serie1Results)
        {
            labelsPosicion[i].text = j.ToString();
            labelsNombres[i].text = res.Skin.pilotName;
            labelsMarcas[i].text = CarTypeMethods.GetString(res.Skin.carType);
            // The player's row shows "SurName, Name" instead of the skin's pilot name. It is red
            // in all five columns, including lap and time, whose text this panel leaves unset.
            if (res.IsPlayer)
            {
                labelsNombres[i].text = GameManager.Player.SurName + ", " + GameManager.Player.Name;
                labelsPosicion[i].color = Color.red;
                labelsNombres[i].color = Color.red;
                labelsMarcas[i].color = Color.red;
                labelsVueltas[i].color = Color.red;
                labelsTiempos[i].color = Color.red;
            }
            i++;
            j++;
        }
        // Heat 2 always starts at row 4, so with two-driver heats rows 2-3 are not written.
        i = 4;
        j = 1;
        foreach (RaceResult res in GameManager.Serie2Results)
        {
            labelsPosicion[i].text = j.ToString();
            labelsNombres[i].text = res.Skin.pilotName;
            labelsMarcas[i].text = CarTypeMethods.GetString(res.Skin.carType);
            if (res.IsPlayer)
            {
                labelsNombres[i].text = GameManager.Player.SurName + ", " + GameManager.Player.Name;
                labelsPosicion[i].color = Color.red;
                labelsNombres[i].color = Color.red;
                labelsMarcas[i].color = Color.red;
                labelsVueltas[i].color = Color.red;
                labelsTiempos[i].color = Color.red;
            }
            i++;
            j++;
        }
        i = 8;
        j = 1;
        foreach (RaceResult res in GameManager.Serie3Results)
        {
            labelsPosicion[i].text = j.ToString();
            labelsNombres[i].text = res.Skin.pilotName;
            labelsMarcas[i].text = CarTypeMethods.GetString(res.Skin.carType);
            if (res.IsPlayer)
            {
                labelsNombres[i].text = GameManager.Player.SurName + ", " + GameManager.Player.Name;
                labelsPosicion[i].color = Color.red;
                labelsNombres[i].color = Color.red;
                labelsMarcas[i].color = Color.red;
                labelsVueltas[i].color = Color.red;
                labelsTiempos[i].color = Color.red;
            }
            i++;
            j++;
        }
    }
}
