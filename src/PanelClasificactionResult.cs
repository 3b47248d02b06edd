/*
 * Fills the qualifying results table from GameManager.ClasificationResults, showing the player's
 * row in red. It then compares the player's fastest lap with the stored personal and world records
 * for the current level. Create must run after the race has filled ClasificationResults and the
 * player's Race_Manager entry, because it reads both directly. A new personal record is saved
 * locally through GameManager.SaveUser, and a new world record is sent to the web service only
 * when the game is online.
 */
using UnityEngine;
using RacingGameKit;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook.MiniJSON;
using Facebook;

public class PanelClasificactionResult : MonoBehaviour {

	public RaceManager raceManager;
	public Race_Manager race_Manager;
	public GameObject nuevoRecord;
	public Text[] textsPosicion;
	public Text[] textsNombres;
	public Text[] textsMarcas;
	public Text[] textsTiempos;

	public void Create() {

		int indice=0;
		// Row i of each Text array is filled from result i, so each array needs at least as many
		// entries as there are results.
		foreach (RaceResult raceResult in GameManager.ClasificationResults) {

			textsPosicion[indice].text=(indice+1).ToString();
			textsNombres[indice].text=GameManager.ClasificationResults[indice].Skin.pilotName;
			textsMarcas[indice].text=CarTypeMethods.GetString(GameManager.ClasificationResults[indice].Skin.carType);
			textsTiempos[indice].text=HudManager.FormatTime(GameManager.ClasificationResults[indice].Time);

			if (raceResult.IsPlayer) {
				// The player's row shows "SurName, Name" in place of the skin's pilot name.
				textsNombres[indice].text=GameManager.Player.SurName+", "+GameManager.Player.Name;
				textsPosicion[indice].color=Color.red;
				textsNombres[indice].color=Color.red;
				textsMarcas[indice].color=Color.red;
				textsTiempos[indice].color=Color.red;
			}

			indice++;
		}

		//CHECK IF IS RECORD
		LevelInfo levelInfo=GameManager.Player.GetLevelInfo(raceManager.GetLevel().id);
		List<float> racerLapTimes=ObtenerTiemposDeVuelta(race_Manager);
		// Assumes the player has at least one lap time. The loop below keeps the smallest: laps
		// 61.2, 60.5 and 62.0 give 60.5.
		float  bestTime=racerLapTimes[0];
		bool isNewPersonalRecord=false;
		bool isNewRecord=false;
		
		foreach (float time in racerLapTimes) {
			if (time<bestTime) 
				bestTime=time;
		}
		// A stored time of 0 means no record yet, so any lap becomes the record.
		if (levelInfo.MyBestTime==0) {
			levelInfo.MyBestTime=bestTime;
			isNewPersonalRecord=true;
		}
		else if (bestTime<levelInfo.MyBestTime) {
			levelInfo.MyBestTime=bestTime;
			isNewPersonalRecord=true;
		}
		if (levelInfo.BestTime==0) {
			levelInfo.BestTime=bestTime;
			levelInfo.UserBestTime=GameManager.Player.Name+" "+GameManager.Player.SurName;
			isNewRecord=true;
		}
		else if (bestTime<levelInfo.BestTime) {
			levelInfo.BestTime=bestTime;
			levelInfo.UserBestTime=GameManager.Player.Name+" "+GameManager.Player.SurName;
			isNewRecord=true;
		}
		
		if (isNewPersonalRecord) {
			nuevoRecord.SetActive(true);
			GameManager.SaveUser();
		}
		if (isNewRecord) {
			nuevoRecord.SetActive(true);
			if (GameManager.IsOnLine) {
				WebServiceManager webService=new WebServiceManager();
				webService.setRecord(raceManager.GetLevel().id, true, GameManager.Player.Id, true, bestTime, true);
			}
		}
	}

	/// <summary>
	/// Returns the lap-time list of the first registered racer flagged as player, or null when no
	/// racer is.
	/// </summary>
	private List<float> ObtenerTiemposDeVuelta(Race_Manager race_Manager)
	{
		foreach(Racer_Detail racer in race_Manager.RegisteredRacers )
		{
			if(racer.IsPlayer){return racer.RacerLapTimes;}
		}
		
		return null;
	}
}
