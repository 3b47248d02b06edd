// Stand-in for the racing asset's race camera (RacingGameKit.Race_Camera): keeps its target and which
// view is chosen; it renders nothing.
using UnityEngine;

namespace RacingGameKit
{
    public class Race_Camera : MonoBehaviour
    {
        /// <summary>A child of the followed car (Race_Manager sets the player's car at StartCountdown).</summary>
        public Transform TargetVehicle;
        public int CameraCount = 3;
        public int CurrentCamera;
        /// <summary>The frame of the last ShowBackView call.</summary>
        public int BackViewFrame = -1;

        public bool IsBackView { get { return BackViewFrame == Time.frameCount; } }

        /// <summary>Looks back for this frame.</summary>
        public void ShowBackView() { BackViewFrame = Time.frameCount; }

        public void ChangeCamera() { CurrentCamera = (CurrentCamera + 1) % Mathf.Max(1, CameraCount); }
    }
}
