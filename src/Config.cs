/*
 * Holds game settings in static fields behind instance properties, so every Config instance reads
 * and writes the same shared values.
 */
using UnityEngine;

public class Config {

    /// <summary>
    /// The static storage starts at false, 0 and 0f until something sets it, and values last only
    /// for the process because nothing here saves them.
    /// </summary>
    private static bool music;
    private static bool radio;

    private static bool autoBrake;
    private static bool automaticThrottle;
    private static bool accelerometer;
    private static int opponents;
    private static float sensibility;

    public bool Music { get { return music; } set { music = value; } }
    public bool Radio { get { return radio; } set { radio = value; } }
    
    public bool AutoBrake { get { return autoBrake; } set { autoBrake = value; } }
    public bool AutomaticThrottle { get { return automaticThrottle; } set { automaticThrottle = value; } }
    public bool Accelerometer { get { return accelerometer; } set { accelerometer = value; } }
    public float Sensibility { get { return sensibility; } set { sensibility = value; } }

    public int Opponents { get { return opponents; } set { opponents = value; } }
}
