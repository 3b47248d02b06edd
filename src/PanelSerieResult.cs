/*
 * Fills the post-race heat table and updates the lap records. Create writes the three heat lists
 * held in GameManager into four-row blocks of the label arrays, adding laps and formatted times,
 * and marks the fastest heat's titles in cyan. It then finds the player's quickest lap from the
 * racing kit's Race_Manager. That lap is compared with the personal and track bests of the level
 * given by raceManager. A personal best is saved through GameManager.SaveUser, and a track record
 * is also sent to the web service when online.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PanelSerieResult : MonoBehaviour
{
    /// <summary>
    /// raceManager provides the current level id, and race_Manager provides the racers and their
    /// lap times.
    /// </summary>
    public RaceManager raceManager; 
    public RacingGameKit.Race_Manager race_Manager;
    public GameObject nuevoRecord;
    public Text[] labelsPosicion;
    public Text[] labelsNombres;
    public Text[] labelsMarcas;
    public Text[] labelsVueltas;
    public Text[] labelsTiempos;
    public Text[] labelsTitulosSerie1;
    public Text[] labelsTitulosSerie2;
    public Text[] labelsTitulosSerie3;

    public void Create()
    {
        // The layout matches the pre-race panel: heat 1 fills rows 0-3, heat 2 starts at row 4 and
        // heat 3 at row 8, with j as the place inside the heat.
        int i = 0;
        int j = 1;
        foreach (RaceResult res in GameManager.Serie1Results)
        {
            labelsPosicion[i].text = j.ToString();
            labelsNombres[i].text = res.Skin.pilotName;
            labelsMarcas[i].text = CarTypeMethods.GetString(res.Skin.carType);
            labelsVueltas[i].text = res.Laps.ToString();
            labelsTiempos[i].text = HudManager.FormatTime(res.Time);
            // The player's row shows "SurName, Name" and is red in every column.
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
        i = 4;
        j = 1;
        foreach (RaceResult res in GameManager.Serie2Results)
        {
            labelsPosicion[i].text = j.ToString();
            labelsNombres[i].text = res.Skin.pilotName;
            labelsMarcas[i].text = CarTypeMethods.GetString(res.Skin.carType);
            labelsVueltas[i].text = res.Laps.ToString();
            labelsTiempos[i].text = HudManager.FormatTime(res.Time);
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
            labelsVueltas[i].text = res.Laps.ToString();
            labelsTiempos[i].text = HudManager.FormatTime(res.Time);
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
        // Only the values 1 and 2 are tested, so any other FastedSerie value, zero included,
        // highlights heat 3.
        if (GameManager.FastedSerie == 1)
        {
            foreach (Text text in labelsTitulosSerie1)
            {
                text.color = Color.cyan;
            }
        }
        else if(GameManager.FastedSerie == 2)
        {
            foreach (Text text in labelsTitulosSerie2)
            {
                text.color = Color.cyan;
            }
        }
        else
        {
            foreach (Text text in labelsTitulosSerie3)
            {
                text.color = Color.cyan;
            }
        }

        LevelInfo levelInfo = GameManager.Player.GetLevelInfo(raceManager.GetLevel().id);
       

        // laps[0] seeds the minimum, so laps is expected to be non-null and non-empty. A race with
        // no player racer or no lap times would throw here. Example: laps 62.4, 61.9, 63.0 give
        // fastestLap 61.9.
        List<float> laps = ObtenerTiemposDeVuelta(race_Manager);
        float fastestLap = laps[0];
        bool isBestFaster = false;
        bool isMyBestFaster = false;
        foreach(float lap in laps)
        {
            if(lap < fastestLap)
            {
                fastestLap = lap;
            }
        }

        // A stored 0 means no personal best yet, so the first race always sets one. Otherwise only
        // a strictly lower lap replaces it, and an equal lap is no record.
        if (levelInfo.MyBestTime == 0)
        {
            levelInfo.MyBestTime = fastestLap;
            isMyBestFaster = true;
        }
        else
        {
            if (fastestLap < levelInfo.MyBestTime)
            {
                levelInfo.MyBestTime = fastestLap;
                isMyBestFaster = true;
            }
        }

        // The track record works like the personal one, and the record holder's name is stored as
        // "Name SurName".
        if (levelInfo.BestTime == 0)
        {
            levelInfo.BestTime = fastestLap;
            levelInfo.UserBestTime = GameManager.Player.Name + " " + GameManager.Player.SurName;
            isBestFaster = true;
        }
        else
        {
            if (fastestLap < levelInfo.BestTime)
            {
                levelInfo.BestTime = fastestLap;
                levelInfo.UserBestTime = GameManager.Player.Name + " " + GameManager.Player.SurName;
                isBestFaster = true;
            }
        }

        // Both records show the same nuevoRecord object. Only the personal best saves locally, and
        // only the track record is reported while GameManager.IsOnLine is true.
        if (isMyBestFaster)
        {
            nuevoRecord.SetActive(true);
            GameManager.SaveUser();
        }

        if (isBestFaster)
        {
            nuevoRecord.SetActive(true);
            if (GameManager.IsOnLine)
            {
                WebServiceManager ws = new WebServiceManager();
                // The return value of setRecordAsync is not used here.
                ws.setRecordAsync(raceManager.GetLevel().id, true, GameManager.Player.Id, true, fastestLap, true);
            }
        }

    }

    /// <summary>
    /// Returns the RacerLapTimes of the first registered racer flagged IsPlayer, or null when there
    /// is none.
    /// </summary>
    private List<float> ObtenerTiemposDeVuelta(RacingGameKit.Race_Manager race_Manager)
    {
        foreach(RacingGameKit.Racer_Detail detail in race_Manager.RegisteredRacers)
        {
            if (detail.IsPlayer)
            {
                return detail.RacerLapTimes;
            }
        }
        return null;
    }


}
