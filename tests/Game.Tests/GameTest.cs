using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own persistent data path and starts in front of the genuine check; the
/// output of a play is returned as text.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Application.persistentDataPath = dataPath;
		Application.genuine = false;
	}

	protected static string Play(string scene, params string[] commands)
	{
		return Play(scene, new StringReader(string.Join("\n", commands)));
	}

	/// <summary>Plays commands as they are read, so code between them runs at that point of the play.</summary>
	protected static string Play(string scene, IEnumerable<string> commands)
	{
		return Play(scene, new Reader(commands.GetEnumerator()));
	}

	sealed class Reader : TextReader
	{
		readonly IEnumerator<string> commands;

		public Reader(IEnumerator<string> commands)
		{
			this.commands = commands;
		}

		public override string ReadLine()
		{
			return commands.MoveNext() ? commands.Current : null;
		}
	}

	protected static string Play(string scene, TextReader input)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Player.Play(scene, input);
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	public void Dispose()
	{
		if (Directory.Exists(dataPath))
			Directory.Delete(dataPath, true);
	}
}
