/*
 * Drives battle skills through a PuzzlePanScene started by TestScene and checks the board
 * afterwards. Cast builds the event argument for a skill, and Perform loads it into the
 * SkillManager and advances simulated time. Cells, Blocks and OnBoard then read the board back.
 * The expected counts, IDs and coordinates depend on the layout of the level number passed to
 * TestScene.Start, so changing a level's data can break these tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Atlantis;
using Atlantis.Battle;
using Atlantis.Core;
using UnityEngine;
using Xunit;

public class SkillTests
{
    /// <summary>
    /// Block ID that the turn and row skills are expected to leave behind, matched against b.ID.
    /// </summary>
    private const int PURPLE = 140006;

    private static SkillToPanEventArg Cast(int skillId, CharacterGroup group, bool shielded = false, bool exchange = false)
    {
        SkillToPanEventArg arg = new SkillToPanEventArg();
        arg.Info.SkillID = skillId;
        // Each cast gets a new controller with an empty CharInfo. Only CharGroup varies between
        // casts, and that is how the theories switch between the mate and enemy sides.
        arg.Info.Controller = new BattleCharController { CharGroup = group, CharInfo = new CharInfo() };
        arg.IsSkillBeSheilded = shielded;
        arg.IsInExchangeSkillBuff = exchange;
        return arg;
    }

    // Loads the skills as the battle side does and lets the scene play them and their tweens.
    private static void Perform(PuzzlePanScene scene, params SkillToPanEventArg[] args)
    {
        foreach (SkillToPanEventArg arg in args)
        {
            scene.SkillManager.LoadSkill(arg);
        }
        // A single 1.5-second step. Every assertion after Perform assumes the tested skills and
        // their tweens have finished within it.
        TestScene.Step(1.5f);
    }

    private static List<Coordinate> Cells(PuzzlePanScene scene, Predicate<CoreBlock> match)
    {
        List<Coordinate> cells = scene.Pan.GetAllValidCoords();
        // Empty cells are dropped before the predicate runs, so match never receives null.
        cells.RemoveAll(c => scene.Pan[c] == null || !match(scene.Pan[c]));
        return cells;
    }

    private static List<CoreBlock> Blocks(PuzzlePanScene scene, List<Coordinate> cells)
    {
        // ConvertAll keeps the cell order, and FindAll drops empty cells, so the result holds only
        // blocks actually present.
        return cells.ConvertAll(c => scene.Pan[c]).FindAll(b => b != null);
    }

    private static bool OnBoard(PuzzlePanScene scene, CoreBlock block)
    {
        // Compares by reference, so a block replaced by another with the same ID still counts as
        // gone.
        return scene.Pan.GetAllValidCoords().Exists(c => scene.Pan[c] == block);
    }

    /// <summary>
    /// Builds the 3×3 square around a centre; for example, Square(4, 4) covers x and y from 3 to 5,
    /// nine cells in all. Coordinates are not clamped to the board.
    /// </summary>
    private static List<Coordinate> Square(int cx, int cy)
    {
        List<Coordinate> cells = new List<Coordinate>();
        for (int x = cx - 1; x <= cx + 1; x++)
        {
            for (int y = cy - 1; y <= cy + 1; y++)
            {
                cells.Add(new Coordinate(x, y));
            }
        }
        return cells;
    }

    /// <summary>
    /// Each row gives cells turned and commands collected. A shielded enemy cast does neither. In
    /// the exchange buff, the three cells are collected rather than turned, and each adds
    /// BLOCKSCORE to Purple.
    /// </summary>
    [Theory]
    [InlineData(CharacterGroup.Mate, false, false, 3, 0)]
    [InlineData(CharacterGroup.Enemy, false, false, 3, 0)]
    [InlineData(CharacterGroup.Enemy, true, false, 0, 0)]
    [InlineData(CharacterGroup.Mate, false, true, 0, 3)]
    public void TurnBlockChangesCellsUnlessShieldedOrCollectedInTheExchangeBuff(CharacterGroup group, bool shielded, bool exchange, int turned, int collected)
    {
        PuzzlePanScene scene = TestScene.Start(1);
        int events = 0;
        // Adds each event's command count rather than counting events, so one event with three
        // commands gives 3.
        EventHandler<EliminateCollectArg> onCollect = delegate (object sender, EliminateCollectArg arg) { events += arg.Commands.Count; };
        EventSystem.Instance.EliminateCollectHandler += onCollect;

        Perform(scene, Cast(1001, group, shielded, exchange));
        EventSystem.Instance.EliminateCollectHandler -= onCollect;

        Assert.Equal(turned, Cells(scene, b => b.ID == PURPLE).Count);
        Assert.Equal(collected, events);
        Assert.Equal(collected * CoreCounter.BLOCKSCORE, scene.Pan.Counter.GetScore(MatchType.Purple));
        // The SkillCheck node must be idle after every case, including the shielded one that
        // changes nothing.
        Assert.False(scene.CheckNodes[CheckTag.SkillCheck].IsRunning);
    }

    /// <summary>
    /// Each row gives the level, the caster's side, the base of the expected ID range (base+1 to
    /// base+6) and the expected AddArg. Level 7 expects the same kind for both sides.
    /// </summary>
    [Theory]
    [InlineData(1, CharacterGroup.Mate, 140020, 2)]
    [InlineData(7, CharacterGroup.Mate, 140030, 5)]
    [InlineData(7, CharacterGroup.Enemy, 140030, 5)]
    public void AddTilesTakeTheLevelsLimitKind(int level, CharacterGroup group, int kindBase, int addArg)
    {
        PuzzlePanScene scene = TestScene.Start(level);

        Perform(scene, Cast(1002, group));

        List<CoreBlock> adds = Blocks(scene, Cells(scene, b => CoreDefine.IsAdd(b.ID)));
        Assert.Equal(2, adds.Count);
        Assert.All(adds, b => Assert.InRange(b.ID, kindBase + 1, kindBase + 6));
        Assert.All(adds, b => Assert.Equal(addArg, b.Data.AddArg));
    }

    [Theory]
    [InlineData(1003)]
    [InlineData(1004)]
    public void PillsAndShieldsTakeOneColourInPlay(int skillId)
    {
        PuzzlePanScene scene = TestScene.Start(1);

        Perform(scene, Cast(skillId, CharacterGroup.Mate));

        // Skill 1003 is checked for pill blocks, any other ID for shields.
        List<CoreBlock> turned = Blocks(scene, Cells(scene, b => skillId == 1003 ? CoreDefine.IsPillBlock(b.ID) : CoreDefine.IsShield(b.ID)));
        Assert.Equal(2, turned.Count);
        Assert.Equal(turned[0].ID, turned[1].ID);
        // Both blocks must share a colour, and that colour must be one the spawner currently
        // produces.
        Assert.Contains(turned[0].MatchType, scene.Pan.Spawner.OnMatchTypes);
    }

    [Fact]
    public void BuffSkillPutsTheBuffOnBlocksWithout()
    {
        PuzzlePanScene scene = TestScene.Start(1);

        Perform(scene, Cast(1006, CharacterGroup.Mate));

        Assert.Equal(3, Cells(scene, b => b.BuffData != null && b.BuffData.Id == 700001).Count);
    }

    [Fact]
    public void EnemyPanBlockSkillTurnsTheJuiceTilesItPrefers()
    {
        PuzzlePanScene scene = TestScene.Start(5);

        Perform(scene, Cast(1005, CharacterGroup.Enemy));

        // The two corner cells expected in level 5's layout.
        Assert.Equal(160001, scene.Pan.PanBlockArray[0, 0].ID);
        Assert.Equal(160001, scene.Pan.PanBlockArray[5, 5].ID);
    }

    [Fact]
    public void SizedSquareSkillTurnsATwoByTwoSquare()
    {
        PuzzlePanScene scene = TestScene.Start(1);

        Perform(scene, Cast(1007, CharacterGroup.Mate));

        List<Coordinate> jams = Cells(scene, b => CoreDefine.IsJam(b.ID));
        Assert.Equal(4, jams.Count);
        int x = jams.Min(c => c.x);
        int y = jams.Min(c => c.y);
        // With exactly four cells, each within one step of the minimum x and y, the cells must
        // form a 2×2 square.
        Assert.All(jams, c => Assert.True(c.x - x <= 1 && c.y - y <= 1));
    }

    [Fact]
    public void RowSkillTurnsAsManyTopRowCellsAsItAsksFor()
    {
        PuzzlePanScene scene = TestScene.Start(1);

        Perform(scene, Cast(1014, CharacterGroup.Mate));

        List<Coordinate> turned = Cells(scene, b => b.ID == PURPLE);
        Assert.Equal(3, turned.Count);
        // Row 8 is the top row of level 1's board.
        Assert.All(turned, c => Assert.Equal(8, c.y));
    }

    [Fact]
    public void TelegraphedSkillHitsTheMarkedCellsLeftOnBoard()
    {
        PuzzlePanScene scene = TestScene.Start(1);
        // The telegraph marks three cells before the skill is cast. Clearing one marker then shows
        // that the cast hits only the marked cells that remain.
        scene.SkillManager.PrePlayDelayBlockSkill(new SkillReadyToPanArg { skill = SkillDataManager.Instance.GetData(1001) });
        List<Coordinate> marked = scene.Pan.GetAllValidCoords().FindAll(c => scene.SkillManager.GetDelaySkillObj(c) != null);
        Assert.Equal(3, marked.Count);

        scene.SkillManager.ClearDelayObj(marked[0]);
        Assert.Null(scene.SkillManager.GetDelaySkillObj(marked[0]));
        Perform(scene, Cast(1001, CharacterGroup.Mate));

        // List equality is order-sensitive. It holds because Cells and marked both follow
        // GetAllValidCoords order.
        Assert.Equal(marked.GetRange(1, 2), Cells(scene, b => b.ID == PURPLE));
        // The telegraph ended with the skill: its markers are gone and the next cast picks anew.
        Assert.Null(scene.SkillManager.GetDelaySkillObj(marked[1]));
        Perform(scene, Cast(1001, CharacterGroup.Mate));
        // Greater than 2 because the second cast turns newly chosen cells in addition to the two
        // already turned.
        Assert.True(Cells(scene, b => b.ID == PURPLE).Count > 2);
    }

    [Fact]
    public void EliminateMarksObstaclesFirstAndTheBoardRemovesThemAfterFinish()
    {
        PuzzlePanScene scene = TestScene.Start(3);
        List<CoreBlock> obstacles = Blocks(scene, scene.Pan.GetAllObstacleCoords());
        Assert.Equal(4, obstacles.Count);

        TestScene.Swap(scene);
        Perform(scene, Cast(1008, CharacterGroup.Mate));
        // While SkillCheck is running, the marked obstacles stay on the board. Only
        // FinishPlaySkill followed by further steps lets the board remove them.
        Assert.True(scene.CheckNodes[CheckTag.SkillCheck].IsRunning);
        Assert.All(obstacles, b => Assert.True(OnBoard(scene, b)));

        scene.SkillManager.FinishPlaySkill();
        TestScene.Step(3f);

        Assert.All(obstacles, b => Assert.False(OnBoard(scene, b)));
    }

    [Fact]
    public void EliminateByCentresRemovesOneCentresSquare()
    {
        PuzzlePanScene scene = TestScene.Start(1);

        TestScene.Swap(scene);
        Perform(scene, Cast(1009, CharacterGroup.Mate));
        // The blocks are captured before finishing, because afterwards those cells hold other
        // blocks.
        List<CoreBlock> first = Blocks(scene, Square(4, 4));
        List<CoreBlock> second = Blocks(scene, Square(1, 7));
        scene.SkillManager.FinishPlaySkill();
        TestScene.Step(3f);

        // The skill may pick either centre, so the test accepts either square being fully cleared.
        Assert.True(first.TrueForAll(b => !OnBoard(scene, b)) || second.TrueForAll(b => !OnBoard(scene, b)));
    }

    [Fact]
    public void EliminateThatFindsNoCellEndsTheSkillCheck()
    {
        PuzzlePanScene scene = TestScene.Start(1);
        List<Coordinate> centres = Square(4, 4);
        centres.AddRange(Square(1, 7));
        // Emptying both candidate squares leaves the skill nothing to eliminate.
        centres.ForEach(c => scene.Pan.PlaceBlock(null, c));

        Perform(scene, Cast(1009, CharacterGroup.Mate));

        Assert.False(scene.CheckNodes[CheckTag.SkillCheck].IsRunning);
        Assert.Contains("Error: PerformSkill: Can't find enough blocks to eliminate!", UnityEngine.Debug.Logs);
    }

    [Fact]
    public void DeScoreAndSkillCostLastTheirRoundsThenRelease()
    {
        PuzzlePanScene scene = TestScene.Start(1);
        CoreCounter counter = scene.PuzzleCounter.CoreCounter;
        SkillToPanEventArg deScore = Cast(1010, CharacterGroup.Enemy);
        MateInfo leader = new MateInfo { isLeader = true, blockType = (BlockType)140005, LeaderAddedType = new List<int> { 1, 2 } };
        MateInfo mate = new MateInfo { blockType = (BlockType)140001 };
        // The targets are a leader with added types, a plain mate and an entry with no CharInfo.
        // The run must also log the conversion error asserted below.
        foreach (CharInfo info in new CharInfo[] { leader, mate, null })
        {
            deScore.Target.Add(new BattleCharController { CharInfo = info });
        }

        Perform(scene, deScore, Cast(1011, CharacterGroup.Enemy));
        // While both skills are active, Red is scored at 25, Green at 50 and the skill cost is 20.
        Assert.Equal(25, counter.GetBlockScore(MatchType.Red));
        Assert.Equal(50, counter.GetBlockScore(MatchType.Green));
        Assert.Equal(20, scene.Pan.SkillSpawner.SkillCost);
        Assert.Contains("Error: Error to convert blocktype !", UnityEngine.Debug.Logs);

        TestScene.Swap(scene);
        TestScene.Step(3f);
        // After one round the cost is back to the configured default, while Red stays at 25. So
        // the cost change lasts one round and the score change lasts longer.
        Assert.Equal(GameConfigDataManager.Instance.SkillCostBlock, scene.Pan.SkillSpawner.SkillCost);
        Assert.Equal(25, counter.GetBlockScore(MatchType.Red));

        TestScene.Swap(scene);
        TestScene.Step(3f);
        // After the second round, both colours are back to BLOCKSCORE.
        Assert.Equal(CoreCounter.BLOCKSCORE, counter.GetBlockScore(MatchType.Red));
        Assert.Equal(CoreCounter.BLOCKSCORE, counter.GetBlockScore(MatchType.Green));
    }

    [Fact]
    public void AddLifeRaisesTheBigBlocksLife()
    {
        PuzzlePanScene scene = TestScene.Start(5);
        CoreBigBlock bigBlock = scene.Pan.BigBlockManager.BigBlocks.Keys.First();
        int life = bigBlock.Life;

        Perform(scene, Cast(1012, CharacterGroup.Mate));

        Assert.Equal(life + 2, bigBlock.Life);
        // The wrapper's label must show the new life value, not just the model.
        Assert.Equal((life + 2).ToString(), scene.BigBlockManager.GetBigBlockWrapperByCoord(bigBlock.Coord).LifeText.text);
    }

    [Fact]
    public void TriggerEnergyTriggersOneEnergyBlock()
    {
        PuzzlePanScene scene = TestScene.Start(5);
        Assert.Equal(2, scene.Pan.GetAllUnTriggerEnergyBlock().Count);

        Perform(scene, Cast(1013, CharacterGroup.Mate));

        Assert.Single(scene.Pan.GetAllUnTriggerEnergyBlock());
    }

    [Fact]
    public void OnlyBlockSkillsQueueAndResetDropsQueueAndTelegraph()
    {
        PuzzlePanScene scene = TestScene.Start(1);
        scene.SkillManager.LoadSkill(Cast(1099, CharacterGroup.Mate));
        // Skill 1099 is not a block skill, so LoadSkill leaves nothing for CheckSkill to find.
        Assert.False(scene.SkillManager.CheckSkill());

        scene.SkillManager.LoadSkill(Cast(1001, CharacterGroup.Mate));
        scene.SkillManager.PrePlayDelayBlockSkill(new SkillReadyToPanArg { skill = SkillDataManager.Instance.GetData(1001) });
        // Reset must clear both the queued skill 1001 and the telegraph markers placed just before
        // it.
        scene.SkillManager.Reset();

        Assert.False(scene.SkillManager.CheckSkill());
        Assert.True(scene.Pan.GetAllValidCoords().TrueForAll(c => scene.SkillManager.GetDelaySkillObj(c) == null));
    }
}
