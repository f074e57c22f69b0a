/*
 * Play is a coroutine that fades the tint alpha in and then out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Flashes the wrong-tile indicator where a robot met the wrong colour.
/// </summary>
public class GameOverTile_anim : MonoBehaviour {

    public IEnumerator Play() {
        int ShaderTintID = Shader.PropertyToID("_TintColor");
        Color c = renderer.material.GetColor(ShaderTintID);
        c.a = 0;
        renderer.material.SetColor(ShaderTintID, c);
        // Steps of 0.05 per frame take about 20 frames each way.
        while(c.a < 1.0f) {
            c.a += 0.05f;
            renderer.material.SetColor(ShaderTintID, c);
            yield return 0;
        }

        while (c.a > 0.0f) {
            c.a -= 0.05f;
            renderer.material.SetColor(ShaderTintID, c);
            yield return 0;
        }

        // The fade-out loop ends at or below zero, so alpha is set to exactly 0.
        c.a = 0;
        renderer.material.SetColor(ShaderTintID, c);
    }
}
