/*
 * Makes an object flash by switching its HSVColor between two adjustment vectors for a set time,
 * then restores the HSVColor's stored colour and calls an optional callback. StartBlink arms the
 * effect and Update drives it each frame. StopBlink ends it at once without calling the callback.
 */
using UnityEngine;

public class HSVBlink : MonoBehaviour
{

    [Header("Parameters")]
    public float _duration = 1f;
    public float _blink_time = 0.05f;
    public Vector4 Blink_Color_1 = new Vector4(0f, -1f, 1f, 0f);
    public Vector4 Blink_Color_2 = new Vector4(0f, 0f, 0f, 0f);
    Vector4 Original_Color = new Vector4(0f, 0f, 0f, 0f);
    public bool setInitialColor = true;

    public HSVColor hsvColor;

    int blinkColorIndex = 0;

    BlinkDelegate _callback;

    bool blinking = false;
    float counterToBlink = 0;

    bool activeEffect = false;

    float setDuration;

    private void Awake()
    {
        hsvColor = GetComponent<HSVColor>();
        setDuration = _duration;
    }

    public void StartBlink(BlinkDelegate callback = null)
    {
        StartBlink(setDuration, _blink_time, callback);
    }

    public void StartBlink(float d, float bt, BlinkDelegate callback = null)
    {
        if (!gameObject.activeSelf)
            return;

        // A null argument keeps the earlier callback, so that callback also fires at the end of
        // later blinks.
        if (callback != null)
            _callback = callback;

        hsvColor = GetComponent<HSVColor>();

        _duration = d;
        _blink_time = bt;

        // The colour restored at the end is the HSVColor's stored colour field, not the adjustment
        // applied at this moment.
        Original_Color = hsvColor.GetOriginalColor();

        blinking = true;
        counterToBlink = 0f;

        activeEffect = true;

    }



    void Update()
    {
        if (!activeEffect)
            return;

        if (blinking)
        {
            // _duration counts down the remaining time; parameterless StartBlink calls use the
            // inspector value kept at Awake.
            _duration -= Time.deltaTime;

            if (_duration > 0.0f)
            {
                // Blink!
                counterToBlink += Time.deltaTime;

                // Example: with _blink_time 0.05 and 0.02-second frames, the counter reads 0.02,
                // 0.04 and 0.06. The colour therefore switches every third frame, and the counter
                // restarts at zero without keeping the overshoot.
                if(counterToBlink > _blink_time)
                {
                    counterToBlink = 0;

                    // blinkColorIndex starts at 0, so the first switch applies Blink_Color_2. It
                    // is not reset between blinks.
                    if (blinkColorIndex == 1)
                    {
                        blinkColorIndex = 0;
                        hsvColor.SetColor(Blink_Color_1);

                    }
                    else
                    {
                        blinkColorIndex = 1;
                        hsvColor.SetColor(Blink_Color_2);
                        
                    }

                }
                
                
            }
            else
            {
                // activeEffect stays true. With blinking false, Update does nothing until
                // StartBlink runs again.
                counterToBlink = 0.0f;
                _duration = 0.0f;

                blinking = false;

                hsvColor.SetColor(Original_Color);

                if (_callback != null)
                    _callback();

            }
				
        }

    }

    public void StopBlink()
    {
        activeEffect = false;

        blinking = false;
        counterToBlink = 0f;
        _duration = 0.0f;

        blinking = false;

        hsvColor.SetColor(Original_Color);
    }
}
