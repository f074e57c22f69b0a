using UnityEngine;

/// <summary>
/// Marks the place on the track where the run passes the best score.
/// </summary>
public class RecordIndicator : MonoBehaviour
{
    /// <summary>
    /// Puts the marker that many rows past the current distance.
    /// </summary>
    public void Set( int rows )
    {
        transform.position = new Vector3( 0, 0, Gamelogic.instance.distance + rows * MapGenerator.ROW_LENGTH );
    }

    public void ShowFX()
    {
        animation.Play();
    }
}
