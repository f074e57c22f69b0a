/*
 * Tints a bot element's material toward white and raises its _Sat shader value by a beat strength,
 * relative to the values cached in Awake.
 */
using UnityEngine;

public class BotElement : MonoBehaviour
{
    float default_sat;
    Color default_col;
    int ShaderSatID;

    [HideInInspector]
    public float lastBeatFreq = 0.0f;

    private void Awake()
    {
        ShaderSatID = Shader.PropertyToID( "_Sat" );
        default_sat = renderer.material.GetFloat( ShaderSatID );
        default_col = renderer.material.color;
    }

    public void SetBeat( float freq )
    {
        renderer.material.color = Color.Lerp( default_col, Color.white, freq );
        // Saturation is offset without clamping, while Color.Lerp clamps freq to 0..1.
        renderer.material.SetFloat( ShaderSatID, default_sat + freq );
		lastBeatFreq = freq;
    }
}
