/*
 * Builds a level from an XML description by feeding its tiles, actors and coordinates into the
 * Level's layers. Load picks the source: a Resources asset under GameLevels for game levels, the
 * test level string from TestEditorData when testing, or an XML file under StreamingAssets/Maps
 * otherwise. It then reads the tileset id, the solid tile list, every actor element and every
 * coords element. It returns true once all of them are processed.
 */
using System;
using UnityEngine;
using System.Xml;

public class LoadLevel : MonoBehaviour
{
    Level level;
    public bool isGameLevel;

    private void Awake()
    {
        level = GetComponent<Level>();
    }

    public bool Load(string fileName, bool isEditor, bool isTest)
    {
        Debug.Log("loading ... " + fileName);
        // Fetches Level again here, so Load does not depend on Awake having run.
        level = GetComponent<Level>();

        bool ret = false;

        XmlDocument xmlDoc1 = new XmlDocument(); 
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external resources referenced by the XML are not fetched.
        xmlDoc1.XmlResolver = null;
        xmlDoc.XmlResolver = null;
        var mapAsset = new TextAsset(); 

        string path = String.Empty;
        if(isGameLevel)
        {
            if(isTest)
            {
                path = String.Empty;
            }
            else
            {
                mapAsset = (TextAsset)Resources.Load("GameLevels/" + fileName); 
            }
            
        }
        else
        {
            // Editor maps are read from a path built from the data path and the file name, with
            // .xml appended.
            path = (Application.dataPath + "/StreamingAssets/Maps/" + fileName + ".xml");
        }
        
        try
        {
            if(isGameLevel)
            {
                if (isTest)
                {
                    xmlDoc.LoadXml(TestEditorData.Instance.testLevel);
                }
                else
                {
                    xmlDoc.LoadXml(mapAsset.text);
                }                
            }
            else
            {
                // The file is loaded into one document, and its markup is re-parsed into the
                // document that is read.
                xmlDoc1.Load(@path);
                xmlDoc.LoadXml(xmlDoc1.InnerXml);
            }  

            XmlNodeList lvlDataNode = xmlDoc.GetElementsByTagName("datalvl");
            XmlNodeList actorsNodes = xmlDoc.GetElementsByTagName("actor");
            XmlNodeList coordsNodes = xmlDoc.GetElementsByTagName("coords");

            // Only the first datalvl element and the first solid element are read.
            int idTileSet = int.Parse(lvlDataNode[0].Attributes["tileset"].Value);
            // The tileset attribute picks the tileset the tiles are drawn from.
            level.idTileset = idTileSet;

            XmlNodeList solidNodes = xmlDoc.GetElementsByTagName("solid");
            string tiles = solidNodes[0].Attributes["tiles"].Value;
            
            string[] tilesArray = tiles.Split(',');

            int tempTile = -1;
            int counter = 0;
            int cx, cy, ct = 0;
            DIRECTION dir = DIRECTION.LEFT;
            string cs = String.Empty;

            // The tiles string is read row by row: entry counter equals i * COLUMNS + j, so the
            // list must hold at least ROWS * COLUMNS comma-separated integers.
            for (int i = 0; i < Constants.ROWS; i++)
            {
                for (int j = 0; j < Constants.COLUMNS; j ++)
                {
                    tempTile = int.Parse(tilesArray[counter]);
                    // -1 marks an empty cell and is skipped, leaving the layer's initial -1 in
                    // place.
                    if (tempTile != -1)
                    {
                        level.layerSolid.PutTile(new IntVector2(i, j), tempTile);
                    }
                    counter++;
                }
            }

            //cargar actores
            for(int i = 0; i < actorsNodes.Count; i++)
            {
                cx = int.Parse(actorsNodes[i].Attributes["x"].Value);
                cy = int.Parse(actorsNodes[i].Attributes["y"].Value);
                dir = (DIRECTION)int.Parse(actorsNodes[i].Attributes["d"].Value);
                ct = int.Parse(actorsNodes[i].Attributes["t"].Value);

                // Missile bases and cannons carry a frequency f and a spawn flag spw, where only
                // the value 1 means true.
                if (ct == (int)TypeActors.BASE_MISSIL || ct == (int)TypeActors.CANON)
                {
                    float f = float.Parse(actorsNodes[i].Attributes["f"].Value);
                    bool spw = (int.Parse(actorsNodes[i].Attributes["spw"].Value) == 1) ? true : false;

                    // Actor positions come straight from the integer x and y attributes.
                    level.layerActor.PutTileMissile(new Vector3(cx, cy), ct, dir, f, spw, isEditor);
                }
                else if (ct == (int)TypeActors.MOVIBLE)
                {
                    int md = int.Parse(actorsNodes[i].Attributes["md"].Value);
                    int np = int.Parse(actorsNodes[i].Attributes["np"].Value);

                    // Elements without an fa attribute get an acceleration factor of 1.
                    int faccel = 1; //XML LEGACY SUPPORT
                    if (actorsNodes[i].Attributes["fa"] != null)
                    {
                        faccel = int.Parse(actorsNodes[i].Attributes["fa"].Value);
                    }

                    level.layerActor.PutTileMovible(new Vector3(cx, cy), ct, dir, np, md, faccel, isEditor);
                }
                else
                {
                    level.layerActor.PutTile(new Vector3(cx, cy), ct, dir, isEditor);
                }
            }

            for (int i = 0; i < coordsNodes.Count; i++)
            {
                cx = int.Parse(coordsNodes[i].Attributes["x"].Value);
                cy = int.Parse(coordsNodes[i].Attributes["y"].Value);
                cs = coordsNodes[i].Attributes["s"].Value;
                ct = int.Parse(coordsNodes[i].Attributes["t"].Value);

                // Each coordinate passes its s text and t type to the coords layer, which only
                // handles types 0 and 1.
                level.layerCoords.PutTile(new Vector3(cx, cy), cs, ct);
            }

            ret = true;
        }
        catch (System.IO.FileNotFoundException)
        {
            // Only a missing file is caught here and yields false; parse errors or absent
            // attributes throw to the caller.
            Debug.Log("no existe el archivo");
            ret = false;
        }

        return ret;
    }
}
