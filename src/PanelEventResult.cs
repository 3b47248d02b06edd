/*
 * Shows the player's result for a multiplayer event and sends a winning time to the web service.
 * Create treats any standing other than first as a failure. On a win it computes the event time,
 * shows it and sends it asynchronously. SetEventTimeCompleted stores the reply, and Update copies
 * it into positionLabel on a later frame. CallFBFeed shares the event on Facebook, logging in
 * first if needed and retrying from LoginCallback after a successful login.
 */
using UnityEngine;
using RacingGameKit;
using UnityEngine.UI;
using Facebook.MiniJSON;
using System.Collections.Generic;
using Facebook;

public class PanelEventResult : MonoBehaviour {

	private bool dialogOpen;
	/// <summary>
	/// Written by the web service completion handler and read by Update. volatile keeps the write
	/// visible to the frame loop if the handler runs on another thread.
	/// </summary>
	private volatile bool isReturnValue=false;
	private string returnValue;
	private EventMultiplayer eventMultiplayer;
	public GameObject leftTab;
	public RawImage rawImage;
	public Text mainLabel;
	public Text timeLabel;
	public Text positionLabel;
	private string FeedToId=string.Empty;
	private string FeedLink="http://www.racing.example/play.html";
	private string FeedLinkName="Pista Veloz";
	private string FeedLinkCaption = "Hace click y fijate si podes superarme!!!";
	private string FeedMediaSource=string.Empty;
	private string FeedActionName=string.Empty;
	private string FeedActionLink=string.Empty;
	private string FeedReference="";
	
	/// <summary>
	/// Copies the stored picture's pixels into a new ARGB32 texture and shows it. Nothing changes
	/// when no picture is stored for the event.
	/// </summary>
	public void CreateImage(EventMultiplayer eventMultiplayer) {
		Texture2D image=StorageManager.LoadEventPicture(eventMultiplayer.IdEvento);
		if (image!=null) {
			Texture2D nuevaTex = new Texture2D(image.width, image.height, TextureFormat.ARGB32, false);
			nuevaTex.SetPixels(image.GetPixels()); 
			nuevaTex.Apply();
			rawImage.texture=nuevaTex;
		}
	}

	public void Update() {
		// The reply is applied here rather than in the handler, so the label is only changed from
		// Unity's frame loop.
		if (isReturnValue) {
			positionLabel.text=returnValue;
			isReturnValue=false;
		}
	}

	public void Create(EventMultiplayer eventMultiplayer, float racerStanding, List<float> racerTimes) {

		this.eventMultiplayer=eventMultiplayer;

		// Only first place counts as meeting the objective. Every other standing shows placeholder
		// time and position.
		if (racerStanding!=1) {
			//FRACASO
			mainLabel.text="OBJETIVO NO CUMPLIDO";
			mainLabel.color=Color.red;
			positionLabel.text="--";
			timeLabel.text="-.--:---";
			
		} else {

			positionLabel.text="SUBIENDO TIEMPO";
			// One-lap events use the fastest lap and the others use the sum of all laps. For laps
			// 61.2, 60.5 and 62.0 this gives 60.5 or 183.7. The one-lap case assumes racerTimes is
			// not empty.
			float bestTime=0;
			if (eventMultiplayer.OneLapTime) {
				bestTime=racerTimes[0];
				foreach (float time in racerTimes) {
					if (time<bestTime) bestTime=time;
				}
			}
			else {
				foreach (float time in racerTimes) {
					bestTime+=time;
				}
			}
					
			timeLabel.text=HudManager.FormatTime(bestTime);

			//ENVIAR TIEMP
			WebServiceManager ws=new WebServiceManager();
			// The handler is attached before the async call starts, so the reply can reach it.
			ws.setEventTimeCompleted+=SetEventTimeCompleted;
			ws.setEventTimeAsync(GameManager.Player.Id, true, eventMultiplayer.IdEvento, true, bestTime, true, (int)Skin.FindSkin(GameManager.Player.ChasisId).carType, true);
		}

		leftTab.SetActive(false);
	}

	private void SetEventTimeCompleted(object sender, setEventTimeCompletedEventArgs e) {
		returnValue=e.Result;
		isReturnValue=true;
	}

	/// <summary>
	/// Counts results up to and including the player's entry, giving a 1-based position. With no
	/// player entry it returns the total count.
	/// </summary>
	private int ObtenerPosicionFinal() {
		int posicion=0;
		foreach (RaceResult raceResult in GameManager.FinalResults) {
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

	public void OpenLink() {
		Application.OpenURL("http://www.racing.example/multiplayer.html");
	}

	public void CallFBFeed() {
		
		if (!FB.IsLoggedIn)  {
			FB.Login("public_profile,email,user_friends", LoginCallback);
			return;
		}
		
		// dialogOpen blocks a second feed dialog until Callback clears it.
		if (dialogOpen) {
			return;
		}
		
		dialogOpen = true;
		string FeedCaption="PARTICIPE EN ESTE EVENTO";
		
		Dictionary<string,string[]> feedParams = null;
		
		FB.Feed(
			toId:              FeedToId,
			link:              FeedLink,
			linkName:          FeedLinkName,
			linkCaption:       FeedLinkCaption,
			linkDescription:   FeedCaption,
			picture:           eventMultiplayer.Image,
			mediaSource:       FeedMediaSource,
			actionName:        FeedActionName,
			actionLink:        FeedActionLink,
			reference:         FeedReference,
			properties:        feedParams,
			callback:          Callback
			);
	}
	
	protected void Callback(FBResult result) {
		// Cleared first, so a new feed can open whatever the response was.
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
			// Stores the Facebook user id on the player and saves it before retrying the feed,
			// which now passes the login check.
			GameManager.Player.FacebookId=FB.UserId;
			GameManager.SaveUser();
			CallFBFeed();
		}
		if (msg!=null) {
		}
	}
}
