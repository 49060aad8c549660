using Atlantis;
using Atlantis.Core;
using CitrusFramework;
using UnityEngine;

/// <summary>
/// Starts a level as the host does: a fresh frame loop and log, a seeded roll, the puzzle scene,
/// and five seconds of frames for the board to settle.
/// </summary>
public static class TestScene
{
    public const float FRAMETIME = 1f / 30f;

    public static PuzzlePanScene Start(int levelId, int seed = 1)
    {
        FrameLoop.Reset();
        UnityEngine.Debug.Logs.Clear();
        UnityEngine.Random.InitState(seed);
        Singleton<GameManager>.Instance.CurrentLevel = levelId;
        PuzzlePanScene scene = new GameObject("Scene").AddComponent<PuzzlePanScene>();
        Step(5f);
        return scene;
    }

    public static void Step(float seconds)
    {
        for (float time = 0f; time < seconds; time += FRAMETIME)
        {
            FrameLoop.Step(FRAMETIME);
        }
    }

    /// <summary>
    /// Steps frames until the condition holds, for at most five seconds.
    /// </summary>
    public static void StepUntil(System.Func<bool> condition)
    {
        for (float time = 0f; time < 5f && !condition(); time += FRAMETIME)
        {
            FrameLoop.Step(FRAMETIME);
        }
        Xunit.Assert.True(condition());
    }

    /// <summary>
    /// Puts a block of the kind on the cell, as a skill would.
    /// </summary>
    public static void Paint(PuzzlePanScene scene, Coordinate coord, int id)
    {
        BlockInitArg arg = new BlockInitArg(scene.Pan);
        arg.Id = id;
        scene.Pan.RemoveBlock(coord);
        scene.Pan.PlaceBlock(new CoreBlock(arg), coord);
        scene.RefreshCoordinate(coord);
    }

    /// <summary>
    /// Makes the swap of (2,8) and (3,8) known, out of the way in the top-left corner: the top row
    /// starts purple, purple, green, purple, purple, with purple under the green and its right
    /// neighbour. Purple is not in play on five-colour levels, so the swap makes one run, of the
    /// top row's first three cells, and no other.
    /// </summary>
    public static void PaintKnownSwap(PuzzlePanScene scene)
    {
        int[] row = { 140006, 140006, 140001, 140006, 140006 };
        for (int x = 0; x < row.Length; x++)
        {
            Paint(scene, new Coordinate(x, 8), row[x]);
        }
        Paint(scene, new Coordinate(2, 7), 140006);
        Paint(scene, new Coordinate(3, 7), 140006);
    }

    /// <summary>
    /// A player's move whose run is known (PaintKnownSwap), handed to the scene as the input does.
    /// </summary>
    public static void Swap(PuzzlePanScene scene)
    {
        PaintKnownSwap(scene);
        Xunit.Assert.True(scene.SwitchBlock(new Coordinate(2, 8), new Coordinate(3, 8)));
    }

    /// <summary>
    /// The named children of a root, e.g. the effects playing under an FX root.
    /// </summary>
    public static int CountChildren(Transform root, string name)
    {
        int count = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            count += root.GetChild(i).gameObject.name == name ? 1 : 0;
        }
        return count;
    }
}
