// The start: builds the scene, then plays it from the commands typed on standard input, one a line.
using System;

public static class Program
{
	public static void Main()
	{
		GameScene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (line.Trim().Length > 0 && !GameScene.Execute(line))
				Console.Error.WriteLine("Can't read: " + line);
	}
}
