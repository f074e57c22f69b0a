using System.Collections.Generic;

[System.Serializable]
public class Difficulty
{
    /// <summary>
    /// Sample list to choose from.
    /// </summary>
    public List<Sample> samples; // Sample list to choose from
    public int length; // Amount of rows in difficultly
    public float speed; // Speed of character
}
