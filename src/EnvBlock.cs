/*
 * Scales and tints each element of an environment block by a music frequency band, fading the
 * effect with z distance from the camera. It registers with UnityUpdateManager from Awake to
 * OnDestroy. Each time OnEnabled runs, it picks a random dim colour and band, and OnUpdate
 * recomputes every element from them.
 */
using UnityEngine;

public class EnvBlock : UnityUpdatableObject
{
    public Transform[] elements;

    int i;
    Color c;
    int freq;

    private void Awake()
    {
        UnityUpdateManager.Instance.Add( this );
    }

    private void OnDestroy()
    {
        UnityUpdateManager.Instance.Rem( this );
    }

    public override void OnEnabled()
    {
        c = new Color( Random.Range( 0.3f, 0.7f ), Random.Range( 0.3f, 0.7f ), Random.Range( 0.3f, 0.7f ), 0.0f );
        // Integer Random.Range excludes the upper bound, so freq is 0, 1 or 2; both 0 and 1 read
        // band 0 scaled by 1.2.
        freq = Random.Range( 0, 3 );
    }

    public override void OnUpdate( float dt )
    {
        float camera_z = Camera.main.transform.position.z;

        for ( i = 0; i < elements.Length; i++ )
        {
            float dist;
            float mult;

            if ( Gamelogic.instance.State == eGamelogicState.Menu )
            {
                dist = Mathf.Abs( camera_z - elements[i].transform.position.z - 30 );
                // mult stays 1 up to distance 50 and reaches 0 at 70; for example, dist 60 gives
                // (60-50)/20 = 0.5, so mult is 0.5.
                mult = 1.0f - Mathf.Clamp01( ( dist - 50 ) / 20.0f );
            }
            else
            {
                dist = Mathf.Abs( elements[i].transform.position.z - camera_z - 30 );
                mult = 1.0f - Mathf.Clamp01( ( dist - 50 ) / 20.0f );
            }

            float freqVal;

            if ( freq == 0 )
                freqVal = MusicAnalyzer.Instance.GetFreq( 0 ) * 1.2f;
            else if ( freq == 1 )
                freqVal = MusicAnalyzer.Instance.GetFreq( 0 ) * 1.2f;
            else
                freqVal = MusicAnalyzer.Instance.GetFreq( 4 );

            // The band value also fades linearly, reaching zero at distance 70.
            freqVal *= Mathf.Clamp01( 1.0f - dist / 70.0f );

            elements[i].localScale = new Vector3( 1, 1, freqVal * 0.15f * mult );
            c.a = freqVal * 0.4f;
            // The random colour is scaled by freqVal, so a silent band makes the element black and
            // transparent.
            elements[i].renderer.material.color = new Color( c.r * freqVal * 0.07f, c.g * freqVal * 0.07f, c.b * freqVal * 0.07f, c.a );
        }
    }
}
