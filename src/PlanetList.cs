/*
 * Asset listing the planets in order; Game uses list positions as planet ids and the last index as
 * the ending.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetList : ScriptableObject
{
    public List<Planet> planets;




}
