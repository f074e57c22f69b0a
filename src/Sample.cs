[System.Serializable]
public class Sample
{
    /// <summary>
    /// Rows from near to far, three lanes each: 'R', 'G' or 'B' for a coloured tile, '.' for an empty one.
    /// </summary>
    public string[] rows; // Pattern rows, e.g. "R.B"
}
