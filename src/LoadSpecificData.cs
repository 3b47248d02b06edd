/*
 * At Start, finds the object named _RaceManager and moves the waypoint, spawn, checkpoint and
 * start point objects under this object's parent. It then assigns those objects to that
 * Race_Manager and also uses the start point as the finish point.
 */
using RacingGameKit;
using UnityEngine;

public class LoadSpecificData : MonoBehaviour {

    private Race_Manager raceManager;

    public GameObject wayPoints;
    public GameObject spawPoints;
    public GameObject checkPoints;
    public GameObject startPoint;

    // Use this for initialization
    void Start() {

        GameObject myObject = GameObject.Find("_RaceManager");
        raceManager = (Race_Manager)myObject.GetComponent(typeof(Race_Manager));
        if (raceManager == null) {
            Debug.Log("Racemanager not found!");
        }

        wayPoints.transform.parent = transform.parent;
        spawPoints.transform.parent = transform.parent;
        checkPoints.transform.parent = transform.parent;
        startPoint.transform.parent = transform.parent;

        raceManager.Waypoints = wayPoints;
        raceManager.SpawnPoints = spawPoints;
        raceManager.CheckPoints = checkPoints;
        raceManager.StartPoint = startPoint;
        // Start and finish share one object, so the race begins and ends at the same point.
        raceManager.FinishPoint = startPoint;
    }

}
