// The start: does the host's part and no more. PlayerPrefs live in the file named by the first
// argument (default playerprefs.txt); commands come from standard input, one a line.
public static class Program
{
	public static void Main(string[] args)
	{
		Host.Start(args.Length > 0 ? args[0] : "playerprefs.txt");
		Host.Run(System.Console.In);
	}
}
