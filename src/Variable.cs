/// <summary>
/// Kill count of the current wave or stage, and the kills that complete it.
/// </summary>
public class Variable
{
	public static int Killed;
	public static int Target;

	public static void Reset ()
	{
		Killed = 0;
		Target = 0;
	}
}
