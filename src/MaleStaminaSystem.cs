/*
 * Limits sprinting. While the player both runs and walks, Update adds real time to runningTime,
 * starts breathing half a second before the limit and stops the run at the limit. RechargeStamina
 * restarts itself by name. While sprinting, it waits a frame and lowers the limit a little, down
 * to 4.5. Otherwise, it waits and then drains runningTime by 0.065 per tick.
 */
using UnityEngine;
using System.Collections;

public class MaleStaminaSystem : MonoBehaviour {

    private const float BREATHING = 6.5f;
    /// <summary>
    /// The limit starts at 6.5 s and loses 0.00025 per sprinting tick while above 4.5, so about
    /// 8000 ticks bring it to 4.5.
    /// </summary>
    private float RUNNING_STAMINA_LIMIT = 6.5f;
    private float STAMINA_RECOVERY_TIME = 1;

    public float runningTime;
    private vp_FPSPlayer fPSPlayer;
    private AudioSource breathingSource;
    private bool isbreathing;

    // Use this for initialization
    void Start()
    {
        isbreathing = false;
        fPSPlayer = gameObject.GetComponent<vp_FPSPlayer>();
        breathingSource = gameObject.AddComponent<AudioSource>();
        breathingSource.clip = Resources.Load("Sounds/Breathing 1") as AudioClip;
        runningTime = 0;
        StartCoroutine("RechargeStamina");
    }

    // Update is called once per frame
    void Update()
    {
        if (fPSPlayer.IsRuning && fPSPlayer.IsWalking)
        {
            runningTime += 1.0f * Time.deltaTime;

            // With a limit of 6.5, breathing starts once runningTime passes 6.0, and only once
            // until the flag is reset.
            if (runningTime > RUNNING_STAMINA_LIMIT - 0.5 && isbreathing == false)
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

        if(fPSPlayer.IsRuning && fPSPlayer.IsWalking) {
            yield return null;
            STAMINA_RECOVERY_TIME = 1;
            if(RUNNING_STAMINA_LIMIT > 4.5f) {
                RUNNING_STAMINA_LIMIT -= 0.00025f;
            }

        }else {
            
            // The first wait after a sprint is 1 s, then 0.05 s per tick, about 1.3 units drained
            // per second. A full 6.5 recovers in roughly 1 + 5 s.
            yield return new WaitForSeconds(STAMINA_RECOVERY_TIME);
            STAMINA_RECOVERY_TIME = 0.05f;
            fPSPlayer.IsRunningStaminOver = false;
            // Subtraction happens while runningTime is at least 0, so it can end slightly
            // negative, for example 0.03 becomes -0.035.
            if (runningTime >= 0)
            {
                runningTime -= 0.065f;
            } if (runningTime <= 0)
            {
                isbreathing = false;
            }
        }
        StopCoroutine("RechargeStamina");
        StartCoroutine("RechargeStamina");
    }
}
