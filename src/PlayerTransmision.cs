/*
 * Sends the player to a target Coordinate. It spawns portal and particle effects, notifies the
 * target and unlocks the next portal. Unless the player is dead, it also zeroes speed, places the
 * player on the target and reports the arrival as complete.
 */
using UnityEngine;

public class PlayerTransmision : MonoBehaviour
{   
    Player player;
    bool transmiting = false;

    private void Awake()
    {
        player = GetComponent<Player>();
    }

    public void TransmitTo(Vector3 from, Coordinate to)
    {
        player.platformerController.lastIsOnGround = false;

        // The particles use the old position because the move happens only afterwards.
        PoolManager.Instance.GetPortal(to.transform.position);
        PoolManager.Instance.GetParticlesTransmit(transform.position);
        to.OnStartTransmition();
        Game.Instance.coordinateSystem.UnlockNextPortal();

        if(!player.isDie)
        {
			GetComponent<PlatformerController>().speedX = 0;
            GetComponent<PlatformerController>().speedY = 0;
			transform.position = to.transform.position;
			to.OnCompleteArrive();
		}else
		{
            Debug.Log("Murio transmitiendo");
		}
    }

    System.Collections.IEnumerator WaitingToAppear(Coordinate coordinate)
    {
        yield return new WaitForSeconds(0.15f);

		if (!player.isDie)
		{
			GetComponent<PlatformerController>().speedX = 0;
			GetComponent<PlatformerController>().speedY = 0;
			transform.position = coordinate.transform.position;
			coordinate.OnCompleteArrive();
            transmiting = false;
		}
		else
		{
            Debug.Log("Murio transmitiendo");
        }
	}
}
