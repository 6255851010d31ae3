// The start command: plays the launch scene, or one of the grid examples, from typed commands.
using System;

public static class Program
{
	static readonly string[] Examples = { "DiffusionHex", "FlatBrickTest", "FlatHexTest", "FlatRhombTest", "HexWorld", "PrimsAlgorithmHex" };

	public static int Main(string[] args)
	{
		string scene = args.Length > 0 && Array.IndexOf(Examples, args[0]) >= 0 ? args[0] : "Launch";
		Player.Play(scene, Console.In);
		return 0;
	}
}
