using UnityEngine;
using System.Collections.Generic;
using RacingGameKit;

/// <summary>
/// The race scene's controller: the level being raced is the one PlayerPrefs "Level" names. The
/// heats and the final are run by the cars of qualifying; when the player's car finishes, the race
/// becomes results and the result panels are filled.
/// </summary>
public class RaceManager : MonoBehaviour {

    public Race_Manager race_Manager;
    public PanelClasificactionResult panelClasificactionResult;
    public PanelSerieIn panelSerieIn;
    public PanelSerieResult panelSerieResult;
    public PanelFinalIn panelFinalIn;
    public PanelFinalResult panelFinalResult;
    public PanelObjetiveValidation panelObjetiveValidation;
    public PanelChallengeResult panelChallengeResult;
    public PanelEventResult panelEventResult;

    private bool carreraTerminada;

    public Level GetLevel() {
        return Level.FindLevel(PlayerPrefs.GetString("Level"));
    }

    void Start() {
        // Runs after ConfigRace drew its field and before it starts the race: heats and final keep
        // the qualifying field, one racer per result and in its order.
        if (GameManager.RaceInstance == RaceInstanceType.SERIE || GameManager.RaceInstance == RaceInstanceType.FINAL) {
            race_Manager.racers = new List<Racer>();
            for (int i = 0; i < GameManager.ClasificationResults.Count; i++) {
                RaceResult res = GameManager.ClasificationResults[i];
                race_Manager.racers.Add(new Racer(res.Skin, i + 1, res.IsPlayer));
            }
        }
    }

    void Update() {
        if (carreraTerminada || race_Manager.GetplayerCar() == null) return;
        if (!race_Manager.GetplayerCar().GetComponent<Racer_Register>().IsRacerFinished) return;

        carreraTerminada = true;
        TerminarCarrera();
    }

    private void TerminarCarrera() {
        bool clasificacion = GameManager.RaceInstance == RaceInstanceType.CLASIFICACION;

        // Qualifying ranks by best lap, the other races by standing.
        List<Racer_Detail> detalles = new List<Racer_Detail>(race_Manager.RegisteredRacers);
        if (clasificacion) detalles.Sort((x, y) => MejorVuelta(x).CompareTo(MejorVuelta(y)));
        else detalles.Sort((x, y) => x.RacerStanding.CompareTo(y.RacerStanding));

        List<RaceResult> resultados = new List<RaceResult>();
        Racer_Detail jugador = null;
        foreach (Racer_Detail detalle in detalles) {
            RaceResult res = new RaceResult();
            res.Skin = detalle.Racer.Skin;
            res.IsPlayer = detalle.IsPlayer;
            res.Time = clasificacion ? MejorVuelta(detalle) : TiempoTotal(detalle);
            res.Laps = detalle.RacerLapTimes.Count;
            resultados.Add(res);
            if (detalle.IsPlayer) jugador = detalle;
        }

        switch (GameManager.RaceInstance) {
            case RaceInstanceType.CLASIFICACION:
                GameManager.ClasificationResults = resultados;
                panelClasificactionResult.gameObject.SetActive(true);
                panelClasificactionResult.Create();
                panelSerieIn.Create();
                break;

            case RaceInstanceType.SERIE:
                List<RaceResult>[] series = { GameManager.Serie1Results, GameManager.Serie2Results, GameManager.Serie3Results };
                int masRapida = 0;
                for (int s = 0; s < series.Length; s++) {
                    // Each heat keeps its members from qualifying, in the order they finished here.
                    List<RaceResult> serie = new List<RaceResult>();
                    for (int i = 0; i < detalles.Count; i++) {
                        RaceResult enClasificacion = GameManager.ClasificationResults[race_Manager.racers.IndexOf(detalles[i].Racer)];
                        if (series[s].Contains(enClasificacion)) serie.Add(resultados[i]);
                    }
                    series[s] = serie;
                    if (serie.Exists(res => res.IsPlayer)) GameManager.ActiveSerie = s + 1;
                    // The fastest heat is the one whose winner has the lowest time.
                    if (serie[0].Time < series[masRapida][0].Time) masRapida = s;
                }
                GameManager.FastedSerie = masRapida + 1;
                GameManager.Serie1Results = series[0];
                GameManager.Serie2Results = series[1];
                GameManager.Serie3Results = series[2];
                panelSerieResult.gameObject.SetActive(true);
                panelSerieResult.Create();
                panelFinalIn.Create(series);
                break;

            case RaceInstanceType.FINAL:
                GameManager.FinalResults = resultados;
                panelFinalResult.gameObject.SetActive(true);
                panelFinalResult.Create();
                panelObjetiveValidation.Create(GetLevel(), race_Manager);
                break;

            case RaceInstanceType.CHALLENGE:
                panelChallengeResult.gameObject.SetActive(true);
                panelChallengeResult.Create(jugador.RacerStanding, TiempoTotal(jugador));
                break;

            case RaceInstanceType.EVENT:
                EventMultiplayer eventMultiplayer = GameManager.EventsMultiplayers[int.Parse(PlayerPrefs.GetString("Level"))];
                panelEventResult.gameObject.SetActive(true);
                panelEventResult.CreateImage(eventMultiplayer);
                panelEventResult.Create(eventMultiplayer, jugador.RacerStanding, jugador.RacerLapTimes);
                break;
        }
    }

    /// <summary>
    /// For the panels' continue button: qualifying leads to the heats and the heats to the final,
    /// in the race scene again; the final, a challenge or an event end in the menu.
    /// </summary>
    public void NextRace() {
        if (GameManager.RaceInstance == RaceInstanceType.CLASIFICACION) {
            GameManager.RaceInstance = RaceInstanceType.SERIE;
            Application.LoadLevel("4 Race");
        }
        else if (GameManager.RaceInstance == RaceInstanceType.SERIE) {
            GameManager.RaceInstance = RaceInstanceType.FINAL;
            Application.LoadLevel("4 Race");
        }
        else {
            Application.LoadLevel("3 Menu");
        }
    }

    private float MejorVuelta(Racer_Detail detalle) {
        float mejor = 0;
        foreach (float vuelta in detalle.RacerLapTimes) {
            if (mejor == 0 || vuelta < mejor) mejor = vuelta;
        }
        return mejor;
    }

    private float TiempoTotal(Racer_Detail detalle) {
        float total = 0;
        foreach (float vuelta in detalle.RacerLapTimes) total += vuelta;
        return total;
    }
}
