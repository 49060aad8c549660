/*
 * Runs the board's moving and spreading creatures (moles, infection sources and bats) through full
 * scene rounds. Each test finds or paints creature cells by id, starts a round with the known
 * swap, and steps simulated time until a condition holds. It then checks the model cells, the
 * wrappers and their animator states, the effects under the FX roots, and the events fired.
 * FindAll and PlaceBats give each test a known set of creature cells before the swap.
 */
using System.Collections.Generic;
using UnityEngine;
using CitrusFramework;
using Atlantis;
using Atlantis.Core;
using Xunit;

namespace Atlantis.Tests
{
    public class CreatureTests
    {
        /// <summary>
        /// Returns, in the order of GetAllValidCoords, every cell holding the id, skipping empty
        /// cells.
        /// </summary>
        private static List<Coordinate> FindAll(PuzzlePanScene scene, int id)
        {
            List<Coordinate> coords = new List<Coordinate>();
            foreach(Coordinate coord in scene.Pan.GetAllValidCoords())
            {
                if(scene.Pan[coord] != null && scene.Pan[coord].ID == id)
                {
                    coords.Add(coord);
                }
            }
            return coords;
        }

        [Fact]
        public void MoleEatsANeighbourThenRecoversAndAnotherAppears()
        {
            PuzzlePanScene scene = TestScene.Start(3);
            CoreBlock mole = scene.Pan[FindAll(scene, CoreDefine.MOLE)[0]];
            Coordinate start = mole.Coord;
            // The log is cleared so the sound check only sees messages from this round.
            Debug.Logs.Clear();

            TestScene.Swap(scene);
            TestScene.StepUntil(delegate { return mole.Coord != start; });

            PuzzleBlockMoleWrapper moleWrapper = (PuzzleBlockMoleWrapper)scene[mole.Coord];
            // The mole must move to an adjacent cell, with a distance of exactly 1; for example,
            // (3,4) to (3,5) gives 0 + 1.
            Assert.Equal(1, System.Math.Abs(mole.Coord.x - start.x) + System.Math.Abs(mole.Coord.y - start.y));
            Assert.Equal("MoleNormal_Eat", moleWrapper.Animator.CurrentState);
            Assert.Contains("Play sound: Audio_MoleEat", Debug.Logs);
            // After three more seconds the board must be settled, with no runs, no empty cells,
            // the mole idle and no auto-recover pending.
            TestScene.Step(3f);
            Assert.Empty(scene.Pan.FindMatches());
            Assert.All(scene.Pan.GetAllValidCoords(), delegate(Coordinate c) { Assert.NotNull(scene.Pan[c]); });
            Assert.Equal("MoleNormal_Idle", ((PuzzleBlockMoleWrapper)scene[mole.Coord]).Animator.CurrentState);
            Assert.False(scene.MoleManager.CheckAutoRecover());

            scene.RemoveWrapperAndBlock(mole.Coord);
            // Level 3 starts with two moles, so one is left after removing this one.
            Assert.Single(FindAll(scene, CoreDefine.MOLE));
            TestScene.Swap(scene);
            // A new mole must appear, bringing the count back to 2 and playing one grass effect.
            TestScene.StepUntil(delegate { return FindAll(scene, CoreDefine.MOLE).Count == 2; });
            Assert.Equal(1, TestScene.CountChildren(scene.FXManager.FrontRoot.transform, "FX_MoleNormal_Grassappear"));
            TestScene.Step(0.5f);
            foreach(Coordinate coord in FindAll(scene, CoreDefine.MOLE))
            {
                // Half a second later, every mole cell has a mole wrapper, including the new one.
                Assert.IsType<PuzzleBlockMoleWrapper>(scene[coord]);
            }
        }

        [Fact]
        public void InfectionSpreadsToANeighbourAndPlaysBothAnimations()
        {
            PuzzlePanScene scene = TestScene.Start(3);
            CoreBlock source = scene.Pan[FindAll(scene, 140077)[0]];
            // Only the cell above the source is left to infect.
            Coordinate above = new Coordinate(source.Coord.x, source.Coord.y + 1);
            foreach(Coordinate near in scene.Pan.GetValidNearCoords(source.Coord))
            {
                if(near != above)
                {
                    // These neighbours are painted with id 140070, which the test relies on never
                    // being chosen for infection.
                    TestScene.Paint(scene, near, 140070);
                }
            }

            TestScene.Swap(scene);
            // The round is stepped until the source records an infection pair.
            TestScene.StepUntil(delegate { return scene.Pan.InjectManager.InjectOnePairs.ContainsKey(source); });

            Assert.Equal("InfectSource_Infect", scene[source.Coord].Animator.CurrentState);
            Assert.Equal(above, scene.Pan.InjectManager.InjectOnePairs[source][0].Coord);
            // The infected cell takes the source's own id.
            Assert.Equal(140077, scene.Pan[above].ID);
            // The infected cell plays its own state, separate from the source's infect state.
            Assert.Equal("nianyeshang", scene[above].Animator.CurrentState);
        }

        [Fact]
        public void ASourceWithNoNormalNeighbourInfectsNothing()
        {
            PuzzlePanScene scene = TestScene.Start(3);
            Coordinate source = FindAll(scene, 140078)[0];
            foreach(Coordinate near in scene.Pan.GetValidNearCoords(source))
            {
                TestScene.Paint(scene, near, 140070);
            }

            // Inject is called directly, without a round, and with every neighbour painted, the
            // source has no cell to take.
            scene.Pan.InjectManager.Inject();

            Assert.False(scene.Pan.InjectManager.InjectOnePairs.ContainsKey(scene.Pan[source]));
        }

