/*
 * Judges whether the player met the level's objective after the final, and shows the final, series
 * and qualifying positions plus every lap time. Create must be called first, because it fills the
 * private fields that CheckObjetive, the Check_ methods and CallFBFeed read. On success the
 * level's prize is credited only the first time the level is completed. In every case the level
 * info is written back, active consumables count down by one and the user is saved. CallFBFeed
 * posts the outcome to Facebook, logging in first if needed.
 */
using UnityEngine;
using RacingGameKit;
using System.Collections.Generic;
using UnityEngine.UI;
using Facebook;

public class PanelObjetiveValidation : MonoBehaviour {

	public Text labelObjetive;
	public Text labelPosicionFinal;
	public Text labelPosicionSerie;
	public Text labelPosicionClasificacion;
	public Text[] labelsVueltas;
	public Text[] labelsTiempos;
	public Text labelMainBanner;
	private bool dialogOpen;
	private List<float> racerLapTimes;
	private Level level;
	private int posicionFinal;
	private int posicionSerie;
	private int posicionClasificacion;
	private bool checkObjetive;
	private string FeedToId=string.Empty;
	private string FeedLink="http://www.racing.example/play.html";
	private string FeedLinkName="Pista Veloz";
	private string FeedLinkCaption = "Hace click y fijate si podes superarme!!!";
	private string FeedPicture="http://images.example/facebook/";
	private string FeedMediaSource=string.Empty;
	private string FeedActionName=string.Empty;
	private string FeedActionLink=string.Empty;
	private string FeedReference="";

	public void Create(Level level, Race_Manager race_Manager) {
		
		labelObjetive.text=ObjetiveTypeMethods.GetString(level.objetive);
		// Each position is a 1-based count up to the player's entry in that results list.
		posicionFinal=ObtenerPosicionFinal();
		posicionSerie=ObtenerPosicionSerie();
		posicionClasificacion=ObtenerPosicionClasificacion();
		racerLapTimes=ObtenerTiemposDeVuelta(race_Manager);
		// level is stored before CheckObjetive runs below, because CheckObjetive reads it.
		this.level=level;

		labelPosicionFinal.text=posicionFinal.ToString();
		labelPosicionSerie.text=posicionSerie.ToString();
		labelPosicionClasificacion.text=posicionClasificacion.ToString();
		int indice=0;
		// There is one row per lap, so labelsVueltas and labelsTiempos need as many entries as the
		// player has laps.
		foreach (float time in racerLapTimes) {
			labelsVueltas[indice].text=(indice+1).ToString();
			labelsTiempos[indice].text=HudManager.FormatTime(time);
			indice++;
		}

		LevelInfo levelInfo=GameManager.Player.GetLevelInfo(level.id);
		checkObjetive=CheckObjetive();
		
		if (checkObjetive) {
			labelMainBanner.text="OBJETIVO CUMPLIDO";
			labelMainBanner.color=Color.cyan;
			// IsComplete guards the reward, so replaying a completed level credits nothing. premio
			// is a string, and int.Parse throws if it is not an integer.
			if (!levelInfo.IsComplete) {
				levelInfo.IsComplete=true;
				GameManager.Player.Credits+=int.Parse(level.premio);
			}
		}
		else {
			labelMainBanner.text="OBJETIVO NO CUMPLIDO";
			labelMainBanner.color=Color.red;
		}
		GameManager.Player.UpdateLevelInfo(levelInfo);

		// A value of -1 is left as it is. Any other value drops by one per race: 1 becomes 0 and
		// then -1, after which it stays.
		if (GameManager.Player.Consumible1!=-1) GameManager.Player.Consumible1--;
		if (GameManager.Player.Consumible2!=-1) GameManager.Player.Consumible2--;
		if (GameManager.Player.Consumible3!=-1) GameManager.Player.Consumible3--;
		if (GameManager.Player.Consumible4!=-1) GameManager.Player.Consumible4--;
		if (GameManager.Player.Consumible5!=-1) GameManager.Player.Consumible5--;
		GameManager.SaveUser();
	}

	/// <summary>
	/// With no player entry, the total count of final results is returned.
	/// </summary>
	private int ObtenerPosicionFinal() {
		int posicion=0;
		foreach (RaceResult raceResult in GameManager.FinalResults) {
			posicion++;
			if (raceResult.IsPlayer) break;
		}
		return posicion;
	}

	private int ObtenerPosicionSerie() {
		List<RaceResult> RaceResultSerie;
		// ActiveSerie 1 or 2 picks that series, and any other value falls back to series 3.
		if (GameManager.ActiveSerie==1) RaceResultSerie=GameManager.Serie1Results;
		else if (GameManager.ActiveSerie==2) RaceResultSerie=GameManager.Serie2Results;
		else RaceResultSerie=GameManager.Serie3Results;

		int posicion=0;
		foreach (RaceResult raceResult in RaceResultSerie) {
			posicion++;
			if (raceResult.IsPlayer) break;
		}
		return posicion;
	}

	private int ObtenerPosicionClasificacion() {
		int posicion=0;
		foreach (RaceResult raceResult in GameManager.ClasificationResults) {
			posicion++;
			if (raceResult.IsPlayer) break;
		}
		return posicion;
	}

	private List<float> ObtenerTiemposDeVuelta(Race_Manager race_Manager)
	{
		foreach(Racer_Detail racer in race_Manager.RegisteredRacers )
		{
			if(racer.IsPlayer){return racer.RacerLapTimes;}
		}
		
		return null;
	}

