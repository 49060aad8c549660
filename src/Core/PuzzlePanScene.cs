/*
 * Hosts the visible puzzle on top of the core pan. Start creates the pan, the view roots, a
 * wrapper and a tile for each cell, and the view managers, then registers the check nodes. Update
 * starts at most one node per frame and none while one is running, so the nodes form a chain: a
 * fall readies elimination, an elimination that removes something readies a fall, and a valid swap
 * readies elimination. m_wrappers mirrors the pan's cells, so code that moves or replaces core
 * blocks must refresh or move the matching wrapper. When the loop goes idle after a swap, the
 * round-end nodes are readied.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CitrusFramework;
using DG.Tweening;

namespace Atlantis.Core
{
    /// <summary>
    /// The puzzle scene: builds the board of GameManager's level, one wrapper per cell and the
    /// puzzle managers, and runs the check loop: when no node runs, the first ready node in
    /// CheckTag order runs.
    /// </summary>
    public class PuzzlePanScene : MonoBehaviour
    {
        /// <summary>
        /// Tween and effect durations in seconds: the fall slide, the boss flash and the swap
        /// slide.
        /// </summary>
        public const float FALLTIME = 0.2f;
        public const float FLASHTIME = 0.3f;
        public const float SWITCHTIME = 0.15f;

        public CoreBlockPan Pan;
        public LevelData CurrentLevelData;
        public PuzzleFXManager FXManager;
        public PuzzleCounter PuzzleCounter;
        public MoveVars moveVars = new MoveVars();
        public GameObject ExtraRoot;
        public GameObject BatFenceRoot;
        public GameObject BatFenceNormal;
        public GameObject BatFenceBreak;
        public GameObject BatFenceForm;
        // Set by the player's swap (SwitchBlock) until the round ends.
        public bool BlockSwitched;
        /// <summary>
        /// Update scans tags in enum value order, so when several nodes are ready, the lower tag
        /// runs first.
        /// </summary>
        public Dictionary<CheckTag, CheckNode> CheckNodes = new Dictionary<CheckTag, CheckNode>();
        // Collect-target tiles turned into another kind, per tile id.
        public Dictionary<int, int> NegativeCollects = new Dictionary<int, int>();

        public PuzzleBoxManager BoxManager;
        public PuzzleJuiceManager JuiceManager;
        public PuzzleEnergyManager EnergyManager;
        public PuzzleDropPointManager DropPointManager;
        public PuzzleInjectManager InjectManager;
        public PuzzleMoleManager MoleManager;
        public PuzzleBigBlockManager BigBlockManager;
        public PuzzleBatManager BatManager;
        public PuzzleSkillManager SkillManager;

        private GameObject m_fxRoot;
        /// <summary>
        /// Indexed [x, y]. Only cells the pan calls valid get a wrapper; the rest stay null.
        /// </summary>
        private PuzzleBlockWrapper[,] m_wrappers = new PuzzleBlockWrapper[CoreDefine.PANWIDTH, CoreDefine.PANHEIGHT];
        /// <summary>
        /// Tile objects under the blocks, kept per cell so that a redraw can destroy the previous
        /// one.
        /// </summary>
        private GameObject[,] m_panBlocks = new GameObject[CoreDefine.PANWIDTH, CoreDefine.PANHEIGHT];

        public PuzzleBlockWrapper this[Coordinate coord]
        {
            get
            {
                // Reads return null for cells off the board instead of throwing.
                return Pan.IsValidCoord(coord) ? m_wrappers[coord.x, coord.y] : null;
            }
        }

        private void Start()
        {
            CurrentLevelData = Singleton<GameManager>.Instance.CurrentLevelData;
            Pan = new CoreBlockPan(CurrentLevelData);
            // Pan must exist before PuzzleCounter, which is given it, and before the cell loop
            // reads its coordinates.
            PuzzleCounter = new PuzzleCounter(Pan);

            moveVars.MoveBlock = CreateChild("Board").transform;
            m_fxRoot = CreateChild("FXRoot");
            // FXManager is created before the cell refresh because RefreshPanBlock puts tiles
            // under its BackRoot.
            FXManager = new PuzzleFXManager(this, m_fxRoot);
            ExtraRoot = CreateChild("ExtraRoot");
            CreateBatFence();

            // BigBlockManager must exist before the loop, because RefreshCoordinate calls it for
            // big block cells.
            BigBlockManager = new PuzzleBigBlockManager(this);
            List<Coordinate> coords = Pan.GetAllValidCoords();
            for(int i = 0; i < coords.Count; i++)
            {
                RefreshCoordinate(coords[i]);
            }

            // These managers can come after the loop: JuiceManager is only called when a juice
            // tile replaces a different earlier tile, which cannot happen on the first draw.
            BoxManager = new PuzzleBoxManager(this);
            JuiceManager = new PuzzleJuiceManager(this);
            EnergyManager = new PuzzleEnergyManager(this);
            DropPointManager = new PuzzleDropPointManager(this);
            InjectManager = new PuzzleInjectManager(this);
            MoleManager = new PuzzleMoleManager(this);
            foreach(CoreBigBlock bigBlock in Pan.BigBlockManager.BigBlocks.Keys)
            {
                BigBlockManager.AddWrapper(bigBlock.Coord);
            }
            BatManager = new PuzzleBatManager(this);
            SkillManager = gameObject.AddComponent<PuzzleSkillManager>();
            SkillManager.AtStart(this);

            // Its condition always holds, so the fall runs whenever it is readied.
            AddCheckNode(CheckTag.FallCheck, delegate { return true; }, PerformFall);
            AddCheckNode(CheckTag.EliminateCheck, Pan.HasMatch, PerformEliminate);
            AddCheckNode(CheckTag.SkillCheck, SkillManager.CheckSkill, SkillManager.PerformSkill);
            // The infection's core step runs as the node's condition: it holds when a block was
            // infected.
            AddCheckNode(CheckTag.InjectCheck, Pan.InjectManager.Inject, PerformInject);
            AddCheckNode(CheckTag.MoleMove, MoleManager.CheckAutoMove, delegate(CheckNode node)
            {
                MoleManager.PerformAutoMove(node);
                // A mole leaves its old cell empty, so a fall is readied after every move.
                CheckNodes[CheckTag.FallCheck].SetReady(true);
            });
            AddCheckNode(CheckTag.MoleRecover, MoleManager.CheckAutoRecover, MoleManager.PerformAutoRecover);
            AddCheckNode(CheckTag.MoleAppear, MoleManager.CheckMoleAppear, MoleManager.PerformMoleAppear);
            AddCheckNode(CheckTag.BatMove, BatManager.CheckBatMove, BatManager.PerformBatMove);
            // The first node to run is a fall.
            CheckNodes[CheckTag.FallCheck].SetReady(true);
        }

        private void OnDestroy()
        {
            BatManager.UnregisterEvents();
        }

        /// <summary>
        /// When the loop is idle, waiting skills are played first; then a pending swap ends the
        /// round.
        /// </summary>
        private void Update()
        {
            // While any node is running, nothing else starts and the round cannot end.
            foreach(CheckNode node in CheckNodes.Values)
            {
                if(node.IsRunning)
                {
                    return;
                }
            }

            if(IsIdle())
            {
                // Waiting skills go first. BlockSwitched stays set meanwhile, so the round only
                // ends once no skill is waiting.
                if(SkillManager.CheckSkill())
                {
                    CheckNodes[CheckTag.SkillCheck].SetReady(true);
                }
                else if(BlockSwitched)
                {
                    EndRound();
                }
            }

            // Only the first ready node is started in this frame; the others wait for later
            // frames.
            foreach(CheckTag tag in Enum.GetValues(typeof(CheckTag)))
            {
                if(CheckNodes.ContainsKey(tag) && CheckNodes[tag].IsReady)
                {
                    CheckNodes[tag].Run();
                    return;
                }
            }
        }

        private bool IsIdle()
        {
            foreach(CheckNode node in CheckNodes.Values)
            {
                if(node.IsReady || node.IsRunning)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The round's end: the skills' timed effects count down and the round nodes are readied.
        /// </summary>
        private void EndRound()
        {
            BlockSwitched = false;
            SkillManager.RoundEnd();
            // Walks tag values from InjectCheck to BatMove. Every tag in that range must have a
            // node, because the dictionary indexer throws for a missing key.
            for(CheckTag tag = CheckTag.InjectCheck; tag <= CheckTag.BatMove; tag++)
            {
                CheckNodes[tag].SetReady(true);
            }
        }

        /// <summary>
        /// The player's move, called by the host's input: taken while the loop is idle, for two
        /// neighbouring matchable blocks, when the swap makes a run.
        /// </summary>
        public bool SwitchBlock(Coordinate from, Coordinate to)
        {
            // The null tests come before IsMatchable, so the short-circuit never reads the ID of
            // an empty cell.
            if(!IsIdle() || !Pan.GetValidNearCoords(from).Contains(to) || Pan[from] == null || Pan[to] == null
                || !CoreDefine.IsMatchable(Pan[from].ID) || !CoreDefine.IsMatchable(Pan[to].ID))
            {
                return false;
            }

            // The swap is first tried on the core pan. If it makes no run it is undone, so a
            // refused swap leaves the board as it was.
            SwapBlocks(from, to);
            if(Pan.FindMatches().Count == 0)
            {
                SwapBlocks(from, to);
                return false;
            }

            // The from wrapper is saved first because the next MoveWrapper writes the to wrapper
            // into the from slot.
            PuzzleBlockWrapper wrapper = this[from];
            MoveWrapper(this[to], to, from, SWITCHTIME);
            MoveWrapper(wrapper, from, to, SWITCHTIME);
            BlockSwitched = true;
            // Only elimination is readied here; BlockSwitched makes Update end the round once the
            // chain settles.
            CheckNodes[CheckTag.EliminateCheck].SetReady(true);
            return true;
        }

        private void SwapBlocks(Coordinate a, Coordinate b)
        {
            // Holds a's block before PlaceBlock overwrites a.
            CoreBlock block = Pan[a];
            Pan.PlaceBlock(Pan[b], a);
            Pan.PlaceBlock(block, b);
        }

        private Tweener MoveWrapper(PuzzleBlockWrapper wrapper, Coordinate from, Coordinate to, float time)
        {
            // Writes the slot and snaps the wrapper to from's position, then slides it to to's
            // position. The tweener is returned so that PerformFall can run all moves in one
            // sequence.
            PlaceWrapper(wrapper, to);
            wrapper.transform.localPosition = CoreUtility.CoordinateToPosition(from);
            return wrapper.transform.DOLocalMove(CoreUtility.CoordinateToPosition(to), time);
        }

        private void AddCheckNode(CheckTag tag, Func<bool> condition, Action<CheckNode> action)
        {
            // A second node for the same tag replaces the first.
            CheckNodes[tag] = new CheckNode(condition, action);
        }

        private GameObject CreateChild(string name)
        {
            GameObject child = new GameObject(name);
            child.transform.parent = transform;
            child.transform.localPosition = Vector3.zero;
            return child;
        }

        /// <summary>
        /// The fence along the board's top with its intact, broken and re-forming looks under one
        /// strip; PuzzleBatManager takes it away on levels without bats.
        /// </summary>
        private void CreateBatFence()
        {
            BatFenceRoot = CreateChild("BatFenceRoot");
            GameObject strip = new GameObject("BatFence");
            strip.AddComponent<RectTransform>();
            strip.transform.parent = BatFenceRoot.transform;
            BatFenceNormal = new GameObject("BatFence_Normal");
            BatFenceNormal.transform.parent = strip.transform;
            BatFenceBreak = new GameObject("BatFence_Break");
            BatFenceBreak.transform.parent = strip.transform;
            BatFenceForm = new GameObject("BatFence_Form");
            BatFenceForm.transform.parent = strip.transform;
        }

        /// <summary>
        /// Moves each fallen or spawned wrapper from where its block came from to its cell, and
        /// readies the eliminate check when all have landed. A block that falls from a board cell
        /// keeps its wrapper; spawned blocks get new ones.
        /// </summary>
        private void PerformFall(CheckNode node)
        {
            // Each pair is a fallen or spawned block, whose Coord is now its new cell, and the
            // cell it came from.
            List<KeyValuePair<CoreBlock, Coordinate>> moves = Pan.Fall();
            List<PuzzleBlockWrapper> fallen = new List<PuzzleBlockWrapper>();
            for(int i = 0; i < moves.Count; i++)
            {
                // Wrappers are read at the sources before any slot changes. A null means the
                // source had no wrapper, as for a block coming from off the board.
                fallen.Add(this[moves[i].Value]);
            }
            Sequence sequence = DOTween.Sequence();
            for(int i = 0; i < moves.Count; i++)
            {
                // Example: for a block falling from (3,5) to (3,4), the wrapper at (3,5) takes
                // slot (3,4) and slides down; if (3,5) is now empty, it gets a new empty wrapper
                // below.
                Coordinate to = moves[i].Key.Coord;
                Coordinate from = moves[i].Value;
                if(fallen[i] == null)
                {
                    // A new block: the drop point animates, and a fresh wrapper is built at the
                    // new cell.
                    DropPointManager.DoDropPointAni(from);
                    RefreshCoordinate(to);
                    fallen[i] = this[to];
                }
                else
                {
                    // The wrapper already at the new cell is destroyed unless it is falling
                    // itself, because it then still has a cell to go to.
                    if(this[to] != null && !fallen.Contains(this[to]))
                    {
                        Destroy(this[to].gameObject);
                    }
                    // Cleared only while the slot still points at this wrapper, because an earlier
                    // move in this loop may have put another wrapper there. Without this, the
                    // second loop's RefreshCoordinate on the emptied source would destroy the
                    // wrapper that just fell.
                    if(this[from] == fallen[i])
                    {
                        m_wrappers[from.x, from.y] = null;
                    }
                }
                // All moves start at time zero, so every block falls together within FALLTIME.
                sequence.Insert(0f, MoveWrapper(fallen[i], from, to, FALLTIME));
            }
            for(int i = 0; i < moves.Count; i++)
            {
                Coordinate from = moves[i].Value;
                // Sources on the board that are now empty get an empty wrapper and their tile
                // redrawn.
                if(Pan.IsValidCoord(from) && Pan[from] == null)
                {
                    RefreshCoordinate(from);
                }
            }
            sequence.OnComplete(delegate
            {
                // The node ends only when the slide has finished, so no other node starts during
                // it.
                node.SetEnd();
                CheckNodes[CheckTag.EliminateCheck].SetReady(true);
            });
        }

        private void PerformEliminate(CheckNode node)
        {
            List<Coordinate> removed = Pan.Eliminate();
            // Runs right after the core elimination, before any cell is redrawn.
            BoxManager.PerformKeyBlockEliminate();
            // Destroyed big blocks lose their wrappers before the removed cells are rebuilt.
            for(int i = 0; i < Pan.DestroyedBigBlocks.Count; i++)
            {
                BigBlockManager.RemoveWrapper(Pan.DestroyedBigBlocks[i]);
            }
            for(int i = 0; i < removed.Count; i++)
            {
                RefreshCoordinate(removed[i]);
            }
            BigBlockManager.RefreshAll();
            node.SetEnd();
            // With nothing removed, no fall is readied, so the loop can go idle.
            if(removed.Count > 0)
            {
                CheckNodes[CheckTag.FallCheck].SetReady(true);
            }
        }

        private void PerformInject(CheckNode node)
        {
            foreach(KeyValuePair<CoreBlock, List<CoreBlock>> pair in Pan.InjectManager.InjectOnePairs)
            {
                InjectManager.PlayInjectSourceAnimation(this[pair.Key.Coord]);
                for(int i = 0; i < pair.Value.Count; i++)
                {
                    // The cell is rebuilt first so that the destination animation plays on the
                    // infected block's new wrapper.
                    RefreshCoordinate(pair.Value[i].Coord);
                    InjectManager.PlayInjectDestinationAnimation(this[pair.Value[i].Coord]);
                }
            }
            node.SetEnd();
        }

        /// <summary>
        /// Replaces the cell's wrapper with a new one for the block there: mole, bat or blank
        /// (for big blocks and the cells they cover) by the block's kind, plain otherwise. The
        /// cell's tile is redrawn too, and a big block's anchor its life.
        /// </summary>
        public void RefreshCoordinate(Coordinate coord)
        {
            // The old wrapper is always destroyed, so a caller that moved it elsewhere must clear
            // this slot first, as PerformFall does.
            PuzzleBlockWrapper old = m_wrappers[coord.x, coord.y];
            if(old != null)
            {
                Destroy(old.gameObject);
            }

            // A cell always gets a wrapper, even when empty: a null block gets a plain wrapper.
            CoreBlock block = Pan[coord];
            GameObject go = new GameObject("Block_" + coord.x + "_" + coord.y);
            go.transform.parent = moveVars.MoveBlock;
            go.transform.localPosition = CoreUtility.CoordinateToPosition(coord);
            PuzzleBlockWrapper wrapper;
            // The type tests come before the ID tests, so a big block or a covered cell always
            // gets the blank wrapper.
            if(block is CoreBigBlock || block is CoreBlankBlock)
            {
                PuzzleBlockBlankWrapper blank = go.AddComponent<PuzzleBlockBlankWrapper>();
                blank.BlockCoord = coord;
                wrapper = blank;
            }
            else if(block != null && CoreDefine.IsMole(block.ID))
            {
                wrapper = go.AddComponent<PuzzleBlockMoleWrapper>();
            }
            else if(block != null && CoreDefine.IsBat(block.ID))
            {
                wrapper = go.AddComponent<PuzzleBlockBatWrapper>();
            }
            else
            {
                wrapper = go.AddComponent<PuzzleBlockWrapper>();
            }
            wrapper.Init(this, block);
            m_wrappers[coord.x, coord.y] = wrapper;
            RefreshPanBlock(coord);
            if(block is CoreBigBlock)
            {
                BigBlockManager.Refresh(coord);
            }
        }

        public void RefreshBlock(Coordinate coord)
        {
            // Keeps the current wrapper and only redraws it, unlike RefreshCoordinate.
            this[coord].Refresh(false);
        }

        /// <summary>
        /// Shows the cell's tile under the blocks, named after the tile's data. A tile that turns
        /// into juice plays the juice's appear effect.
        /// </summary>
        public void RefreshPanBlock(Coordinate coord)
        {
            string oldName = null;
            if(m_panBlocks[coord.x, coord.y] != null)
            {
                // The previous tile's sprite name is read before the tile is destroyed, to tell a
                // real change from a redraw.
                oldName = m_panBlocks[coord.x, coord.y].GetComponent<Image>().sprite.name;
                Destroy(m_panBlocks[coord.x, coord.y]);
                m_panBlocks[coord.x, coord.y] = null;
            }

            CorePanBlock panBlock = Pan.PanBlockArray[coord.x, coord.y];
            if(panBlock != null)
            {
                string name = BlockInstanceDataManager.Instance.GetData(panBlock.ID).Name;
                GameObject go = new GameObject("PanBlock_" + coord.x + "_" + coord.y);
                go.transform.parent = FXManager.BackRoot.transform;
                go.transform.localPosition = CoordinateToFXPostion(coord);
                go.AddComponent<Image>().sprite = SpriteUtility.GetSprite(name);
                m_panBlocks[coord.x, coord.y] = go;
                // A tile redrawn with the same juice sprite plays nothing. Neither does a cell's
                // first draw, because oldName is null then.
                if(CoreDefine.IsJuice(panBlock.ID) && oldName != null && oldName != name)
                {
                    JuiceManager.PlayJuiceAppearFx(coord);
                }
            }
        }

        public void PlaceWrapper(PuzzleBlockWrapper wrapper, Coordinate coord)
        {
            // There is no validity check, and null is allowed, which clears the slot.
            m_wrappers[coord.x, coord.y] = wrapper;
            if(wrapper != null)
            {
                wrapper.transform.localPosition = CoreUtility.CoordinateToPosition(coord);
            }
        }

        public void RemoveWrapperAndBlock(Coordinate coord)
        {
            // The core cell is emptied first so that the rebuilt wrapper is an empty one.
            Pan.RemoveBlock(coord);
            RefreshCoordinate(coord);
        }

        /// <summary>
        /// A tile that is a collect target of the level and is turned into another kind is a
        /// negative collect: it counts one against its target.
        /// </summary>
        public void CheckPanBlockNegativeCollect(CorePanBlock panBlock, int toType)
        {
            // A null tile, or a tile that keeps its id, counts nothing.
            if(panBlock == null || panBlock.ID == toType)
            {
                return;
            }
            for(int i = 0; i < CurrentLevelData.CollectTarget.Count; i++)
            {
                // Counts once per matching target entry, so a tile listed in two targets counts
                // two.
                if((int)CurrentLevelData.CollectTarget[i].Type == panBlock.ID)
                {
                    int count;
                    // TryGetValue leaves count at 0 for a tile not seen yet.
                    NegativeCollects.TryGetValue(panBlock.ID, out count);
                    NegativeCollects[panBlock.ID] = count + 1;
                }
            }
        }

        public void PlayBossSkillFlash()
        {
            // Placed at FrontRoot's origin and taken off after FLASHTIME.
            GameObject flash = AssetManager.Instance.LoadInstance("FX_BossSkillFlash", FXManager.FrontRoot.transform);
            AssetManager.Instance.DeSpawn(flash, FLASHTIME);
        }

        public Vector3 CoordinateToWorldPosition(Coordinate coord)
        {
            // Adds the board-local offset to the board's world position, so the board's rotation
            // and scale are not applied.
            return moveVars.MoveBlock.position + (Vector3)CoreUtility.CoordinateToPosition(coord);
        }

        public Vector3 CoordinateToFXPostion(Coordinate coord)
        {
            return WorldPosToFXPostion(CoordinateToWorldPosition(coord));
        }

        public Vector3 WorldPosToFXPostion(Vector3 worldPos)
        {
            // Uses the FX root's full inverse transform, while FXPosToWorldPos only adds the
            // root's position, so the two undo each other only while the root has no rotation or
            // scale.
            return m_fxRoot.transform.InverseTransformPoint(worldPos);
        }

        public Vector3 FXPosToWorldPos(Vector3 fxPos)
        {
            return m_fxRoot.transform.position + fxPos;
        }
    }
}
