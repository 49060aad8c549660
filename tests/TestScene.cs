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
