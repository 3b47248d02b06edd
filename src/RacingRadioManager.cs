/*
 * Lays a row of marker objects along a closed spline through numbered waypoints, drops each onto
 * the ground with a downward sphere cast, and turns each to match a nearby waypoint. It then
 * merges them into one mesh on this object. Each frame after that, the mesh colour is blended from
 * the soft-brake speed of a waypoint a few distance points ahead of the racer. SetRacingRadio
 * builds everything and sets isReady, so Update changes nothing until it has run. The object needs
 * a SplineInterpolator, a MeshFilter and a MeshRenderer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RacingGameKit;
using RacingGameKit.Helpers;
using RacingGameKit.RGKCar;

public class RacingRadioManager : MonoBehaviour 
{   

    /// <summary>
    /// Template copied at each spline sample, then destroyed in SetRacingRadio.
    /// </summary>
    public GameObject racingRadioItem;
    public float GroundOffset = 0.02f;
    public float speedFrom;
    public float speedTo = 280f;
    public Color colorFrom = Color.red;
    public Color colorTo = Color.cyan;
    public int resolution= 1024;
    public float scale = 2f;
    /// <summary>
    /// How many distance points ahead of the racer's current one the colour is taken from.
    /// </summary>
    public int previusIndexToRender = 4;

    [Serializable]
	private class SurfaceProperties 
    {
		public Vector3 Position = Vector3.zero;
		public Vector3 Normal = Vector3.zero;
	}
    
    /// <summary>
    /// Total spline time; waypoints are spaced evenly over it.
    /// </summary>
    private float Duration = 1f;
    private float ColliRadius = 0.2f;

    private bool isReady = false;

    /// <summary>
    /// Waypoint transforms sorted by numeric name, used by Update and ConfigureNode.
    /// </summary>
    private Transform[] transforms;

    public void SetRacingRadio(GameObject waypointManager)
    {
        if (GameManager.Configuration.Radio && !isReady)
        {
            int i;
            // The loop samples resolution - 2 points; with 1024 that gives 1022 items at times 0,
            // 1/1022, … 1021/1022.
            int resolutionSafe = resolution - 2;
            transforms = GetTransforms(waypointManager);
            SplineInterpolator interp = this.GetComponent(typeof(SplineInterpolator)) as SplineInterpolator;
            SetupSplineInterpolator(interp, transforms);
            interp.StartInterpolation(null, false, eWrapMode.ONCE);
            for (i = 0; i <= resolutionSafe - 1; i++)
            {
                float currTime = i * Duration / resolutionSafe;
                Vector3 calculatedPos = interp.GetHermiteAtTime(currTime);
                // Casts straight down at most 1 unit; on a miss the item stays at the spline
                // point, since minDistance is 0.
                SurfaceProperties Properties = this.CastToCollider(0, calculatedPos, new Vector3(0, -1, 0), 0, 1);
                GameObject item = Instantiate(racingRadioItem, Properties.Position, Quaternion.identity) as GameObject;
                item.transform.parent = transform;

            }
            interp.enabled = false;
            // Each child is turned using the following child; after the loop i is the last child
            // index, which is paired with child 1.
            for (i = 0; i < transform.childCount - 1; i++)
            {
                ConfigureNode(transform.GetChild(i), transform.GetChild(i + 1));
            }
            ConfigureNode(transform.GetChild(i), transform.GetChild(1));
        }
        // After the template is removed, the children are merged into one mesh, and isReady makes
        // any later call skip building.
        Destroy(racingRadioItem);
        Combine();
        isReady = true;
    }

    // Setup the track from an existing waypoint system
    Transform[] GetTransforms(GameObject WaypointContainer)
    {
        if (WaypointContainer != null)
        {
            // GetComponentsInChildren includes the container's own Transform, which is removed
            // before sorting.
            List<Component> components = new List<Component>(WaypointContainer.GetComponentsInChildren(typeof(Transform)));
            List<Transform> transforms = new List<Transform>();
            foreach (Component comp in components)
            {
                transforms.Add(comp as Transform);
            }
            transforms.Remove(WaypointContainer.gameObject.transform);
            // Names must parse as integers (Convert.ToInt32 throws otherwise); sorting is numeric,
            // so "10" follows "9".
            transforms.Sort((x, y) => { return Convert.ToInt32(x.name).CompareTo(Convert.ToInt32(y.name)); });

            return transforms.ToArray();
        }
        else
        {
            List<Transform> transforms = new List<Transform>();
            return transforms.ToArray();
        }
    }

    private void SetupSplineInterpolator(SplineInterpolator interp, Transform[] trans)
    {
        //set up the interpolator
        interp.Reset();

        // For example, 20 waypoints give 0.05 each, at times 0 to 0.95; after the loop j equals
        // 20, so totalTime is 1.
        float timePerWaypoint = Duration / trans.Length;

        int j;
        for (j = 0; j < trans.Length; j++)
        {

            interp.AddPoint(trans[j].position, trans[j].rotation, timePerWaypoint * j, new Vector2(0, 1));
        }
        float totalTime = timePerWaypoint * j;

        //use "auto close" mode, so that it interpolates the last back into the first      
        interp.SetAutoCloseMode(totalTime);

    }


    // Update is called once per frame
    void Update() {

        if (GameManager.Configuration.Radio && isReady)
        {
            var iPointToRender = HudManager.racer_Register.GetCurrentDistancePointIndex();
            iPointToRender = iPointToRender + previusIndexToRender;
            // Wraps past the end, e.g. with length 100, index 97 + 4 = 101 becomes 101 - 99 = 2.
            if (iPointToRender >= HudManager.racer_Register.GetDistanceArrayLenght() - 1)
            {
                iPointToRender = iPointToRender - (HudManager.racer_Register.GetDistanceArrayLenght() - 1);
            }

            // InverseLerp clamps to 0..1, so speeds at or below speedFrom give colorFrom and at or
            // above speedTo give colorTo.
            var p = Mathf.InverseLerp(speedFrom, speedTo, transforms[iPointToRender].GetComponent<WayPointItem>().SoftBrakeSpeed);

            this.GetComponent<MeshRenderer>().material.SetColor("_Color", Color.Lerp(colorFrom, colorTo, p));
        }
        
        
    }

    private void Combine()
    {
 
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        int i = 0;
        while (i < meshFilters.Length)
        {
            combine[i].mesh = meshFilters[i].sharedMesh;
            // World matrices are baked into the combined mesh.
            combine[i].transform = meshFilters[i].transform.localToWorldMatrix; meshFilters[i].gameObject.SetActive(false);
            i++;
        }
               
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
        transform.gameObject.SetActive(true);

        i = 0;
        while (i < meshFilters.Length)
        {
            // Only the children are still inactive here, so this object survives.
            if (!meshFilters[i].gameObject.activeSelf)
            {
                Destroy(meshFilters[i].gameObject);
            }
            i++;
        }
    }

    private void ConfigureNode(Transform node, Transform nextNode)
    {
        int id = FindNearestWayPoint(node.position, transforms);
        // Scales the node, copies the chosen waypoint's rotation, tips it 90° about local x, then
        // moves it GroundOffset along its rotated local z.
        node.localScale = new Vector3(scale, scale, scale);
        node.rotation = transforms[id].transform.rotation;
        node.Rotate(new Vector3(1, 0, 0), 90);
        node.Translate(new Vector3(0, 0, GroundOffset));

    }

    SurfaceProperties CastToCollider(float GroundOffset, Vector3 fromPos, Vector3 forward, float minDistance, float maxDistance)
    {
        // Defaults on a miss: the start position and an upward normal.
        Vector3 endPos = fromPos;
        Vector3 normal = new Vector3(0, 1, 0);

        RaycastHit hit;

        Ray ray = new Ray(fromPos, forward);

        bool success = false;
        // A maxDistance of 0 or less casts without a length limit.
        if (maxDistance > 0)
        {
            success = Physics.SphereCast(ray, ColliRadius, out hit, maxDistance);
        }
        else
        {
            success = Physics.SphereCast(ray, ColliRadius, out hit);
        }

        if (success)
        {
            endPos = hit.point;
            normal = hit.normal;
        }
        else if (minDistance > 0)
        {
            // With no hit and a positive minDistance, steps that far along forward and lifts by
            // GroundOffset.
            endPos = fromPos + (forward.normalized * minDistance);
            endPos += Vector3.up.normalized * GroundOffset;
        }

        return new SurfaceProperties { Position = endPos, Normal = normal };
    }

    private int FindNearestWayPoint(Vector3 position, Transform[] waypoints)
    {
        float minDistance = Vector3.Distance(waypoints[0].position, position);
        int finalPoint = 0;
        for (int i = 0; i < waypoints.Length; i++)
        {
            // A strict comparison keeps the earlier waypoint on ties.
            if (Vector3.Distance(waypoints[i].position, position) < minDistance)
            {
                minDistance = Vector3.Distance(waypoints[i].position, position);
                // Stores the waypoint's name parsed as an integer, not the loop index.
                finalPoint = int.Parse(waypoints[i].name); 
            }
        }
        // Returns the waypoint after the nearest one, wrapping to 0; with 20 waypoints, 19 becomes
        // 20 and then 0.
        finalPoint = finalPoint + 1;

        if (finalPoint >= waypoints.Length)
        {
            finalPoint = 0;
        }

        return finalPoint;
    }

}
