/*
 * Tests the match board at two levels: directly on a CoreBlockPan model, and through a running
 * PuzzlePanScene that TestScene starts, paints, swaps and advances in simulated time. Model tests
 * build their pan through NewPan, which reseeds Unity's random generator so rolled spawns repeat
 * from run to run. Scene tests keep checking that each cell's CoreBlock is the very object its
 * wrapper shows, because the model and view move blocks separately. Tests that change shared
 * singletons (user data, the event system) put them back in finally blocks, since the same
 * instances are still in use by later tests.
 */
using System.Collections.Generic;
using UnityEngine;
using CitrusFramework;
using Atlantis;
using Atlantis.Core;
using Xunit;

namespace Atlantis.Tests
{
    public class BoardTests
    {
        /// <summary>
        /// The seed of 1 is set before building, so every pan made here starts from the same random
        /// state. CurrentLevel must be set before reading CurrentLevelData, because the pan is
        /// built from that data.
        /// </summary>
        private static CoreBlockPan NewPan(int levelId)
        {
            UnityEngine.Random.InitState(1);
            Singleton<GameManager>.Instance.CurrentLevel = levelId;
            return new CoreBlockPan(Singleton<GameManager>.Instance.CurrentLevelData);
        }

        [Fact]
        public void StartFillsEveryCellWithAWrapperAndSettles()
        {
            PuzzlePanScene scene = TestScene.Start(6);

            List<Coordinate> coords = scene.Pan.GetAllValidCoords();
            // Level 6 has 79 playable cells, so a changed layout fails here before any per-cell
            // check runs.
            Assert.Equal(79, coords.Count);
            foreach(Coordinate coord in coords)
            {
                Assert.NotNull(scene.Pan[coord]);
                // Assert.Same requires the wrapper to hold the same CoreBlock instance as the
                // model, not an equal copy.
                Assert.Same(scene.Pan[coord], scene[coord].Block);
                Assert.Equal(scene.Pan[coord].Data.Name, scene[coord].Image.sprite.name);
            }
            // Starting must settle any ready-made runs, so a fresh board has nothing left to
            // match.
            Assert.Empty(scene.Pan.FindMatches());
        }

        [Fact]
        public void ASwapThatMakesARunEndsTheRoundAndOtherSwapsAreRefused()
        {
            PuzzlePanScene scene = TestScene.Start(3);
            // After this painting, the blocks at (0,8), (1,8) and (3,8) are expected to form a run
            // once (3,8) moves into (2,8).
            TestScene.PaintKnownSwap(scene);
            List<Coordinate> coords = scene.Pan.GetAllValidCoords();
            // This snapshot of every cell is taken so the test can show that refused swaps leave
            // both model and wrappers untouched.
            List<CoreBlock> before = coords.ConvertAll(delegate(Coordinate c) { return scene.Pan[c]; });
            // Infection sources are counted before the round so the end of the test can show that
            // the settling round spread infection.
            int infected = scene.Pan.FindBlocks(delegate(CoreBlock b) { return CoreDefine.IsInfectSource(b.ID); }).Count;

            // These two cells are adjacent, but swapping them forms no run, so the swap is
            // refused.
            Assert.False(scene.SwitchBlock(new Coordinate(0, 8), new Coordinate(1, 8)));
            // Cells two apart are not neighbours, so this swap is refused whatever their colours.
            Assert.False(scene.SwitchBlock(new Coordinate(2, 8), new Coordinate(4, 8)));
            for(int i = 0; i < coords.Count; i++)
            {
                Assert.Same(before[i], scene.Pan[coords[i]]);
                Assert.Same(before[i], scene[coords[i]].Block);
            }
            Assert.False(scene.BlockSwitched);

            // These are the three blocks expected to form the run once (3,8) slides left into
            // (2,8).
            List<CoreBlock> run = new List<CoreBlock> { scene.Pan[new Coordinate(0, 8)], scene.Pan[new Coordinate(1, 8)], scene.Pan[new Coordinate(3, 8)] };
            Assert.True(scene.SwitchBlock(new Coordinate(2, 8), new Coordinate(3, 8)));
            Assert.True(scene.BlockSwitched);
            // Three simulated seconds are taken as enough for elimination, falls and refills to
            // finish.
            TestScene.Step(3f);

            // None of the run's blocks may remain in any cell; they must have been removed, not
            // merely moved.
            Assert.All(coords, delegate(Coordinate c) { Assert.DoesNotContain(scene.Pan[c], run); });
            Assert.All(coords, delegate(Coordinate c) { Assert.Same(scene.Pan[c], scene[c].Block); });
            Assert.Empty(scene.Pan.FindMatches());
            Assert.False(scene.BlockSwitched);
            // Settling the round must add infection sources, so the count rises above the one
            // taken before the swap.
            Assert.True(scene.Pan.FindBlocks(delegate(CoreBlock b) { return CoreDefine.IsInfectSource(b.ID); }).Count > infected);
        }

