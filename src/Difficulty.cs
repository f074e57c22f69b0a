using System.Collections.Generic;

[System.Serializable]
public class Difficulty
{
    /// <summary>
    /// Sample list to choose from.
    /// </summary>
    public List<Sample> samples;
    public int length; // Amount of rows in difficulty
    public float speed; // Speed of character
}
