using System;
using System.Text;
using UnityEngine;
using CitrusFramework;
using Atlantis;
using Atlantis.Core;

namespace Atlantis.Example
{
    /// <summary>
    /// Does the host's part: picks the level given as the argument, starts the puzzle scene,
    /// steps frames of 1/30 s for a few seconds of game time and prints the board, top row first.
    /// The game's log lines are printed as they come.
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
            for(float time = 0f; time < SECONDS; time += FRAMETIME)
            {
                FrameLoop.Step(FRAMETIME);
            }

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
