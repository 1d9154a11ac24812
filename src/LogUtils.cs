/*
 * Writes prefixed warnings to the Unity console only when debug is true; with debug declared
 * false, both overloads do nothing.
 */
using System;
using UnityEngine;

public class LogUtils
{
	public const bool debug = false;

	public static void w(Exception e)
	{
        if (debug) Debug.LogWarning("TB: " + e.Message);
    }

    public static void w(string s)
    {
        if (debug) Debug.LogWarning("TB: " + s);
    }
}
