// The start of the game: builds the scene, runs its lifecycle and the frame loop, and takes the
// player's input one command a line from standard input or from the file given.
//
//   dotnet run --project example -- [--data <folder>] [--seed <n>] [--step <seconds>] [<input file>]
//
// --data sets Application.persistentDataPath (saves, player prefs), --seed seeds Random, --step sets
// the frame length (0.02 s by default). Each command is echoed as "> command", then what the game
// printed and what the command answered. Blank lines and lines starting with # are skipped.
//
// Commands (an <object> is a path "A/B/C" from a root or from a name unique in the scene;
// "Name[i]" picks the i-th of several; copies match without their "(Clone)"):
//   click <object>              a button (if active and interactable; it becomes the selected
//                               object), a toggle (flips it), or a world object: a tile, the
//                               chateau marker, a planting or vine-death marker, the office building
//   type <input> <text>         replaces an input field's text, then ends the edit (Enter)
//   slide <slider> <value>      sets a slider
//   toggle <toggle> on|off      sets a toggle
//   hover [<object>]            the pointer moves over the object (its tooltip shows), or off all
//   key <KeyCode> <seconds>     holds a key down for that long (W, A, S, D, arrows, Plus, Minus, R, Escape)
//   mouse <x> <y>               moves the pointer (pixels from the bottom left of 1920x1080)
//   drag <button> <dx> <dy> <seconds>   holds a mouse button (1 = right) while moving by dx, dy
//   wheel <delta>               turns the mouse wheel (positive zooms in)
//   wait <seconds>              lets time run (frames of the game; paused game time stands still)
//   step <seconds>              sets the frame length
//   show <object>               prints the texts shown under the object
//   ls [<object>]               lists the object's children (or the roots) with their state
//   quit                        ends the game
using System;
using System.IO;

namespace Terroir.Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataPath = null;
            string inputFile = null;
            int? seed = null;
            float step = Game.DEFAULT_STEP;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data":
                        dataPath = args[++i];
                        break;
                    case "--seed":
                        seed = int.Parse(args[++i]);
                        break;
                    case "--step":
                        step = float.Parse(args[++i], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    default:
                        inputFile = args[i];
                        break;
                }
            }

            Game game = Game.Start(dataPath, seed, step);
            Console.Out.Write(game.StartOutput);

            TextReader input = inputFile != null ? new StreamReader(inputFile) : Console.In;
            string line;
            while (!game.HasQuit && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                {
                    continue;
                }
                Console.Out.WriteLine("> " + line.Trim());
                Console.Out.Write(game.Do(line));
                Console.Out.Flush();
            }
            return game.Errors.Count == 0 ? 0 : 1;
        }
    }
}