        private static void PlaceBats(PuzzlePanScene scene, params Coordinate[] coords)
        {
            // Every existing bat is removed first, so only the bats placed here can act.
            foreach(Coordinate bat in FindAll(scene, 140113))
            {
                scene.RemoveWrapperAndBlock(bat);
            }
            foreach(Coordinate coord in coords)
            {
                TestScene.Paint(scene, coord, 140113);
            }
        }

        [Fact]
        public void BatSwapsWithTheBlockAboveAndReadiesElimination()
        {
            PuzzlePanScene scene = TestScene.Start(4);
            BlockInitArg bigBlock = new BlockInitArg(scene.Pan);
            bigBlock.Id = 150001;
            bigBlock.Coord = new Coordinate(6, 5);
            // The big block at (6,5) sits above the bat at (6,4), and the test expects the bats at
            // (6,4) and (7,4) to stay put while the bat at (5,4) moves.
            scene.Pan.BigBlockManager.AddBigBlock(bigBlock);
            Coordinate from = new Coordinate(5, 4);
            Coordinate above = new Coordinate(5, 5);
            PlaceBats(scene, from, new Coordinate(6, 4), new Coordinate(7, 4));
            CoreBlock bat = scene.Pan[from];
            CoreBlock other = scene.Pan[above];

            TestScene.Swap(scene);
            TestScene.StepUntil(delegate { return scene[from].Animator.CurrentState == "Bat_Move"; });
            Assert.Equal(1, TestScene.CountChildren(scene.FXManager.FrontRoot.transform, "FX_Block_Bat_Fly"));
            // 0.9 seconds after the move state starts, the swap must be finished and the fly
            // effect gone.
            TestScene.Step(0.9f);

            Assert.Same(bat, scene.Pan[above]);
            Assert.Same(other, scene.Pan[from]);
            Assert.True(CoreDefine.IsBat(scene.Pan[new Coordinate(6, 4)].ID) && CoreDefine.IsBat(scene.Pan[new Coordinate(7, 4)].ID));
            Assert.Same(bat, scene[above].Block);
            Assert.Equal("Bat_Idle", scene[above].Animator.CurrentState);
            Assert.Equal(0, TestScene.CountChildren(scene.FXManager.FrontRoot.transform, "FX_Block_Bat_Fly"));
            // The swap may or may not have made a run; if it did, the elimination check must
            // already be ready.
            Assert.True(scene.CheckNodes[CheckTag.EliminateCheck].IsReady || !scene.Pan.HasMatch());
        }

        [Fact]
        public void BatInTheTopRowFliesOutBreaksTheFenceAndFailsTheLevelUntilMovesAreBought()
        {
            PuzzlePanScene scene = TestScene.Start(4);
            Coordinate top = new Coordinate(7, 8);
            PlaceBats(scene, top);
            LevelFailArg failed = null;
            System.EventHandler<LevelFailArg> handler = delegate(object sender, LevelFailArg arg) { failed = arg; };
            Singleton<EventSystem>.Instance.LevelFailHandler += handler;
            try
            {
                TestScene.Swap(scene);
                TestScene.Step(3f);

                Assert.NotNull(failed);
                Assert.Equal(LevelFailReasonType.BatFly, failed.failReason);
                // The bat that flew out is replaced by a block whose match type differs from every
                // neighbour.
                Assert.False(CoreDefine.IsBat(scene.Pan[top].ID));
                Assert.Same(scene.Pan[top], scene[top].Block);
                Assert.True(scene.BatFenceBreak.activeSelf);
                Assert.False(scene.BatFenceNormal.activeSelf);
                foreach(Coordinate near in scene.Pan.GetValidNearCoords(top))
                {
                    Assert.NotEqual(scene.Pan[near].MatchType, scene.Pan[top].MatchType);
                }

                RefreshLimitArg buy = new RefreshLimitArg();
                buy.BuyAddMove = true;
                Singleton<EventSystem>.Instance.FireRefreshLimitEvent(this, buy);
                // Buying moves starts the fence forming; about two seconds later it is back to
                // normal.
                Assert.True(scene.BatFenceForm.activeSelf);
                TestScene.Step(2.1f);
                Assert.True(scene.BatFenceNormal.activeSelf);
                Assert.False(scene.BatFenceForm.activeSelf);

                UnityEngine.Object.Destroy(scene.gameObject);
                // Once the scene is destroyed, a new buy event must not restart the fence-forming
                // state.
                Singleton<EventSystem>.Instance.FireRefreshLimitEvent(this, buy);
                Assert.False(scene.BatFenceForm.activeSelf);
            }
            finally
            {
                // The handler is removed because the event system singleton outlives this test.
                Singleton<EventSystem>.Instance.LevelFailHandler -= handler;
                UnityEngine.Object.Destroy(scene.gameObject);
            }
        }

        [Fact]
        public void LevelWithoutBatsHasNoFence()
        {
            PuzzlePanScene scene = TestScene.Start(1);

            Assert.Null(scene.BatFenceRoot);
            // && stops early, so CheckBatMove only runs when the level has a BatMove check node.
            Assert.False(scene.CheckNodes.ContainsKey(CheckTag.BatMove) && scene.BatManager.CheckBatMove());
        }
    }
}
