// Stand-in for the racing asset's track objects (RacingGameKit.WayPointManager, WayPointItem,
// StartPointItem, SpawnPointManager): markers holding their settings, nothing more.
using UnityEngine;

namespace RacingGameKit
{
    /// <summary>Parent of the waypoints, which are its children in order.</summary>
    public class WayPointManager : MonoBehaviour
    {
        public bool CloseSpline;
    }

    public class WayPointItem : MonoBehaviour
    {
        public float SoftBrakeSpeed;
        public float HardBrakeSpeed;
        public bool SeperatedWiders;
        public float LeftWide;
        public float RightWide;
    }

    public class StartPointItem : MonoBehaviour { }

    /// <summary>Parent of the spawn points: child i is grid position i + 1.</summary>
    public class SpawnPointManager : MonoBehaviour { }
}
