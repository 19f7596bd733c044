/*
 * Serializable speaker name and lines, shown in the inspector as multi-line text areas.
 */
using System;
using UnityEngine;

[Serializable]
public class Dialogue
{
    public string name;

    [TextArea(3, 10)]
    public string[] sentences;
}