        [Fact]
        public void ScriptedUpBufferFallsInOrderAboveTheBoard()
        {
            CoreBlockPan pan = NewPan(2);

            // Each source row above column 4 yields a fixed id from level 2's scripted buffer, in
            // order, whatever the random state.
            Assert.Equal(140004, pan.Spawner.Spawn(new Coordinate(4, 9), new Coordinate(4, 0)).ID);
            Assert.Equal(140004, pan.Spawner.Spawn(new Coordinate(4, 10), new Coordinate(4, 1)).ID);
            Assert.Equal(140005, pan.Spawner.Spawn(new Coordinate(4, 11), new Coordinate(4, 2)).ID);
            Assert.Equal(140002, pan.Spawner.Spawn(new Coordinate(4, 13), new Coordinate(4, 4)).ID);
        }

        [Fact]
        public void SpawnTakesTheDropTableBeforePendingCollectBlocksAndRestrictions()
        {
            CoreBlockPan pan = NewPan(6);
            Coordinate to = new Coordinate(2, 5);
            // The spawn target carries a WouldNotMatch restriction, yet all 20 rolls must stay
            // within the drop table and collect id 140085.
            pan.Spawner.AddSpawnRestriction(to, new SpawnRestrictArg(SpawnRestrictType.WouldNotMatch));

            for(int i = 0; i < 20; i++)
            {
                int id = pan.Spawner.Spawn(new Coordinate(2, 9), to).ID;
                Assert.Contains(id, new int[] { 140085, 140001, 140002, 140003 });
            }
        }

        [Fact]
        public void RestrictionSpawnsAColourThatMatchesNoNeighbour()
        {
            CoreBlockPan pan = NewPan(1);
            Coordinate to = new Coordinate(1, 4);
            pan.Spawner.AddSpawnRestriction(to, new SpawnRestrictArg(SpawnRestrictType.WouldNotMatch));

            CoreBlock block = pan.Spawner.Spawn(new Coordinate(1, 9), to);

            // Every in-board neighbour of the target must differ in match type from the new block.
            foreach(Coordinate near in pan.GetValidNearCoords(to))
            {
                Assert.NotEqual(pan[near].MatchType, block.MatchType);
            }
        }

        [Fact]
        public void ConfigPercentagesChooseTheColoursWhenColorCountIsZero()
        {
            CoreBlockPan pan = NewPan(1);

            // Assert.Equal compares the arrays element by element, so the order of OnMatchTypes is
            // checked as well as its members.
            Assert.Equal(new MatchType[] { MatchType.Green, MatchType.Yellow, MatchType.White, MatchType.Blue, MatchType.Red }, pan.Spawner.OnMatchTypes);
        }

