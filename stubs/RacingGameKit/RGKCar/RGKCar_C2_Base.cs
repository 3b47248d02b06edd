// Stand-in for the racing asset's base car controller (RacingGameKit.RGKCar.CarControllers.RGKCar_C2_Base):
// holds the inputs the game's controllers set; Update does nothing (no physics).
using System.Collections.Generic;
using UnityEngine;

namespace RacingGameKit.RGKCar.CarControllers
{
    public class RGKCar_C2_Base : MonoBehaviour
    {
        public bool ThrottlePressed;
        public bool BrakePressed;
        public float throttleInput;
        public float steerInput;
        public float throttle;
        public float steer;
        public float handbrake;
        public bool smoothThrottle;
        public bool smoothSteering;
        public bool isHeadlightsOn;
        /// <summary>How many times RecoverCar put the car back on the track.</summary>
        public int RecoverCount;

        Race_Manager raceManager;
        Racer_Register raceRegister;
        RGKCar_Setup carSetup;
        RGKCar_Engine carEngine;
        Transform[] waypointList;

        // Each reference is found when first needed, so a controller works whether or not its
        // Start (or base.Start) ran.
        public Race_Manager RaceManager
        {
            get { if (raceManager == null) raceManager = FindObjectOfType<Race_Manager>(); return raceManager; }
            set { raceManager = value; }
        }
        public Racer_Register RaceRegister
        {
            get { if (raceRegister == null) raceRegister = GetComponent<Racer_Register>(); return raceRegister; }
            set { raceRegister = value; }
        }
        public RGKCar_Setup CarSetup
        {
            get { if (carSetup == null) carSetup = GetComponent<RGKCar_Setup>(); return carSetup; }
        }
        public RGKCar_Engine CarEngine
        {
            get { if (carEngine == null) carEngine = GetComponent<RGKCar_Engine>(); return carEngine; }
        }
        /// <summary>The race's waypoints, in child order.</summary>
        public Transform[] waypoints
        {
            get
            {
                if ((waypointList == null || waypointList.Length == 0) && RaceManager != null && RaceManager.Waypoints != null)
                {
                    List<Transform> list = new List<Transform>();
                    foreach (Transform t in RaceManager.Waypoints.transform) list.Add(t);
                    waypointList = list.ToArray();
                }
                return waypointList ?? new Transform[0];
            }
        }

        public virtual void Start() { waypointList = null; }

        public virtual void Update() { }

        public void ShiftUp() { if (CarEngine != null) CarEngine.ShiftUp(); }
        public void ShiftDown() { if (CarEngine != null) CarEngine.ShiftDown(); }

        /// <summary>Puts the car back on the waypoint it last passed, facing along the track.</summary>
        public void RecoverCar()
        {
            Transform[] points = waypoints;
            int i = RaceRegister != null ? RaceRegister.GetCurrentDistancePointIndex() : 0;
            if (i >= 0 && i < points.Length)
            {
                transform.position = points[i].position;
                transform.rotation = points[i].rotation;
            }
            Rigidbody body = GetComponent<Rigidbody>();
            if (body != null) body.velocity = Vector3.zero;
            RecoverCount++;
        }
    }
}
