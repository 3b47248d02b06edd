// Stand-in for the racing asset's per-racer records (RacingGameKit.Racer_Detail, the race's entry
// for a racer, and RacingGameKit.Racer_Register, the component on a car). What the physics would
// produce (lap, lap times, standing, wrong way, finishing, distance point) the host sets.
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit
{
    public class Racer_Detail
    {
        /// <summary>The game's racer this entry was registered for.</summary>
        public Racer Racer;
        public bool IsPlayer;
        public List<float> RacerLapTimes = new List<float>();
        /// <summary>0 until a lap has been timed.</summary>
        public float RacerBestTime;
        public int RacerStanding;
        public bool RacerWrongWay;
        public bool IsRacerFinished;
    }

    public class Racer_Register : MonoBehaviour
    {
        public Race_Manager RaceManager;
        public Racer_Detail RacerDetail;
        public bool invalidLap;
        public bool IsRacerStarted;
        public bool IsRacerDestroyed;
        /// <summary>Index into the race's distance points (the waypoints) of where the racer is.</summary>
        public int CurrentDistancePointIndex;

        bool finished;
        /// <summary>The detail's IsRacerFinished when there is a detail.</summary>
        public bool IsRacerFinished
        {
            get { return RacerDetail != null ? RacerDetail.IsRacerFinished : finished; }
            set { finished = value; if (RacerDetail != null) RacerDetail.IsRacerFinished = value; }
        }

        public int GetCurrentDistancePointIndex() { return CurrentDistancePointIndex; }

        public int GetDistanceArrayLenght() { return Points().Count; }

        /// <summary>The distance point at the current index, or null.</summary>
        public Transform ClosestDP
        {
            get
            {
                List<Transform> points = Points();
                int i = CurrentDistancePointIndex;
                return i >= 0 && i < points.Count ? points[i] : null;
            }
        }

        List<Transform> Points()
        {
            if (RaceManager == null) RaceManager = FindObjectOfType<Race_Manager>();
            return RaceManager != null ? RaceManager.DistancePoints : new List<Transform>();
        }
    }
}