        [Fact]
        public void TeamWeaponColoursComeFirstThenHeroColoursThenRandomExtras()
        {
            UserCharacterData characters = Singleton<UserDataManager>.Instance.UserCharacterData;
            characters.OnBattleCharacters = new List<GameCharacterData>
            {
                new GameCharacterData { WeaponBlockType = (BlockType)140001 },
                new GameCharacterData { WeaponBlockType = (BlockType)140001 },
                new GameCharacterData { WeaponBlockType = (BlockType)140003 },
            };
            characters.HeroData.AllBlockType = new List<BlockType> { (BlockType)140005, (BlockType)140003 };
            List<BlockType> fired = null;
            // The handler stores the list the event reports, so it can be compared with the
            // spawner's types.
            System.EventHandler<OnBattleBlockTypeInitedArg> handler = delegate(object sender, OnBattleBlockTypeInitedArg arg) { fired = arg.OnBattleBlockType; };
            Singleton<EventSystem>.Instance.BattleBlockTypeInitedHandler += handler;
            try
            {
                // The pan is built only after subscribing, because the event fires while the pan
                // is being set up.
                CoreBlockPan pan = NewPan(7);

                BlockType[] types = pan.Spawner.OnBattleTypes;
                Assert.Equal(4, types.Length);
                // Worked trace: the weapons 140001, 140001 and 140003 give 140001 and 140003, with
                // the repeat dropped. The hero's 140005 and 140003 add only 140005, since 140003
                // is already present. The fourth slot is then filled by one random normal type.
                Assert.Equal(new BlockType[] { (BlockType)140001, (BlockType)140003, (BlockType)140005 }, new List<BlockType>(types).GetRange(0, 3));
                Assert.Single(pan.Spawner.RandomPickNormalType);
                Assert.True(CoreDefine.IsNormal(types[3]));
                // The fired list must have the same contents as OnBattleTypes.
                Assert.Equal(types, fired);
                Assert.Contains((BlockType)CoreDefine.MatchTypeToAddTime(MatchType.Green), pan.OnBattleAddType);
            }
            finally
            {
                // The handler and character lists are undone because these singletons carry over
                // into every later test.
                Singleton<EventSystem>.Instance.BattleBlockTypeInitedHandler -= handler;
                characters.OnBattleCharacters = new List<GameCharacterData>();
                characters.HeroData.AllBlockType = new List<BlockType>();
            }
        }

        /// <summary>
        /// Builds a fresh level 1 pan on each call, reseeded to 1, so differing counts come only
        /// from the user data the caller changed. It counts how many of 2000 spawns into column 1
        /// give the id.
        /// </summary>
        private static int CountRolls(int id)
        {
            CoreBlockPan pan = NewPan(1);
            int count = 0;
            for(int i = 0; i < 2000; i++)
            {
                if(pan.Spawner.Spawn(new Coordinate(1, 9), new Coordinate(1, 0)).ID == id)
                {
                    count++;
                }
            }
            return count;
        }

        [Fact]
        public void DifficultyReliefCapsTheFirstNonTargetColourOnEveryThirdFailOfTheLatestLevel()
        {
            UserLevelData levelData = Singleton<UserDataManager>.Instance.UserLevelData;
            try
            {
                levelData.LatestLevel = 1;
                levelData.FailCount = 2;
                // With two fails, the roll is taken without relief.
                int before = CountRolls(140001);
                levelData.FailCount = 3;
                int relieved = CountRolls(140001);
                levelData.LatestLevel = 2;
                // Level 1 is no longer the latest level here, so the same fail count of 3 gives no
                // relief.
                int otherLevel = CountRolls(140001);

                // About a fifth of the 2000 rolls is expected normally (300 to 500). With relief,
                // only 60 to 180 are expected (3% to 9%). Only fail counts 2 and 3 are tried.
                Assert.InRange(before, 300, 500);
                Assert.InRange(relieved, 60, 180);
                Assert.InRange(otherLevel, 300, 500);
            }
            finally
            {
                // These are reset to zero so later tests roll without relief.
                levelData.LatestLevel = 0;
                levelData.FailCount = 0;
            }
        }

