using System;
using System.Text;
using UnityEngine;
using CitrusFramework;
using Atlantis;
using Atlantis.Core;

namespace Atlantis.Example
{
    /// <summary>
    /// Does the host's part: picks the level given as the first argument, starts the puzzle
    /// scene, steps frames of 1/30 s for a few seconds of game time and prints the board, top row
    /// first. Each further argument `x,y:x,y` is a player's move, handed to the scene as the touch
    /// input would; the board is printed again after the round. The game's log lines are printed
    /// as they come.
    /// </summary>
    public static class Program
    {
        public const float FRAMETIME = 1f / 30f;
        public const float SECONDS = 5f;

        public static void Main(string[] args)
        {
            Singleton<GameManager>.Instance.CurrentLevel = args.Length > 0 ? int.Parse(args[0]) : 1;

            GameObject go = new GameObject("PuzzlePanScene");
            PuzzlePanScene scene = go.AddComponent<PuzzlePanScene>();
            Play();
            PrintBoard(scene);

            for(int i = 1; i < args.Length; i++)
            {
                string[] cells = args[i].Split(':');
                Coordinate from = ParseCoordinate(cells[0]);
                Coordinate to = ParseCoordinate(cells[1]);
                Console.WriteLine();
                if(!scene.SwitchBlock(from, to))
                {
                    Console.WriteLine("Move " + args[i] + " refused");
                    continue;
                }
                Console.WriteLine("Move " + args[i]);
                Play();
                PrintBoard(scene);
            }
        }

        private static void Play()
        {
            for(float time = 0f; time < SECONDS; time += FRAMETIME)
            {
                FrameLoop.Step(FRAMETIME);
            }
        }

        private static Coordinate ParseCoordinate(string text)
        {
            string[] parts = text.Split(',');
            return new Coordinate(int.Parse(parts[0]), int.Parse(parts[1]));
        }

        private static void PrintBoard(PuzzlePanScene scene)
        {
            for(int y = CoreDefine.PANHEIGHT - 1; y >= 0; y--)
            {
                StringBuilder row = new StringBuilder();
                for(int x = 0; x < CoreDefine.PANWIDTH; x++)
                {
                    Coordinate coord = new Coordinate(x, y);
                    CoreBlock block = scene.Pan[coord];
                    string cell = !scene.Pan.IsValidCoord(coord) ? "-" : block == null ? "." : block.ID.ToString();
                    row.Append(cell.PadLeft(7));
                }
                Console.WriteLine(row.ToString());
            }
        }
    }
}
