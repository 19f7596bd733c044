/*
 * Writes the editor's level as XML. The document has a root element named after the level, a
 * datalvl element with the tileset index and a solid element with every tile, then one actor
 * element per actor and one coords element per coordinate. Save writes this document to a file in
 * the Maps folder. SaveTest builds the same document in memory and hands the text to
 * TestEditorData for a test run. Both read the Level component fetched in Start.
 */
using UnityEngine;
using System.Xml;
using System.IO;

public class SaveLevel : MonoBehaviour {

    /// <summary>
    /// Fetched in Start from the same GameObject, so Save and SaveTest need Start to have run
    /// first.
    /// </summary>
    Level level;

    void Start() {
        level = GetComponent<Level>();
    }

    public void SaveTest() {
        // The XML goes into a StringWriter instead of a file, so the test level is never written
        // to disk.
        using (StringWriter swriter = new StringWriter()) {

            using (XmlWriter writer = XmlWriter.Create(swriter)) {

                writer.WriteStartDocument();
                // levelName becomes the element name, encoded so that spaces or a leading digit
                // still make a valid XML name; LoadLevel does not read it.
                writer.WriteStartElement(XmlConvert.EncodeLocalName(level.levelName));

                writer.WriteStartElement("datalvl");
                writer.WriteAttributeString("tileset", level.idTileset.ToString());
                writer.WriteEndElement();

                // Tiles are listed row by row, each followed by a comma. With 2 rows and 3 columns
                // the order is [0,0],[0,1],[0,2],[1,0],[1,1],[1,2], and the text ends with a
                // trailing comma.
                string dataTile = string.Empty;
                for (int i = 0; i < Constants.ROWS; i++) {
                    for (int j = 0; j < Constants.COLUMNS; j++) {
                        dataTile += level.layerSolid.tiles[i, j].ToString() + ",";
                    }
                }

                writer.WriteStartElement("solid");
                writer.WriteAttributeString("tiles", dataTile);
                writer.WriteEndElement();

                // Each actor writes its base position, its direction as an integer and its type
                // id. Missile bases and cannons add timeToShot and a spawn flag of 1 or 0, and
                // movibles add their movement direction and distance.
                for (int i = 0; i < level.layerActor.actors.Count; i++) {
                    Actor actor = level.layerActor.actors[i].GetComponent<Actor>();

                    writer.WriteStartElement("actor");
                    // The position comes from basePos rather than the transform, unlike the coords
                    // elements below.
                    writer.WriteAttributeString("x", level.layerActor.actors[i].GetComponent<Actor>().basePos.x.ToString());
                    writer.WriteAttributeString("y", level.layerActor.actors[i].GetComponent<Actor>().basePos.y.ToString());
                    writer.WriteAttributeString("d", ((int)actor.currentDirection).ToString());
                    writer.WriteAttributeString("t", actor.idActor.ToString());
                    // These extra attributes need the matching MissilBase or Movible component on
                    // the actor; without it GetComponent returns null and the write throws.
                    if (actor.idActor == (int)TypeActors.BASE_MISSIL
                      || actor.idActor == (int)TypeActors.CANON) {
                        writer.WriteAttributeString("f", actor.GetComponent<MissilBase>().timeToShot.ToString());
                        writer.WriteAttributeString("spw", actor.GetComponent<MissilBase>().shotOnSpawn ? "1" : "0");
                    }
                    if (actor.idActor == (int)TypeActors.MOVIBLE) {
                        writer.WriteAttributeString("md", actor.GetComponent<Movible>().directionMovement.ToString());
                        writer.WriteAttributeString("np", actor.GetComponent<Movible>().numPixels.ToString());
                    }
                    writer.WriteEndElement();
                }

                // Coordinates store their world position rather than a grid cell, together with
                // their value string and type.
                for (int i = 0; i < level.layerCoords.coordinates.Count; i++) {
                    writer.WriteStartElement("coords");
                    writer.WriteAttributeString("x", level.layerCoords.coordinates[i].transform.position.x.ToString());
                    writer.WriteAttributeString("y", level.layerCoords.coordinates[i].transform.position.y.ToString());
                    writer.WriteAttributeString("s", level.layerCoords.coordinates[i].value);
                    writer.WriteAttributeString("t", level.layerCoords.coordinates[i].type.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
            // The text is read only after the inner using has disposed the XmlWriter, which
            // flushes its buffered output; reading it inside that block could return an incomplete
            // document.
            TestEditorData.Instance.testLevel = swriter.ToString();
        }
    }

    public void Save() {
        string path = string.Empty;
        // Writes the map under the level's name, where LoadLevel reads it, replacing an earlier
        // save of that name.
        path = Application.dataPath + "/StreamingAssets/Maps/" + level.levelName + ".xml";

        // XmlWriter.Create opens the file itself and the using block closes it. The Maps folder
        // must already exist, because the directories in the path are not created.
        using (XmlWriter writer = XmlWriter.Create(path)) {

            writer.WriteStartDocument();
            writer.WriteStartElement(XmlConvert.EncodeLocalName(level.levelName));

            writer.WriteStartElement("datalvl");
            writer.WriteAttributeString("tileset", level.idTileset.ToString());
            writer.WriteEndElement();

            string dataTile = string.Empty;
            for (int i = 0; i < Constants.ROWS; i++) {
                for (int j = 0; j < Constants.COLUMNS; j++) {
                    dataTile += level.layerSolid.tiles[i, j].ToString() + ",";
                }
            }

            writer.WriteStartElement("solid");
            writer.WriteAttributeString("tiles", dataTile);
            writer.WriteEndElement();

            // These are the same per-actor attributes as in SaveTest, so a saved file and a test
            // run describe a level in the same way.
            for (int i = 0; i < level.layerActor.actors.Count; i++) {
                Actor actor = level.layerActor.actors[i].GetComponent<Actor>();

                writer.WriteStartElement("actor");
                writer.WriteAttributeString("x", level.layerActor.actors[i].GetComponent<Actor>().basePos.x.ToString());
                writer.WriteAttributeString("y", level.layerActor.actors[i].GetComponent<Actor>().basePos.y.ToString());
                writer.WriteAttributeString("d", ((int)actor.currentDirection).ToString());
                writer.WriteAttributeString("t", actor.idActor.ToString());
                if (actor.idActor ==  (int)TypeActors.BASE_MISSIL
                  || actor.idActor == (int)TypeActors.CANON) {
                    writer.WriteAttributeString("f", actor.GetComponent<MissilBase>().timeToShot.ToString());
                    writer.WriteAttributeString("spw", actor.GetComponent<MissilBase>().shotOnSpawn ? "1": "0");
                }
                if (actor.idActor == (int)TypeActors.MOVIBLE) {
                    writer.WriteAttributeString("md", actor.GetComponent<Movible>().directionMovement.ToString());
                    writer.WriteAttributeString("np", actor.GetComponent<Movible>().numPixels.ToString());
                }
                writer.WriteEndElement();
            }

            for (int i = 0; i < level.layerCoords.coordinates.Count; i++) {
                writer.WriteStartElement("coords");
                writer.WriteAttributeString("x", level.layerCoords.coordinates[i].transform.position.x.ToString());
                writer.WriteAttributeString("y", level.layerCoords.coordinates[i].transform.position.y.ToString());
                writer.WriteAttributeString("s", level.layerCoords.coordinates[i].value);
                writer.WriteAttributeString("t", level.layerCoords.coordinates[i].type.ToString());
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
        }
    }
}
