/*
 * Level-select door. Awake shows the lock sprite when the Coordinate on the same object has no
 * active portal, and ChangeLockStateSlot can change that later. CantExit plays the lock animation.
 * Arriving stores this slot's idLevel in Game and loads the level scene, where Game reads that
 * index.
 */
using UnityEngine;

public class LevelSlot : Door
{

    Coordinate coordinate;
    public int idLevel;
    public GameObject lockSprite;
    private void Awake()
    {
         coordinate= GetComponent<Coordinate>();
        // Locked means the portal is inactive, so the sprite's visibility is the inverse of
        // portalIsActive.
        ChangeLockStateSlot(!coordinate.portalIsActive);
    }

    public void ChangeLockStateSlot(bool state)
    {
        lockSprite.SetActive(state);
    }


    public void CantExit()
    {
        lockSprite.GetComponent<Animator>().SetTrigger("lock");

        
    }

    public override void OnArrive()
    {
        //carga el nivel

        Game.Instance.idPlanet = idLevel;
        SceneMan.Instance.GoToScene("lvl_base");

    }
}
