/*
 * Places and removes coordinate markers, each shown with two text labels on the canvas named
 * ConsoleCoords. Initialize must run first to set the container, an empty coordinate list and that
 * canvas. PutTile chooses a pooled marker by type and places both labels at the same world point.
 * It then binds them to the marker's Coordinate component, which RemoveTile later uses to despawn
 * all three.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LayerCoords : MonoBehaviour
{
    GameObject container;
    Level level;

    public List<Coordinate> coordinates;

    GameObject canvasCoordinates;

    public void Initialize(GameObject _container)
    {
        container = _container;
        level = GetComponent<Level>();
        coordinates = new List<Coordinate>();

        canvasCoordinates = GameObject.Find("ConsoleCoords");
    }

    public void PutTile(Vector3 worldPos, string codem,int type)
    {
        // Type 0 uses a plain coordinate marker and type 1 an exit door marker; any other type
        // creates nothing.
        if (type == 0)
        {
            GameObject coord = PoolManager.Instance.GetCoordinate(worldPos);
            GameObject tuTxt = PoolManager.Instance.GetCoordinateUI();
            GameObject tuTxtOver = PoolManager.Instance.GetCoordinateUIOver();

            // SetParent with worldPositionStays false adopts the canvas space first; the world
            // position is then set explicitly.
            tuTxt.transform.SetParent(canvasCoordinates.transform, false);
            tuTxt.transform.position = worldPos;

            tuTxtOver.transform.SetParent(canvasCoordinates.transform, false);
            tuTxtOver.transform.position = worldPos;

            coord.GetComponent<Coordinate>().SetData(tuTxt.GetComponent<Text>(), tuTxtOver.GetComponent<Text>(), codem, type);
            coord.transform.parent = container.transform;

            coordinates.Add(coord.GetComponent<Coordinate>());
        }
        else if (type == 1)
        {
            GameObject coord = PoolManager.Instance.GetCoordinateExitDoor(worldPos);
            GameObject tuTxt = PoolManager.Instance.GetCoordinateUI();
            GameObject tuTxtOver = PoolManager.Instance.GetCoordinateUIOver();

            tuTxt.transform.SetParent(canvasCoordinates.transform, false);
            tuTxt.transform.position = worldPos;

            tuTxtOver.transform.SetParent(canvasCoordinates.transform, false);
            tuTxtOver.transform.position = worldPos;

            coord.GetComponent<Coordinate>().SetData(tuTxt.GetComponent<Text>(), tuTxtOver.GetComponent<Text>(), codem, type);
            coord.transform.parent = container.transform;

            coordinates.Add(coord.GetComponent<Coordinate>());
        }
    }

    public void RemoveTile(Coordinate coordinate)
    {
        // Despawns both text labels and the marker.
        TrashMan.despawn(coordinate.text.gameObject);
        TrashMan.despawn(coordinate.textOver.gameObject);
        TrashMan.despawn(coordinate.gameObject);
        // Also drops the coordinate from the tracked list.
        coordinates.Remove(coordinate);
    }
}
