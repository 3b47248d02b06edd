/*
 * Declares a parameterless void callback type; any matching method can be assigned or combined.
 */
using UnityEngine;

public delegate void BottomBarDelegate();
