using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays the track: rows of three tiles taken from random samples of the current difficulty, kept a
/// fixed number of rows ahead of the run and dropped once they are behind it.
/// </summary>
public class MapGenerator : MonoBehaviour
{
    public const float COLUMN_DISTANCE = 2;
    public const float ROW_LENGTH = 4;

    private const int ROWS_AHEAD = 15;
    private const int ROWS_BEHIND = 3;

    public Tile p_Tile;
    /// <summary>
    /// 0 is the menu's self-running track, 1 and up are the stages; the last one never ends.
    /// </summary>
    public List<Difficulty> difficulties;
    public Difficulty tutorial;

    [System.NonSerialized]
    private List<Row> rows = new List<Row>();
    private float nextRowDistance;
    private string[] sampleRows;
    private int sampleRow;
    private int sampleDifficulty;

    /// <summary>
    /// -1 is the tutorial.
    /// </summary>
    public Difficulty GetDifficulty( int diff )
    {
        return diff == -1 ? tutorial : difficulties[diff];
    }

    /// <summary>
    /// Entering the menu clears the track and starts it again at distance 0.
    /// </summary>
    public void SetToState( eGamelogicState state )
    {
        if ( state != eGamelogicState.Menu ) return;

        while ( rows.Count > 0 )
            DropFirstRow();
        nextRowDistance = ROW_LENGTH;
        sampleRows = null;
    }

    void Update()
    {
        float distance = Gamelogic.instance.distance;

        int missing = ROWS_AHEAD - GetRowCountFront( distance );
        if ( missing > 0 )
            Generate( missing );

        while ( rows.Count > 0 && rows[0].distance < distance - ROWS_BEHIND * ROW_LENGTH )
            DropFirstRow();
    }

    /// <summary>
    /// Appends n rows; a new random sample is taken when the last one is used up or the difficulty
    /// has changed.
    /// </summary>
    public void Generate( int n )
    {
        for ( int i = 0; i < n; i++ )
        {
            int diff = Gamelogic.instance.currentDifficulty;
            if ( sampleRows == null || sampleRow >= sampleRows.Length || sampleDifficulty != diff )
            {
                List<Sample> samples = GetDifficulty( diff ).samples;
                sampleRows = samples[Random.Range( 0, samples.Count )].rows;
                sampleRow = 0;
                sampleDifficulty = diff;
            }

            Row row = new Row();
            row.distance = nextRowDistance;
            nextRowDistance += ROW_LENGTH;
            for ( int lane = 0; lane < row.tiles.Length; lane++ )
            {
                Tile tile = Instantiate( p_Tile ) as Tile;
                tile.transform.parent = transform;
                tile.transform.position = new Vector3( COLUMN_DISTANCE * ( lane - 1 ), 0, row.distance );
                // '.' gives none, and R, G and B follow in eTileType's order.
                tile.type = (eTileType)".RGB".IndexOf( sampleRows[sampleRow][lane] );
                row.tiles[lane] = tile;
            }
            sampleRow++;
            rows.Add( row );
        }
    }

    private void DropFirstRow()
    {
        foreach ( Tile tile in rows[0].tiles )
            Destroy( tile.gameObject );
        rows.RemoveAt( 0 );
    }

    /// <summary>
    /// The row reached at distance d, or null between rows.
    /// </summary>
    public Row GetRowAtDistance( float d )
    {
        foreach ( Row row in rows )
            if ( row.distance <= d && d < row.distance + ROW_LENGTH )
                return row;
        return null;
    }

    /// <summary>
    /// The first row past d with a coloured tile, or null.
    /// </summary>
    public Row GetColoredRowDataAfterDistance( float d )
    {
        foreach ( Row row in rows )
            if ( row.distance > d && System.Array.Exists( row.tiles, tile => tile.type != eTileType.none ) )
                return row;
        return null;
    }

    /// <summary>
    /// How many rows lie past d.
    /// </summary>
    public int GetRowCountFront( float d )
    {
        return rows.FindAll( row => row.distance > d ).Count;
    }
}
