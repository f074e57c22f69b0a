/*
 * Moves the camera between a fixed menu pose and an in-game pose. SetMenu snaps to the menu pose
 * at once and stops any running blend. SetIngame records the current pose and starts a blend that
 * Update advances over two seconds.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    Transform tr;

    int state = 0;
    Vector3 pos_from, pos_to;
    Quaternion rot_from, rot_to;
    /// <summary>
    /// -1 means no blend is running, and 0..1 is blend progress.
    /// </summary>
    float anim_t = -1.0f;

    private void Awake()
    {
        tr = transform;
    }

    public void SetMenu()
    {
        state = 1;
        anim_t = -1.0f;
        tr.localPosition = new Vector3( 0.0f, 4.0f, 10.0f );
        tr.rotation = Quaternion.Euler( 0.0f, 180.0f, 0.0f );
    }

    public void SetIngame()
    {
        state = 2;
        anim_t = 0.0f;
        pos_from = tr.localPosition;
        rot_from = tr.localRotation;
        pos_to = new Vector3( 0.0f, 6.0f, -8.3f );
        rot_to = Quaternion.Euler( 20.0f, 0.0f, 0.0f );
    }

    void Update()
    {
        if ( anim_t >= 0.0f )
        {
            anim_t += Time.deltaTime * 0.5f;
            if ( anim_t >= 1.0f ) anim_t = 1.0f;

            tr.localRotation = Quaternion.Slerp( rot_from, rot_to, anim_t );

            float w = 0.0f;
            // w rises from 0 to 1 at the midpoint and falls back to 0; for example, anim_t 0.25
            // gives 0.5. This swings the camera out on an arc of up to 40 units that vanishes at
            // both ends.
            if ( state == 2 ) w = ( 1.0f - Mathf.Clamp01( Mathf.Abs( anim_t - 0.5f ) ) * 2.0f );
            tr.localPosition = Quaternion.Euler( 0.0f, anim_t * 170.0f, 0.0f ) * new Vector3( 0.0f, 0.0f, 40.0f * w ) + Vector3.Slerp( pos_from, pos_to, anim_t );

            // Stops the blend after the frame that reached the end pose.
            if ( anim_t == 1.0f ) anim_t = -1.0f;
        }
    }

}
