/*
 * Writes a four-component vector to the renderer's _HSVAAdjust shader property through a
 * MaterialPropertyBlock, and applies the inspector colour at Awake.
 */
using UnityEngine;

public class HSVColor : MonoBehaviour
{

    Renderer _renderer;
    MaterialPropertyBlock _propBlock;

    public Vector4 color = new Vector4(0f, 0f, 0f, 0f);

    private void Awake()
    {
        _renderer = GetComponent<Renderer>();
        _propBlock = new MaterialPropertyBlock();

        SetColor(color);
    }

    public void SetColor(Vector4 color)
    {
        // Lets SetColor work when it is called before this component's Awake has run.
        if (_renderer == null)
        {
            _renderer = GetComponent<Renderer>();
            _propBlock = new MaterialPropertyBlock();
        }

        // Reading the block first keeps any other per-renderer properties already stored in it.
        _renderer.GetPropertyBlock(_propBlock);
        _propBlock.SetVector("_HSVAAdjust", color);
        _renderer.SetPropertyBlock(_propBlock);
    }

    public Vector4 GetOriginalColor()
    {
        return color;
    }
}
