/*
 * Holds an inspector-set list of Coordinate components.
 */
using System.Collections.Generic;
using UnityEngine;

public class CoordinateCollection : MonoBehaviour
{
    public List<Coordinate> coordinates;
}
