using UnityEngine;

public class ShakeObject : MonoBehaviour
{

    public OnCompleteShakeObject callback;

    public Vector3 initialPos;

    public bool shaking = false;

    float _elapsed = 0.0f;
    float _duration = 0.0f;
    float _magnitude = 0.0f;
    Vector3 originalPosT;

    void Start()
    {
        initialPos = transform.position;
    }

    void Update()
    {

        if (!shaking) return;

        if (_elapsed < _duration)
        {

            _elapsed += Time.deltaTime;

            float percentComplete = _elapsed / _duration;
            // The damper is 1 for the first 75% of the time, then drops linearly to 0; at 87.5% it
            // is 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            // map value to [-1, 1]
            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= _magnitude * damper;
            y *= _magnitude * damper;

            transform.position = new Vector3(originalPosT.x + x, originalPosT.y + y, originalPosT.z);

        }
        else
        {
			StopShake();
        }

    }

    public void StopShake()
	{
        shaking = false;
        transform.position = originalPosT;

        if (callback != null)
            callback();
    }

    /// <summary>
    /// A shake of equal magnitude extends the current one; a stronger one restarts it; a weaker one
    /// changes nothing but the callback.
    /// </summary>
    public void Shake(float duration, float magnitude, OnCompleteShakeObject _callback)
    {
        callback = _callback;

        // The rest point is taken only when no shake runs, so a call during a shake keeps it.
        if (!shaking)
            initialPos = transform.position;

        Vector3 originalPos = initialPos;

        originalPosT = originalPos;

        if (shaking)
        {

            if (_magnitude > 0 && magnitude == _magnitude)
            {
                _duration += duration;
            }

            if (_magnitude > 0 && magnitude > _magnitude)
            {
                _elapsed = 0.0f;
                _magnitude = magnitude;
                _duration = duration;
            }

        }
        else
        {
            shaking = true;
            _elapsed = 0.0f;
            _duration = duration;
            _magnitude = magnitude;
        }
    }
}
