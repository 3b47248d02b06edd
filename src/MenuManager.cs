using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// The menu scene's controller: other scripts reach its bottom bar through GetInstance().
/// </summary>
public class MenuManager : MonoBehaviour {

    private static MenuManager instance;

    public BottomBar bottomBar;

    void Awake() {
        instance = this;
    }

    public static MenuManager GetInstance() {
        return instance;
    }

    /// <summary>
    /// The level buttons that ScrollViewLevelsCreator clones are named by level id and pass
    /// themselves.
    /// </summary>
    public void SeleccionarNivel(GameObject boton) {
        PlayerPrefs.SetString("Level", boton.name);
        PlayerPrefs.SetInt("Desafio", -1);
    }

    /// <summary>
    /// The challenge items are named by challenge id, as ScrollViewNivelesDesafioItem reads them.
    /// </summary>
    public void SeleccionarDesafio(GameObject boton) {
        ChallengeLevel desafio = ChallengeLevel.FindLevel(boton.name);
        PlayerPrefs.SetInt("Desafio", desafio.id);
        PlayerPrefs.SetString("Level", desafio.levelNumber.ToString());
    }

    /// <summary>
    /// Each event button passes its index in GameManager.EventsMultiplayers, which PanelEventIn
    /// reads back from "Level".
    /// </summary>
    public void SeleccionarEvento(int indice) {
        PlayerPrefs.SetInt("Desafio", -2);
        PlayerPrefs.SetString("Level", indice.ToString());
    }

    /// <summary>
    /// "Desafio" -1 is a level race, -2 an event, anything else a challenge.
    /// </summary>
    public void IrACarrera() {
        int desafio = PlayerPrefs.GetInt("Desafio");
        if (desafio == -1) GameManager.RaceInstance = RaceInstanceType.CLASIFICACION;
        else if (desafio == -2) GameManager.RaceInstance = RaceInstanceType.EVENT;
        else GameManager.RaceInstance = RaceInstanceType.CHALLENGE;
        Application.LoadLevel("4 Race");
    }

    /// <summary>
    /// Online, loads the events with their pictures and, signed in to Facebook, the friends with
    /// their pictures and challenge times; otherwise both lists stay empty.
    /// </summary>
    void Start() {
        GameManager.EventsMultiplayers = new List<EventMultiplayer>();
        GameManager.FacebookFriends = new List<FacebookFriend>();
        if (!GameManager.IsOnLine) return;
        try {
            JSONNode node = JSON.Parse(new WebServiceManager().getEvents());
            if ((ServerResponseCode)int.Parse(node["codigoRespuesta"]) == ServerResponseCode.OK) {
                for (int i = 0; i < node["listaEventos"].Count; i++) {
                    JSONNode e = node["listaEventos"][i];
                    GameManager.EventsMultiplayers.Add(new EventMultiplayer(e["idEvento"].AsInt, e["premio"], e["imagen"], e["unaVuelta"].AsBool, e["usarIA"].AsBool, e["vueltas"].AsInt,
                        (StageType)e["etapa"].AsInt, (CircuitType)e["circuito"].AsInt, e["costoOro"].AsInt, e["costoCredito"].AsInt, e["habilitado"].AsBool));
                    StartCoroutine(DescargarImagenEvento(GameManager.EventsMultiplayers[i]));
                }
            }
        } catch (Exception e) {
            Debug.LogError(e.Message);
        }
        if (FB.IsLoggedIn) FB.API("/me/friends", Facebook.HttpMethod.GET, AmigosCallback);
    }

    private IEnumerator DescargarImagenEvento(EventMultiplayer evento) {
        WWW www = new WWW(evento.Image);
        yield return www;
        if (www.error == null) StorageManager.SaveEventPicture(evento.IdEvento, www.texture);
        else Debug.LogError("Error al descargar la imagen del evento " + evento.IdEvento + " - " + www.error);
    }

    private void AmigosCallback(FBResult result) {
        if (!string.IsNullOrEmpty(result.Error)) {
            Debug.Log(result.Error);
            return;
        }
        List<string> ids = new List<string>();
        foreach (Dictionary<string, object> amigo in (List<object>)((Dictionary<string, object>)Json.Deserialize(result.Text))["data"]) {
            string id = (string)amigo["id"];
            GameManager.FacebookFriends.Add(new FacebookFriend(id, (string)amigo["name"]));
            ids.Add(id);
            FB.API("/" + id + "/picture?type=square&height=128&width=128", Facebook.HttpMethod.GET, foto => {
                if (string.IsNullOrEmpty(foto.Error)) StorageManager.SaveFriendPicture(id, foto.Texture);
            });
        }
        try {
            JSONNode node = JSON.Parse(new WebServiceManager().getTimeFriends(string.Join(",", ids.ToArray())));
            for (int i = 0; i < node["listaTiempos"].Count; i++) {
                JSONNode tiempo = node["listaTiempos"][i];
                string id = tiempo["facebookID"];
                FacebookFriend friend = GameManager.FacebookFriends.Find(f => f.FacebookId == id);
                if (friend != null) friend.Times.Add(new FacebookFriend.FriendTime(tiempo["idDesafio"].AsInt, tiempo["tiempo"].AsFloat));
            }
        } catch (Exception e) {
            Debug.LogError(e.Message);
        }
    }
}