        [Fact]
        public void CollectBlocksAreCountedAgainstTheirPoolAndTheBoardCap()
        {
            CoreBlockPan pan = NewPan(6);
            CoreSpawner spawner = pan.Spawner;
            // Level 6 starts with four 140085 collect blocks waiting in the pool.
            Assert.Equal(4, spawner.m_pendingCollectBlock[140085].Count);

            // Together, AddCollectBlock and the one spawned block move two blocks from the pool to
            // the board: the pending count goes from 4 to 2 and the on-board count goes to 2.
            spawner.AddCollectBlock(140085);
            CoreBlock second = null;
            // This loop only ends if the random roll can still give 140085, which needs a
            // non-empty pool and the board cap not yet reached.
            while(second == null || second.ID != 140085)
            {
                second = spawner.Spawn(new Coordinate(2, 9), new Coordinate(2, 5));
            }
            Assert.Equal(2, spawner.m_currentOnCountDic[140085]);
            Assert.Equal(2, spawner.m_pendingCollectBlock[140085].Count);
            // At the cap of two on the board no more collect blocks drop.
            for(int i = 0; i < 50; i++)
            {
                Assert.NotEqual(140085, spawner.Spawn(new Coordinate(2, 9), new Coordinate(2, 5)).ID);
            }

            // Removing the same block three times takes the on-board count from 2 to 1 to 0, and
            // it then stays at 0.
            spawner.RemoveCollectBlock(second);
            spawner.RemoveCollectBlock(second);
            spawner.RemoveCollectBlock(second);
            Assert.Equal(0, spawner.m_currentOnCountDic[140085]);

            // A collect block of an id the level gives no total is taken off uncounted.
            BlockInitArg arg = new BlockInitArg(pan);
            arg.Id = 140086;
            pan.PlaceBlock(new CoreBlock(arg), new Coordinate(4, 4));
            // Removing this uncounted collect block must not throw, and the cell must be left
            // empty.
            pan.RemoveBlock(new Coordinate(4, 4));
            Assert.Null(pan[new Coordinate(4, 4)]);
        }

        [Fact]
        public void GenerationRerollsCrystalsAndBigBlocksAndGivesCloudsTheBun()
        {
            CoreBlockPan pan = NewPan(5);
            for(int i = 0; i < 300; i++)
            {
                // Over 300 ordinary generations on level 5, any big-block id must be rerolled
                // away.
                BlockInitArg arg = pan.Spawner.GenerateBlockInitArg(null, true);
                Assert.False(CoreDefine.IsBigBlock(arg.Id));
            }
            BlockInitArg bigArg = new BlockInitArg(pan);
            bigArg.Id = 150001;
            // An arg that already carries big id 150001 keeps it when passed to
            // GenerateBigBlockInitArg.
            Assert.Equal(150001, pan.Spawner.GenerateBigBlockInitArg(bigArg, 1000f).Id);

            pan = NewPan(1);
            int buns = 0;
            int clouds = 0;
            for(int i = 0; i < 2000; i++)
            {
                BlockInitArg arg = pan.Spawner.GenerateBlockInitArg(null, true);
                // Id 140092 is never produced by generation on level 1.
                Assert.NotEqual(140092, arg.Id);
                if(CoreDefine.IsCloud(arg.Id))
                {
                    clouds++;
                    buns += arg.BuffID == 700004 ? 1 : 0;
                }
                else
                {
                    Assert.Equal(0, arg.BuffID);
                }
            }
            // Cloud args carry buff 700004 between a fifth and two fifths of the time; for
            // example, 100 clouds allow 20 to 40 buns.
            Assert.InRange(buns, clouds / 5, clouds * 2 / 5);
        }

