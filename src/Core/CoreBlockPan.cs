/*
 * Keeps the board as two grids indexed [x, y], with y growing upward: the blocks in BlockArray and
 * the tiles under them in PanBlockArray. The constructor builds the spawner and managers, then
 * fills the grids from the level's config, mapping preset colours that are not in play. A round
 * goes through FindMatches or HasMatch, then Eliminate, which also consumes the units given to
 * AddMatchedUnit, then Fall, which drops blocks and asks the Spawner for new ones. Blocks are put
 * into cells through PlaceBlock, which keeps a block's own Coord equal to its cell.
 */
using System;
using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// The 9x9 board: blocks, the tiles under them and the core managers. It finds runs, removes
    /// them with the units handed in, lets blocks fall and refills through the spawner.
    /// </summary>
    public partial class CoreBlockPan
    {
        public CoreBlock[,] BlockArray = new CoreBlock[CoreDefine.PANWIDTH, CoreDefine.PANHEIGHT];
        public CorePanBlock[,] PanBlockArray = new CorePanBlock[CoreDefine.PANWIDTH, CoreDefine.PANHEIGHT];
        public PanConfig PanConfig;
        public CoreSpawner Spawner;
        public CoreBoxManager BoxManager = new CoreBoxManager();
        public CoreInjectionManager InjectManager;
        public CoreMoleManager MoleManager;
        public CoreBigBlockManager BigBlockManager;
        public CoreBatManager BatManager;

        /// <summary>
        /// Cells handed in from outside the run search, queued until the next Eliminate consumes
        /// and clears them.
        /// </summary>
        private List<CoreMatchListUnit> m_matchedUnits = new List<CoreMatchListUnit>();

        public CoreBlockPan(LevelData levelData)
        {
            PanConfig = levelData.PanConfig;
            Spawner = new CoreSpawner(this);
            InjectManager = new CoreInjectionManager(this);
            MoleManager = new CoreMoleManager(this, levelData.MoleCount);
            BigBlockManager = new CoreBigBlockManager(this);
            BatManager = new CoreBatManager(this);
            // InitBlocks needs the Spawner and BigBlockManager made above; Counter is set only by
            // InitSkillParts afterwards, so it is still null while InitBlocks runs.
            InitBlocks();
            InitSkillParts();
        }

        public CoreBlock this[Coordinate coord]
        {
            get
            {
                // Out-of-range cells and holes read as null, so neighbour and run scans can probe
                // past edges without their own bounds checks.
                return IsValidCoord(coord) ? BlockArray[coord.x, coord.y] : null;
            }
        }

        /// <summary>
        /// The spawner's own list, passed through.
        /// </summary>
        public List<BlockType> OnBattleAddType
        {
            get
            {
                return Spawner.OnBattleAddType;
            }
        }

        /// <summary>
        /// Preset cells first: their colours leave the spawner's reserve, and a preset colour not
        /// in play is mapped to a reserve colour. The other cells are generated.
        /// </summary>
        private void InitBlocks()
        {
            // Tiles are set first and do not depend on the blocks; entries at invalid cells are
            // dropped.
            foreach(KeyValuePair<Coordinate, int> pair in PanConfig.PanBlocks)
            {
                if(IsValidCoord(pair.Key))
                {
                    PanBlockArray[pair.Key.x, pair.Key.y] = new CorePanBlock(pair.Value, pair.Key);
                }
            }

            // Each preset block whose colour is in play is reported to the spawner before any cell
            // is generated.
            foreach(KeyValuePair<Coordinate, int> pair in PanConfig.Blocks)
            {
                if(Spawner.OnMatchTypes.Contains(MatchTypeOf(pair.Value)))
                {
                    Spawner.AddPreConfigBlock(pair.Value);
                }
            }

            // Cells come bottom row first, left to right, so a big block's anchor is met before
            // the cells above and to its right; those then hold blanks and are skipped by the null
            // check below.
            List<Coordinate> coords = GetAllValidCoords();
            for(int i = 0; i < coords.Count; i++)
            {
                Coordinate coord = coords[i];
                if(BlockArray[coord.x, coord.y] != null)
                {
                    continue;
                }

                BlockInitArg arg = new BlockInitArg(this);
                arg.Coord = coord;
                int presetId;
                if(PanConfig.Blocks.TryGetValue(coord, out presetId))
                {
                    arg.Id = ConfigToOnBattleId(presetId);
                    if(CoreDefine.IsCrystal(arg.Id))
                    {
                        // A preset crystal is still passed to GenerateBlockInitArg after its id is
                        // mapped; other presets keep the mapped id as it is.
                        Spawner.GenerateBlockInitArg(arg);
                    }
                }
                else
                {
                    Spawner.GenerateBlockInitArg(arg, true);
                }

                int buffId;
                if(PanConfig.Buffs.TryGetValue(coord, out buffId))
                {
                    arg.BuffID = buffId;
                }

                // AddBigBlock places the anchor and its blanks itself; the spawner's collect count
                // below is told once, with the anchor's id.
                if(CoreDefine.IsBigBlock(arg.Id))
                {
                    BigBlockManager.AddBigBlock(arg);
                }
                else
                {
                    PlaceBlock(new CoreBlock(arg), coord);
                }
                // Runs for every generated or preset cell, big block anchors included; blank cells
                // never reach it.
                Spawner.AddCollectBlock(arg.Id);
            }
        }

        private MatchType MatchTypeOf(int id)
        {
            BlockInstanceData data = BlockInstanceDataManager.Instance.GetData(id);
            // An id without instance data counts as colourless.
            return data != null ? data.MatchData.MatchType : MatchType.None;
        }

        /// <summary>
        /// A preset coloured block whose colour is not in play takes the same variant of the
        /// reserve colour the spawner maps that config colour to.
        /// </summary>
        private int ConfigToOnBattleId(int id)
        {
            MatchType matchType = MatchTypeOf(id);
            // Colourless ids and colours already in play keep their id.
            if(matchType == MatchType.None || Spawner.OnMatchTypes.Contains(matchType))
            {
                return id;
            }

            // Called for this config colour before the lookups below, which all read spawner
            // tables keyed by the same matchType.
            Spawner.ConfigTypeToOnBattleType(matchType);
            // The variant tests run in this order: add, shield, pill, crystal, normal, then gift;
            // an id that is none of these falls through to the bomb table.
            if(CoreDefine.IsAdd(id))
            {
                return Spawner.PanConfigToAddType[matchType];
            }
            if(CoreDefine.IsShield(id))
            {
                return Spawner.PanConfigToShieldType[matchType];
            }
            if(CoreDefine.IsPillBlock(id))
            {
                return Spawner.PanConfigToPillType[matchType];
            }
            if(CoreDefine.IsCrystal(id))
            {
                // A crystal maps through the normal block of the mapped colour, turned into its
                // crystal form.
                return (int)CoreDefine.NormalToCrystal((BlockType)Spawner.PanConfigToOnBattleType[matchType]);
            }
            if(CoreDefine.IsNormal(id))
            {
                return Spawner.PanConfigToOnBattleType[matchType];
            }
            List<int> gifts = Spawner.PanConfigToGiftType[matchType];
            // A gift id counts when it is in the mapped colour's gift list or in the config
            // colour's own gift list; either way the first mapped gift is used.
            if(gifts.Contains(id) || CoreDefine.MatchTypeToGift(matchType).Contains(id))
            {
                return gifts[0];
            }
            return Spawner.PanConfigToBombType[matchType];
        }

        public bool IsValidCoord(Coordinate coord)
        {
            // Valid means inside the PANWIDTH by PANHEIGHT grid and not listed as a hole.
            return coord.x >= 0 && coord.x < CoreDefine.PANWIDTH && coord.y >= 0 && coord.y < CoreDefine.PANHEIGHT
                && !PanConfig.Holes.Contains(coord);
        }

        public List<Coordinate> GetAllValidCoords()
        {
            List<Coordinate> coords = new List<Coordinate>();
            // Order is row by row from y = 0, left to right; InitBlocks and FindBlocks depend on
            // it.
            for(int y = 0; y < CoreDefine.PANHEIGHT; y++)
            {
                for(int x = 0; x < CoreDefine.PANWIDTH; x++)
                {
                    Coordinate coord = new Coordinate(x, y);
                    if(IsValidCoord(coord))
                    {
                        coords.Add(coord);
                    }
                }
            }
            return coords;
        }

        /// <summary>
        /// The blocks on the board that match, row by row from the bottom.
        /// </summary>
        public List<CoreBlock> FindBlocks(Predicate<CoreBlock> match)
        {
            List<CoreBlock> blocks = new List<CoreBlock>();
            List<Coordinate> coords = GetAllValidCoords();
            for(int i = 0; i < coords.Count; i++)
            {
                CoreBlock block = this[coords[i]];
                if(block != null && match(block))
                {
                    blocks.Add(block);
                }
            }
            return blocks;
        }

        public List<Coordinate> GetValidNearCoords(Coordinate coord)
        {
            List<Coordinate> coords = new List<Coordinate>();
            // Order is up, down, left, right; off-board cells and holes are left out, so an edge
            // cell gets three neighbours or fewer.
            Coordinate[] nears = new Coordinate[]
            {
                new Coordinate(coord.x, coord.y + 1), new Coordinate(coord.x, coord.y - 1),
                new Coordinate(coord.x - 1, coord.y), new Coordinate(coord.x + 1, coord.y)
            };
            for(int i = 0; i < nears.Length; i++)
            {
                if(IsValidCoord(nears[i]))
                {
                    coords.Add(nears[i]);
                }
            }
            return coords;
        }

        /// <summary>
        /// The highest cell of each column that has one.
        /// </summary>
        public List<Coordinate> GetTopRowCoords()
        {
            List<Coordinate> coords = new List<Coordinate>();
            for(int x = 0; x < CoreDefine.PANWIDTH; x++)
            {
                // Scans down from the top; a column made only of holes adds nothing, so the list
                // can be shorter than PANWIDTH.
                for(int y = CoreDefine.PANHEIGHT - 1; y >= 0; y--)
                {
                    Coordinate coord = new Coordinate(x, y);
                    if(IsValidCoord(coord))
                    {
                        coords.Add(coord);
                        break;
                    }
                }
            }
            return coords;
        }

        public void PlaceBlock(CoreBlock block, Coordinate coord)
        {
            // Neither clears the block's old cell nor checks the coordinate: callers empty the old
            // cell themselves, as Fall does, and pass an in-range cell. Passing null empties the
            // cell.
            BlockArray[coord.x, coord.y] = block;
            if(block != null)
            {
                block.SetCoord(coord);
            }
        }

        /// <summary>
        /// Takes the block off the board, with its buff and its place in the collect count.
        /// </summary>
        public void RemoveBlock(Coordinate coord)
        {
            CoreBlock block = this[coord];
            // An empty or invalid cell is left alone; the buff is removed before the block leaves
            // the grid.
            if(block != null)
            {
                block.RemoveBuff(true);
                Spawner.RemoveCollectBlock(block);
                BlockArray[coord.x, coord.y] = null;
            }
        }

        /// <summary>
        /// Whether the next Eliminate removes anything: a run or a handed-in unit.
        /// </summary>
        public bool HasMatch()
        {
            // Any queued unit makes this true without a scan; otherwise the whole board is scanned
            // on each call.
            return m_matchedUnits.Count > 0 || FindMatches().Count > 0;
        }

        public void AddMatchedUnit(CoreMatchListUnit unit)
        {
            m_matchedUnits.Add(unit);
        }

        /// <summary>
        /// Runs of three or more blocks of one colour in a row or a column.
        /// </summary>
        public List<Coordinate> FindMatches()
        {
            List<Coordinate> matched = new List<Coordinate>();
            // Pass 0 walks each row along x, pass 1 each column along y; MatchTypeAt turns (line,
            // position) into a cell.
            for(int pass = 0; pass < 2; pass++)
            {
                int lines = pass == 0 ? CoreDefine.PANHEIGHT : CoreDefine.PANWIDTH;
                int length = pass == 0 ? CoreDefine.PANWIDTH : CoreDefine.PANHEIGHT;
                for(int line = 0; line < lines; line++)
                {
                    int start = 0;
                    // start marks the first cell of the current run, and i runs one past the end
                    // so a run that reaches the edge is still closed. Example, a row R R R G G: i
                    // = 1 and 2 extend; at i = 3 G differs, cells 0 to 2 form a run of 3 and start
                    // becomes 3; at i = 5 the G run has length 2 and is dropped.
                    for(int i = 1; i <= length; i++)
                    {
                        MatchType startType = MatchTypeAt(pass, line, start);
                        // Colourless cells, empty cells and holes never start or extend a run.
                        if(i < length && startType != MatchType.None && MatchTypeAt(pass, line, i) == startType)
                        {
                            continue;
                        }
                        if(startType != MatchType.None && i - start >= 3)
                        {
                            for(int k = start; k < i; k++)
                            {
                                Coordinate coord = pass == 0 ? new Coordinate(k, line) : new Coordinate(line, k);
                                // A cell in both a row run and a column run is listed once.
                                if(!matched.Contains(coord))
                                {
                                    matched.Add(coord);
                                }
                            }
                        }
                        start = i;
                    }
                }
            }
            return matched;
        }

        private MatchType MatchTypeAt(int pass, int line, int i)
        {
            CoreBlock block = pass == 0 ? this[new Coordinate(i, line)] : this[new Coordinate(line, i)];
            return block != null ? block.MatchType : MatchType.None;
        }

        /// <summary>
        /// Removes the runs and the handed-in units and counts the removed blocks. A removed cell
        /// puts the buffs of its neighbours in effect. A big block loses one life for each removed
        /// cell next to it and goes when its life is spent.
        /// Returns the removed cells; DestroyedBigBlocks holds the anchors of big blocks gone.
        /// </summary>
        public List<Coordinate> Eliminate()
        {
            List<Coordinate> coords = FindMatches();
            // Queued cells join the runs without duplicates, and the queue is emptied so each unit
            // acts once.
            for(int i = 0; i < m_matchedUnits.Count; i++)
            {
                for(int j = 0; j < m_matchedUnits[i].Coords.Count; j++)
                {
                    Coordinate coord = m_matchedUnits[i].Coords[j];
                    if(!coords.Contains(coord))
                    {
                        coords.Add(coord);
                    }
                }
            }
            m_matchedUnits.Clear();

            List<Coordinate> removed = new List<Coordinate>();
            List<CoreBigBlock> hitBigBlocks = new List<CoreBigBlock>();
            for(int i = 0; i < coords.Count; i++)
            {
                CoreBlock block = this[coords[i]];
                // Big blocks and blanks are never removed directly by a run or unit; they only
                // lose life below.
                if(block == null || block is CoreBigBlock || block is CoreBlankBlock)
                {
                    continue;
                }
                // The block is counted by its id before RemoveBlock takes it and its buff off the
                // board.
                Counter.AddBlock(block.ID);
                RemoveBlock(coords[i]);
                removed.Add(coords[i]);

                List<Coordinate> nears = GetValidNearCoords(coords[i]);
                for(int j = 0; j < nears.Count; j++)
                {
                    if(this[nears[j]] != null && this[nears[j]].BuffData != null)
                    {
                        this[nears[j]].IsBuffEffected = true;
                    }
                    // A big block is added once per removed cell next to any of its cells, so it
                    // can appear many times. Example: removed cells at (0,0) and (0,1) beside a
                    // 2x2 big block anchored at (1,0) add it twice and cost it two lives.
                    CoreBigBlock bigBlock = BigBlockManager.GetBigBlockCovering(nears[j]);
                    if(bigBlock != null)
                    {
                        hitBigBlocks.Add(bigBlock);
                    }
                }
            }

            // Holds only the anchors from the latest Eliminate call.
            DestroyedBigBlocks.Clear();
            for(int i = 0; i < hitBigBlocks.Count; i++)
            {
                hitBigBlocks[i].AddLife(-1);
                // The anchor check keeps a big block whose life is spent from being removed again
                // by its later entries in hitBigBlocks.
                if(hitBigBlocks[i].Life <= 0 && !DestroyedBigBlocks.Contains(hitBigBlocks[i].Coord))
                {
                    DestroyedBigBlocks.Add(hitBigBlocks[i].Coord);
                    // The freed cells join the result; they are now null, so the next Fall fills
                    // them like any removed cell.
                    removed.AddRange(BigBlockManager.RemoveBigBlock(hitBigBlocks[i]));
                }
            }
            return removed;
        }

        /// <summary>
        /// Filled and cleared only by Eliminate.
        /// </summary>
        public List<Coordinate> DestroyedBigBlocks = new List<Coordinate>();

        /// <summary>
        /// Lets blocks fall down each column into empty cells and refills the top of the column.
        /// Holes, big blocks and their blanks stay where they are; a column part under one of them
        /// is not refilled. In a column whose top cell is at row t, the i-th block spawned in one
        /// fall starts at (x, t+1+i). Returns each moved block with the cell it came from.
        /// </summary>
        public List<KeyValuePair<CoreBlock, Coordinate>> Fall()
        {
            List<KeyValuePair<CoreBlock, Coordinate>> moves = new List<KeyValuePair<CoreBlock, Coordinate>>();
            for(int x = 0; x < CoreDefine.PANWIDTH; x++)
            {
                // top stays -1 in a column made only of holes, and then neither loop below does
                // anything.
                int top = -1;
                for(int y = CoreDefine.PANHEIGHT - 1; y >= 0 && top < 0; y--)
                {
                    if(IsValidCoord(new Coordinate(x, y)))
                    {
                        top = y;
                    }
                }

                // A queue of empty cells, lowest first, that the next block up can drop into.
                List<Coordinate> empties = new List<Coordinate>();
                for(int y = 0; y <= top; y++)
                {
                    Coordinate coord = new Coordinate(x, y);
                    CoreBlock block = this[coord];
                    // A hole, big block or blank is a floor: nothing falls past it, so the empty
                    // cells below it are forgotten and stay empty in this fall.
                    if(!IsValidCoord(coord) || block is CoreBigBlock || block is CoreBlankBlock)
                    {
                        empties.Clear();
                    }
                    else if(block == null)
                    {
                        empties.Add(coord);
                    }
                    else if(empties.Count > 0)
                    {
                        // The block goes to the lowest waiting empty cell, and its own cell joins
                        // the queue.
                        Coordinate to = empties[0];
                        empties.RemoveAt(0);
                        BlockArray[x, y] = null;
                        PlaceBlock(block, to);
                        moves.Add(new KeyValuePair<CoreBlock, Coordinate>(block, coord));
                        empties.Add(coord);
                    }
                }

                // Example, a column with rows 0 to 3 holding empty, A, empty, B and top 3: A drops
                // to 0, B to 1, and new blocks start at rows 4 and 5 and land in rows 2 and 3.
                for(int i = 0; i < empties.Count; i++)
                {
                    Coordinate from = new Coordinate(x, top + 1 + i);
                    CoreBlock block = Spawner.Spawn(from, empties[i]);
                    PlaceBlock(block, empties[i]);
                    // Spawned blocks are recorded with their start cell above the board, so the
                    // caller gets every moved or new block with where it came from.
                    moves.Add(new KeyValuePair<CoreBlock, Coordinate>(block, from));
                }
            }
            return moves;
        }
    }
}
