/// <summary>
/// Shakes the camera's object through ShakeObject.
/// </summary>
public class CameraShakeV2 : ShakeObject
{
    public void ShakeCamera(float duration, float magnitude)
    {
        Shake(duration, magnitude, null);
    }
}
