/// <summary>
/// What the results popup shows of a finished run.
/// </summary>
public class Results
{
	public int Score;
	public int Best;
	public int Stage;
}
