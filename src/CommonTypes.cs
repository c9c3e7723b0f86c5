/*
 * Declares a parameterless callback delegate plus enums for launch zones and log levels.
 */
using UnityEngine;

public delegate void CommonFunc();

public enum HSPLaunchingZoneType
{
    ALPHA_KR,
    ALPHA_JP,
    REAL_KR,
    KAKAOGAME,
    REAL_JP,
    REAL_US,
    REAL_TOAST,
}


public enum HSPLogLevelType
{
    NONE,
    LOW,
    MIDDLE,
    HIGH,
}
