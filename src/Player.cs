/*
 * Initialize resets speeds and shows the player. Kill runs once per life: it puts the console into
 * game over, hides the sprite, spawns an explosion, counts a death and shakes the camera. After
 * 0.8 seconds it deactivates the object, notifies the game and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Player : MonoBehaviour
{

    [HideInInspector]
    public PlayerTransmision transmision;
    public bool isDie = false;
    public PlatformerController platformerController;

    private void Awake()
    {
        transmision = GetComponent<PlayerTransmision>();
        platformerController = GetComponent<PlatformerController>();
    }

    public void Initialize()
    {
        platformerController.offsetX = 0;
        platformerController.speedX = 0;
        platformerController.speedY = 0;

        gameObject.SetActive(true);
        // Cancels a pending death coroutine, so that a reset during the 0.8-second wait is not
        // followed by deactivation.
        StopAllCoroutines();

        isDie = false;

        GetComponent<SpriteRenderer>().enabled = true;

        
    }


    public void ActivePower()
    {
        GetComponent<Animator>().SetBool("noPower", false);
    }

    public void DeactivePower()
    {
        GetComponent<Animator>().SetBool("noPower", true);
    }

    public void ToogleHazardDetection(bool hazardDetection)
    {
        GetComponent<HazardDetection>().enabled = hazardDetection;
    }

    public void Kill()
    {
        // isDie stays true until Initialize clears it, so any hit after the first is ignored.
        if (!isDie)
        {
            Game.Instance.coordinateSystem.GetComponent<UserInput>().OnGameOver();

            isDie = true;
            StartCoroutine(WaitingToEndDieAnimation());

            PoolManager.Instance.GetExplosion(transform.position + Vector3.down * 4);

            GetComponent<SpriteRenderer>().enabled = false;

            DataManager.Instance.AddOneDie();
            
            PixelCamera.Instance.GetComponent<CameraShakeV2>().ShakeCamera(1.0f, 1f);

        }
    }
		
	IEnumerator WaitingToEndDieAnimation()
	{
        yield return new WaitForSeconds(0.8f);

        gameObject.SetActive(false);

        Game.Instance.OnPlayerDie();

        AudioManager.Instance.PlaySFX(15);
    }
}