	private bool CheckObjetive() {
		// An objective type with no matching check counts as failed.
		if (level.objetive==ObjetiveType.ENCERRAR_TIEMPOS_EN_1_SEGUNDO)
			return Check_ENCERRAR_TIEMPOS_EN_1_SEGUNDO();
		else if (level.objetive==ObjetiveType.ENTRAR_AL_PODIO)
			return Check_ENTRAR_AL_PODIO();
		else if (level.objetive==ObjetiveType.GANAR_CLASIFICACION_SERIE_Y_FINAL)
			return Check_GANAR_CLASIFICACION_SERIE_Y_FINAL();
		else if (level.objetive==ObjetiveType.GANAR_SERIE_Y_FINAL)
			return Check_GANAR_SERIE_Y_FINAL();
		else if (level.objetive==ObjetiveType.CUARTO_EN_LA_FINAL)
			return Check_CUARTO_EN_LA_FINAL();
		else if (level.objetive==ObjetiveType.NO_TERMINAR_ULTIMO_EN_FINAL)
			return Check_NO_TERMINAR_ULTIMO_EN_FINAL();
		else if (level.objetive==ObjetiveType.TERMINAR_PRIMERO)
			return Check_TERMINAR_PRIMERO();
		
		return false;
	}

	private bool Check_ENCERRAR_TIEMPOS_EN_1_SEGUNDO()
	{
		// Passes when the slowest and fastest laps differ by less than one second. Laps of 60.2,
		// 60.9 and 61.1 differ by 0.9, so they pass. Assumes at least one lap.
		float tiempoMasAlto=racerLapTimes[0];
		float tiempoMasBajo=racerLapTimes[0];
		foreach (float time in racerLapTimes) {
			if (time>tiempoMasAlto) tiempoMasAlto=time;
			if (time<tiempoMasBajo) tiempoMasBajo=time;
		}
		if (tiempoMasAlto-tiempoMasBajo<1f) return true;
		else return false;
	}

	private bool Check_ENTRAR_AL_PODIO() {
		// Positions 1, 2 and 3 pass.
		if (posicionFinal<=3) return true;
		else return false;
	}
	
	private bool Check_GANAR_CLASIFICACION_SERIE_Y_FINAL() {
		if (posicionFinal==1 && posicionSerie==1 && posicionClasificacion==1) return true;
		else return false;
	}
	
	private bool Check_GANAR_SERIE_Y_FINAL() {
		if (posicionFinal==1 && posicionSerie==1) return true;
		else return false;
	}

	private bool Check_CUARTO_EN_LA_FINAL() {
		if (posicionFinal==4) return true;
		else return false;
	}

	private bool Check_NO_TERMINAR_ULTIMO_EN_FINAL() {
		// Last place equals the number of opponents, so with 9 opponents only position 9 fails.
		if (posicionFinal!=GameManager.Configuration.Opponents) return true;
		else return false;
	}

	private bool Check_TERMINAR_PRIMERO() {
		if (posicionFinal==1) return true;
		else return false;
	}

	public void CallFBFeed() {
		
		if (!FB.IsLoggedIn)  {
			FB.Login("public_profile,email,user_friends", LoginCallback);
			return;
		}
		
		if (dialogOpen) {
			return;
		}
		
		dialogOpen = true;
		string FeedCaption=string.Empty;
		// The caption reports success or failure from the result stored by Create.
		if (checkObjetive) {
			FeedCaption="CUMPLI CON EL OBJETIVO DE "+ObjetiveTypeMethods.GetString(level.objetive);
		}
		else {
			FeedCaption="NO LOGRE CUMPLIR CON EL OBJETIVO DE "+ObjetiveTypeMethods.GetString(level.objetive);
		}
		
		Dictionary<string,string[]> feedParams = null;
		
		// The picture address is the base path followed by the circuit enum's name and ".jpg".
		FB.Feed(
			toId:              FeedToId,
			link:              FeedLink,
			linkName:          FeedLinkName,
			linkCaption:       FeedLinkCaption,
			linkDescription:   FeedCaption,
			picture:           FeedPicture+level.circuit.ToString()+".jpg",
			mediaSource:       FeedMediaSource,
			actionName:        FeedActionName,
			actionLink:        FeedActionLink,
			reference:         FeedReference,
			properties:        feedParams,
			callback:          Callback
			);
	}

	protected void Callback(FBResult result) {
		// Cleared first, so another feed can open whatever the response was.
		dialogOpen = false;
		string msg = null;
		if (! string.IsNullOrEmpty(result.Error)) {
			msg = "Error Response:\n" + result.Error;
		} else if (! string.IsNullOrEmpty(result.Text)) {
			msg = "Success Response:\n" + result.Text;
		} else {
			msg = "Empty Response\n";
		}
		if (msg != null) {
			Debug.Log(msg);
		}
	}
	
	private void LoginCallback(FBResult result)  {
		string msg=null;
		if (result.Error != null) {
			msg = "Error Response:\n" + result.Error;
		} else if (!FB.IsLoggedIn) {
			msg="Login cancelled by Player";
		} else {
			msg="Login was successful!";
			// Saves the Facebook id before retrying the feed, which now passes the login check.
			GameManager.Player.FacebookId=FB.UserId;
			GameManager.SaveUser();
			CallFBFeed();
		}
		if (msg!=null) {
		}
	}
}
