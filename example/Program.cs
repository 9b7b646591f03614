using System;

/// <summary>
/// Starts the game at scene "0" and reads the host's events from standard input until it ends or
/// the game quits.
/// </summary>
public static class Program {

	public static void Main () {
		Host host = new Host (Console.Out);
		string line;
		while (!host.quit && (line = Console.ReadLine ()) != null) {
			try {
				host.Run (line);
			} catch (ArgumentException e) {
				Console.WriteLine (e.Message);
			}
		}
		if (host.quit) {
			Console.WriteLine ("the game quit");
		}
	}
}
