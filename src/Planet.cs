/*
 * Serializable data pairing a planet's name with a flag marking boss planets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[Serializable]
public class Planet
{
    public string planetName;
    public bool isBoss;
}
