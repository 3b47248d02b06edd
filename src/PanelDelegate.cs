/*
 * Declares a parameterless void callback type with the same shape as BottomBarDelegate.
 */
using UnityEngine;

public delegate void PanelDelegate();
