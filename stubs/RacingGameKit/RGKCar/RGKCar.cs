// Stand-in for the racing asset's car parts (RacingGameKit.RGKCar: RGKCar_Engine, RGKCar_Setup,
// RGKCar_Wheel): plain values, no physics. Speed, rpm and gear are what the host sets.
using System;
using UnityEngine;

namespace RacingGameKit.RGKCar
{
    public class RGKCar_Engine : MonoBehaviour
    {
        /// <summary>Gearbox index: 0 reverse, 1 neutral, 2 first gear, and so on.</summary>
        public int CurrentGear = 1;
        public int ForwardGears = 6;
        public float RPM;
        public float SpeedAsKM;

        /// <summary>The gear as shown: -1 reverse, 0 neutral, 1 first...</summary>
        public int Gear { get { return CurrentGear - 1; } }

        public void ShiftUp() { CurrentGear = Math.Min(CurrentGear + 1, ForwardGears + 1); }
        public void ShiftDown() { CurrentGear = Math.Max(CurrentGear - 1, 0); }
    }

    [Serializable]
    public class RGKCar_EngineData
    {
        public bool Automatic = true;
        public float EngineMaxPowerKw = 300f;
    }

    [Serializable]
    public class RGKCar_WheelData
    {
        public float MaxSteeringAngle = 10f;
    }

    public class RGKCar_Setup : MonoBehaviour
    {
        public RGKCar_EngineData EngineData = new RGKCar_EngineData();
        public RGKCar_WheelData WheelData = new RGKCar_WheelData();
    }

    public class RGKCar_Wheel : MonoBehaviour
    {
        public float maxSteeringAngle = 10f;
    }
}
