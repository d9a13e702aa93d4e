// The start: does the host's part, as Unity and the phone would. It registers the scene
// builders, starts scene 0 and runs the commands read from standard input, one a line, until the input
// ends, `quit`, or the game quits itself.
using UnityEngine;

namespace Baikoh.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string seed = System.Environment.GetEnvironmentVariable("BAIKOH_SEED");
            // The seed is set before the scenes are registered and the game starts, so every draw
            // follows it; a non-integer value makes int.Parse throw.
            if (seed != null) Random.InitState(int.Parse(seed)); // BAIKOH_SEED: the same letters on every run
            Scenes.Register();
            EngineHost.StartGame(0);
            Commands commands = new Commands(System.Console.Out);
            string line;
            // QuitRequested is checked first, so no further line is read once the game has quit.
            while (!EngineHost.QuitRequested && (line = System.Console.ReadLine()) != null && commands.Run(line)) { }
            // Reached on every way out: end of input, quit, or the game quitting.
            EngineHost.Shutdown();
            return 0;
        }
    }
}
