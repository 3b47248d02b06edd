// Stand-in for the racing asset's race manager (RacingGameKit.Race_Manager): registers the racers,
// spawns a plain car object for each, counts down and runs the race clock. No physics and no AI:
// laps, lap times, standings and finishing are set by the host on the Racer_Detail objects.
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit
{
    public class Race_Manager : MonoBehaviour
    {
        public List<Racer> racers = new List<Racer>();
        public GameObject Waypoints;
        public GameObject StartPoint;
        public GameObject FinishPoint;
        public GameObject SpawnPoints;
        public GameObject CheckPoints;
        public RaceStartTypeEnum RaceStartType;
        public int RaceLaps = 3;
        /// <summary>The lap the HUD shows; the host sets it.</summary>
        public int RaceActiveLap = 1;

        /// <summary>5 to 0 during the countdown, one a second.</summary>
        public int CurrentCount;
        /// <summary>Race clock in seconds since the start; stops when the player finishes.</summary>
        public float CurrentTime;
        public bool IsRaceStarted;

        public List<Racer_Detail> RegisteredRacers = new List<Racer_Detail>();
        /// <summary>The points racers measure their distance by: here the waypoints, in child order.</summary>
        public List<Transform> DistancePoints = new List<Transform>();

        readonly List<Racer_Register> registers = new List<Racer_Register>();
        GameObject playerCar;
        bool counting;
        float countTimer;

        public GameObject GetplayerCar() { return playerCar; }

        public void CreateDistanceMeasurementTransforms()
        {
            DistancePoints = new List<Transform>();
            if (Waypoints == null) return;
            for (int i = 0; i < Waypoints.transform.childCount; i++) DistancePoints.Add(Waypoints.transform.GetChild(i));
        }

        /// <summary>Registers and spawns every racer, then starts the 5-second countdown.</summary>
        public void StartCountdown()
        {
            if (DistancePoints.Count == 0) CreateDistanceMeasurementTransforms();
            RegisteredRacers.Clear();
            registers.Clear();
            playerCar = null;
            foreach (Racer racer in racers) Spawn(racer);

            Race_Camera camera = FindObjectOfType<Race_Camera>();
            if (camera != null && playerCar != null) camera.TargetVehicle = playerCar.transform.GetChild(0);

            IsRaceStarted = false;
            CurrentTime = 0;
            CurrentCount = 5;
            countTimer = 0;
            counting = true;
        }

        void Spawn(Racer racer)
        {
            Racer_Detail detail = new Racer_Detail { Racer = racer, IsPlayer = racer.IsPlayer, RacerStanding = racer.Position };
            RegisteredRacers.Add(detail);

            GameObject car = new GameObject(racer.IsPlayer ? "Player" : "Racer " + racer.Position);
            new GameObject("CameraTarget").transform.SetParent(car.transform, false);
            int spawn = racer.Position - 1;
            if (SpawnPoints != null && spawn >= 0 && spawn < SpawnPoints.transform.childCount)
            {
                car.transform.position = SpawnPoints.transform.GetChild(spawn).position;
                car.transform.rotation = SpawnPoints.transform.GetChild(spawn).rotation;
            }
            Racer_Register register = car.AddComponent<Racer_Register>();
            register.RaceManager = this;
            register.RacerDetail = detail;
            registers.Add(register);
            car.AddComponent<RGKCar.RGKCar_Engine>();
            car.AddComponent<RGKCar.RGKCar_Setup>();
            if (racer.IsPlayer) playerCar = car;
        }

        void Update()
        {
            if (counting)
            {
                countTimer += Time.deltaTime;
                while (counting && countTimer >= 1f)
                {
                    countTimer -= 1f;
                    CurrentCount--;
                    if (CurrentCount > 0) continue;
                    counting = false;
                    IsRaceStarted = true;
                    CurrentTime = countTimer;
                    foreach (Racer_Register register in registers) register.IsRacerStarted = true;
                }
                return;
            }
            Racer_Register player = playerCar != null ? playerCar.GetComponent<Racer_Register>() : null;
            if (IsRaceStarted && (player == null || !player.IsRacerFinished)) CurrentTime += Time.deltaTime;
        }
    }
}
