/*
 * Limits sprinting for a player that carries vp_FPSPlayer. Update adds to runningTime while the
 * player runs, starts a breathing sound half a second before the limit and stops the run at the
 * limit. RechargeStamina loops for the object's life, draining runningTime when the player is not
 * running and slowly lowering the limit while running.
 */
using UnityEngine;
using System.Collections;

public class FemaleStaminaSystem : MonoBehaviour
{
    private const float BREATHING = 6.5f;
    private float RUNNING_STAMINA_LIMIT = 6.5f;
    private float STAMINA_RECOVERY_TIME = 1f;
    public float runningTime;

    private vp_FPSPlayer fPSPlayer;
    private AudioSource breathingSource;
    private bool isbreathing;

    void Start()
    {
        isbreathing = false;
        fPSPlayer = this.gameObject.GetComponent<vp_FPSPlayer>();
        breathingSource = this.gameObject.AddComponent<AudioSource>();
        breathingSource.clip = Resources.Load("Sounds/Breathing 2") as AudioClip;
        this.runningTime = 0;
        StartCoroutine("RechargeStamina");
    }

    void Update()
    {
        if ((fPSPlayer.IsRuning && fPSPlayer.IsWalking))
        {

            runningTime += (1 * Time.deltaTime);
            // isbreathing makes the clip start once per exhaustion; it clears only when
            // runningTime drains to zero.
            if (runningTime > RUNNING_STAMINA_LIMIT - .5 && !isbreathing)
            {
                isbreathing = true;
                breathingSource.Play();
            }
            if (runningTime > RUNNING_STAMINA_LIMIT)
            {
                fPSPlayer.StopRunning();
            }
        }
    }

    IEnumerator RechargeStamina()
    {

        if (fPSPlayer.IsRuning && fPSPlayer.IsWalking)
        {
            yield return (null);
            STAMINA_RECOVERY_TIME = 1f;
            if (RUNNING_STAMINA_LIMIT > 4.5f)
            {
                // Runs once per frame while running and stops near 4.5: falling from 6.5 takes
                // 8000 running frames.
                RUNNING_STAMINA_LIMIT -= .00025f;
            }
        }
        else
        {
            // The first pause after running is 1 s, then ticks come every 0.05 s, each taking
            // 0.065 off, so 6.5 drains in about 5 s.
            yield return new WaitForSeconds(STAMINA_RECOVERY_TIME);
            STAMINA_RECOVERY_TIME = .05f;
            fPSPlayer.IsRunningStaminOver = false;
            if (runningTime >= 0)
                runningTime -= .065f;

            if (runningTime <= 0)
            {
                isbreathing = false;
            }

        }
        StopCoroutine("RechargeStamina");
        StartCoroutine("RechargeStamina");
    }
}