        [Fact]
        public void PresetColourNotInPlayIsMappedToAReserveColour()
        {
            CoreBlockPan pan = NewPan(1);
            // Purple is not among level 1's colours (Green, Yellow, White, Blue, Red), so it must
            // be mapped onto one of them.
            pan.Spawner.ConfigTypeToOnBattleType(MatchType.Purple);

            MatchType mapped = BlockInstanceDataManager.Instance.GetData(pan.Spawner.PanConfigToOnBattleType[MatchType.Purple]).MatchData.MatchType;
            Assert.Contains(mapped, pan.Spawner.OnMatchTypes);
            // The shield mapping must follow the same colour that Purple was mapped to.
            Assert.Equal((int)CoreDefine.MatchTypeToShield(mapped), pan.Spawner.PanConfigToShieldType[MatchType.Purple]);
        }

        [Fact]
        public void ADropFromADropPointColumnPlaysItsDropAnimation()
        {
            PuzzlePanScene scene = TestScene.Start(6);
            // A drop point that has not played any state yet reports null, which is treated here
            // as idle. In level 6, column 2 has a drop point and column 4 has none.
            Assert.Equal("Pre_DropPoint_Idle", scene.DropPointManager.m_DropPoint[2].CurrentState ?? "Pre_DropPoint_Idle");
            Assert.False(scene.DropPointManager.m_DropPoint.ContainsKey(4));

            scene.RemoveWrapperAndBlock(new Coordinate(2, 3));
            // Emptying the cell alone starts nothing; the fall check has to be marked ready for
            // the drop to run on the next step.
            scene.CheckNodes[CheckTag.FallCheck].SetReady(true);
            TestScene.Step(0.1f);

            Assert.Equal("Pre_DropPoint_Drop", scene.DropPointManager.m_DropPoint[2].CurrentState);
            // Reset returns every drop point to its idle state.
            scene.DropPointManager.Reset();
            Assert.Equal("Pre_DropPoint_Idle", scene.DropPointManager.m_DropPoint[2].CurrentState);
        }

        [Fact]
        public void JuiceAppearFxPlaysUnderTheBackRootFor1Point2Seconds()
        {
            PuzzlePanScene scene = TestScene.Start(5);
            Transform backRoot = scene.FXManager.BackRoot.transform;

            scene.JuiceManager.PlayJuiceAppearFx(new Coordinate(0, 0));
            Assert.Equal(1, TestScene.CountChildren(backRoot, "FX_PanBlock_Juice_Appear2"));
            TestScene.Step(1.1f);
            // At 1.1 seconds the effect is still present; by 1.3 seconds it is gone, which places
            // its lifetime between the two.
            Assert.Equal(1, TestScene.CountChildren(backRoot, "FX_PanBlock_Juice_Appear2"));
            TestScene.Step(0.2f);
            Assert.Equal(0, TestScene.CountChildren(backRoot, "FX_PanBlock_Juice_Appear2"));
        }

        /// <summary>
        /// Removes the blocks at the cells, handed to the board as a skill hands them, with the run
        /// of a player's known swap in the top-left corner.
        /// </summary>
        private static void Eliminate(PuzzlePanScene scene, params Coordinate[] coords)
        {
            // coords must contain at least one cell, because coords[0] is read.
            scene.Pan.AddMatchedUnit(new CoreMatchListUnit(new List<Coordinate>(coords), TriggerType.Skill, BlockProperType.None, coords[0]));
            TestScene.Swap(scene);
        }

