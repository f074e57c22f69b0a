/*
 * A drifting decorative cube that pulses its scale and _Sat with one music frequency band. Start
 * registers it with UnityUpdateManager and places it through Init. In game, OnUpdate re-runs Init
 * to respawn the cube ahead of the camera once it falls behind. OnLateUpdate applies the random
 * drift and spin.
 */
using UnityEngine;

public class FloatingCube : UnityUpdatableObject
{
    Transform tr;
    Vector3 vel, angVel;
    float sc;
    int freqChannel;

    private void Awake()
    {
        tr = transform;
    }

	void Start()
	{
		UnityUpdateManager.Instance.Add( this );

        Init();
    }

	void OnDestroy()
	{
		UnityUpdateManager.Instance.Rem( this );
	}

    void Init()
    {
		Vector3 pos = new Vector3();

        // x lies 5 to 30 units to either side, keeping a gap of at least 5 around x = 0.
        pos.x = Random.Range( 5.0f, 30.0f ) * Mathf.Sign( Random.value - 0.5f );
        pos.y = Random.Range( -10.0f, 30.0f );
        // In the menu, cubes may spawn behind or ahead of the camera; in game, they spawn only 200
        // to 300 units ahead along its forward axis.
        if ( Gamelogic.instance.State == eGamelogicState.Menu )
            pos.z = ( Camera.main.transform.position + Camera.main.transform.forward * Random.Range( -150.0f, 200.0f ) ).z;
        else
            pos.z = ( Camera.main.transform.position + Camera.main.transform.forward * Random.Range( 200.0f, 300.0f ) ).z;
        tr.position = pos;

        tr.rotation = Quaternion.Euler( Random.Range( 0.0f, 360.0f ), Random.Range( 0.0f, 360.0f ), Random.Range( 0.0f, 360.0f ) );
        sc = Random.Range( 0.5f, 2.0f );
        tr.localScale = new Vector3( sc, sc, sc );

        renderer.material.color = new Color( Random.Range( 0.4f, 0.6f ), Random.Range( 0.4f, 0.6f ), Random.Range( 0.4f, 0.6f ) );

        vel = Random.insideUnitSphere * 0.5f;
        angVel = new Vector3( Random.Range( 0.0f, 360.0f ), Random.Range( 0.0f, 360.0f ), Random.Range( 0.0f, 360.0f ) ) * 0.1f;

        // Half the cubes follow band 0 and half follow band 6.
        if ( Random.value < 0.5f )
            freqChannel = 0;
        else
            freqChannel = 6;
    }

	public override void OnUpdate( float dt )
	{
        if ( Gamelogic.instance.State == eGamelogicState.Ingame )
        {
            // Respawns the cube once it is more than 5 units behind the camera; in the menu, cubes
            // are not recycled.
            if ( tr.position.z < Camera.main.transform.position.z - 5 )
            {
                Init();
            }
        }

        float freqVal = MusicAnalyzer.Instance.GetFreq( freqChannel );
        // The pulse is added on top of the base scale sc picked in Init.
        tr.localScale = new Vector3( sc + freqVal * 0.15f, sc + freqVal * 0.15f, sc + freqVal * 0.15f );
        renderer.material.SetFloat( "_Sat", 1.0f + freqVal * 0.3f );
   	}

	public override void OnLateUpdate( float dt )
	{
        // Translate and Rotate default to local space, so the drift follows the cube's random
        // rotation.
        tr.Translate( vel * dt );
        tr.Rotate( angVel * dt );
	}

}
