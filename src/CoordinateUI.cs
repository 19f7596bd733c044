/*
 * Holds a reference to a UI Text named over.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoordinateUI : MonoBehaviour
{
    public Text over;
}