        [Fact]
        public void KeyEliminateOpensOnlyTheBoxesAnEliminationHit()
        {
            PuzzlePanScene scene = TestScene.Start(5, 8);
            List<CoreBlock> boxed = new List<CoreBlock>(scene.Pan.BoxManager.BoxedBlock);
            Assert.Equal(2, boxed.Count);
            CoreBlock hit = boxed[0];
            CoreBlock untouched = boxed[1];

            // The eliminated cell is to the right of the first boxed block.
            Eliminate(scene, new Coordinate(hit.Coord.x + 1, hit.Coord.y));
            TestScene.StepUntil(delegate { return hit.BuffData == null; });

            Assert.Null(hit.BuffData);
            Assert.Equal(new CoreBlock[] { untouched }, scene.Pan.BoxManager.BoxedBlock);
            // The second boxed block must keep its box, untouched by the nearby elimination.
            Assert.False(untouched.IsBuffEffected);
            Assert.NotNull(untouched.BuffData);
            // Exactly one box-opening effect plays, one for each box opened.
            Assert.Equal(1, TestScene.CountChildren(scene.FXManager.FrontRoot.transform, "FX_Box_Disappear3"));
        }

        [Fact]
        public void ABlockFallingFromABoardCellKeepsItsWrapper()
        {
            PuzzlePanScene scene = TestScene.Start(1);
            PuzzleBlockWrapper wrapper = scene[new Coordinate(4, 5)];
            CoreBlock block = wrapper.Block;
            // A made-up state is played so that the test can tell whether the same wrapper and
            // animator survive the fall.
            wrapper.Animator.Play("Test_State");

            Eliminate(scene, new Coordinate(4, 4));
            TestScene.Step(2f);

            Assert.Same(block, scene.Pan[new Coordinate(4, 4)]);
            Assert.Same(wrapper, scene[new Coordinate(4, 4)]);
            // The wrapper moved down with its block rather than being rebuilt, since its animator
            // still shows the made-up state.
            Assert.Equal("Test_State", wrapper.Animator.CurrentState);
        }

        [Fact]
        public void BigBlockHasItsBlanksAndLeavesWhenEliminationsSpendItsLife()
        {
            PuzzlePanScene scene = TestScene.Start(5);
            Coordinate anchor = new Coordinate(1, 0);
            PuzzleBlockBigWrapper wrapper = scene.BigBlockManager.GetBigBlockWrapperByCoord(anchor);
            List<PuzzleBlockBlankWrapper> blanks = scene.BigBlockManager.BigBlockWrappers[wrapper];
            Assert.Equal(3, blanks.Count);
            // The anchor is (1,0), and its third blank covers (2,1); the scene returns that blank
            // wrapper for the cell.
            Assert.Equal(new Coordinate(2, 1), blanks[2].BlockCoord);
            Assert.Same(blanks[2], scene[new Coordinate(2, 1)]);

            CoreBlock bigBlock = scene.Pan[anchor];
            int life = bigBlock.Life;
            Assert.Equal(life.ToString(), wrapper.LifeText.text);
            // (3,0) is next to the big block, so eliminating it costs one life, which the life
            // text then shows.
            Eliminate(scene, new Coordinate(3, 0));
            TestScene.Step(2f);
            Assert.Equal((life - 1).ToString(), wrapper.LifeText.text);
            // These three cells beside the big block are meant to spend the rest of its life.
            Eliminate(scene, new Coordinate(3, 0), new Coordinate(3, 1), new Coordinate(1, 2));
            TestScene.Step(2f);

            // This uses == rather than Assert.Null because a destroyed Unity object compares equal
            // to null while the reference is still set.
            Assert.True(wrapper == null);
            Assert.Empty(scene.BigBlockManager.BigBlockWrappers);
            Assert.Empty(scene.Pan.BigBlockManager.BigBlocks);
            // The anchor cell is refilled with an ordinary block, not a big one.
            Assert.True(CoreDefine.IsBlock(scene.Pan[anchor].ID) && !CoreDefine.IsBigBlock(scene.Pan[anchor].ID));
            // The cell that was a blank now gets a regular wrapper.
            Assert.IsNotType<PuzzleBlockBlankWrapper>(scene[new Coordinate(2, 1)]);
        }
    }
}
