using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// The board as the skills see it: where each kind of object may go, the find methods, and
    /// the changes skills make.
    ///
    /// Cell rules. A skill normally changes plain cells: a normal-colour block without a buff
    /// (GetAllNormalSkillNoBuffCoords), a tile that is not juice (CanPlacePanBlock). findAll
    /// widens the pool to every cell the kind can go on: any coloured block, buffed or not
    /// (CanPlaceBlock; its buff is kept), and any tile. Obstacles are clouds, jams, infection
    /// sources, bats and moles.
    /// </summary>
    public partial class CoreBlockPan
    {
        private SkillSpawner m_skillSpawner;
        private Envelop m_envelop;
        private EnergyManager m_energyManager;
        private CoreCounter m_counter;

        public SkillSpawner SkillSpawner
        {
            get
            {
                return m_skillSpawner;
            }
        }

        public Envelop Envelop
        {
            get
            {
                return m_envelop;
            }
        }

        public EnergyManager EnergyManager
        {
            get
            {
                return m_energyManager;
            }
        }

        public CoreCounter Counter
        {
            get
            {
                return m_counter;
            }
        }

        /// <summary>
        /// A fresh list, one per big block on the board now, covering its anchor and its blanks.
        /// </summary>
        public List<SpecialBlock> SpecialBlocks
        {
            get
            {
                List<SpecialBlock> specialBlocks = new List<SpecialBlock>();
                foreach (KeyValuePair<CoreBigBlock, List<CoreBlankBlock>> pair in BigBlockManager.BigBlocks)
                {
                    SpecialBlock specialBlock = new SpecialBlock();
                    specialBlock.CoverCoords.Add(pair.Key.Coord);
                    for (int i = 0; i < pair.Value.Count; i++)
                    {
                        specialBlock.CoverCoords.Add(pair.Value[i].Coord);
                    }
                    specialBlocks.Add(specialBlock);
                }
                return specialBlocks;
            }
        }

        /// <summary>
        /// No level has an envelope, so the board's covers no cell.
        /// </summary>
        private void InitSkillParts()
        {
            m_skillSpawner = new SkillSpawner();
            m_envelop = new Envelop(new List<Coordinate>());
            m_energyManager = new EnergyManager();
            m_counter = new CoreCounter();
        }

        public bool CanPlacePanBlock(Coordinate coord)
        {
            return HasTile(coord) && !CoreDefine.IsJuice(PanBlockArray[coord.x, coord.y].ID);
        }

        public bool CanPlaceBlock(Coordinate coord)
        {
            CoreBlock block = this[coord];
            return block != null && CoreDefine.IsMatchable(block.ID);
        }

        public bool CanPlaceBuff(Coordinate coord)
        {
            return CanPlaceBlock(coord) && this[coord].BuffData == null;
        }

        public List<Coordinate> GetAllPanBlockableCoords(bool findAll)
        {
            List<Coordinate> coords = GetAllValidCoords();
            coords.RemoveAll(delegate (Coordinate c)
            {
                return !HasTile(c) || (!findAll && !CanPlacePanBlock(c));
            });
            return coords;
        }

        public List<Coordinate> GetAllBlockableCoords(bool findAll)
        {
            if (!findAll)
            {
                return GetAllNormalSkillNoBuffCoords();
            }

            List<Coordinate> coords = GetAllValidCoords();
            coords.RemoveAll(delegate (Coordinate c)
            {
                return !CanPlaceBlock(c);
            });
            return coords;
        }

        public List<Coordinate> GetAllBuffableCoords()
        {
            List<Coordinate> coords = GetAllValidCoords();
            coords.RemoveAll(delegate (Coordinate c)
            {
                return !CanPlaceBuff(c);
            });
            return coords;
        }

        /// <summary>
        /// The plain cells whose block has the colour of block type `id`.
        /// </summary>
        public List<Coordinate> GetAllSameColorBlock(int id)
        {
            BlockInstanceData data = BlockInstanceDataManager.Instance.GetData(id);
            List<Coordinate> coords = GetAllNormalSkillNoBuffCoords();
            coords.RemoveAll(delegate (Coordinate c)
            {
                return data == null || this[c].MatchType != data.MatchData.MatchType;
            });
            return coords;
        }

        public List<Coordinate> GetAllNormalSkillNoBuffCoords()
        {
            List<Coordinate> coords = GetAllValidCoords();
            coords.RemoveAll(delegate (Coordinate c)
            {
                CoreBlock block = this[c];
                return block == null || !CoreDefine.IsNormal(block.ID) || block.BuffData != null;
            });
            return coords;
        }

        public List<Coordinate> GetAllObstacleCoords()
        {
            List<Coordinate> coords = GetAllValidCoords();
            coords.RemoveAll(delegate (Coordinate c)
            {
                CoreBlock block = this[c];
                return block == null || !(CoreDefine.IsCloud(block.ID) || CoreDefine.IsJam(block.ID)
                    || CoreDefine.IsInfectSource(block.ID) || CoreDefine.IsBat(block.ID) || CoreDefine.IsMole(block.ID));
            });
            return coords;
        }

        /// <summary>
        /// The anchor cell of each big block, where the big block itself sits.
        /// </summary>
        public List<Coordinate> GetAllBigBlockCoords()
        {
            List<Coordinate> coords = new List<Coordinate>();
            foreach (CoreBigBlock bigBlock in BigBlockManager.BigBlocks.Keys)
            {
                coords.Add(bigBlock.Coord);
            }
            return coords;
        }

        public List<CoreBlock> GetAllUnTriggerEnergyBlock()
        {
            return FindBlocks(delegate (CoreBlock block)
            {
                return CoreDefine.IsEnergy(block.ID) && !m_energyManager.IsTriggered(block);
            });
        }

        /// <summary>
        /// The cells among `coords` holding `type` as their block, their block's buff or their
        /// tile; type 0 stands for any cell.
        /// </summary>
        public List<Coordinate> GetPriorCoords(List<Coordinate> coords, int type)
        {
            List<Coordinate> result = new List<Coordinate>(coords);
            if (type != 0)
            {
                result.RemoveAll(delegate (Coordinate c)
                {
                    CoreBlock block = this[c];
                    bool isBlock = block != null && (block.ID == type || (block.BuffData != null && block.BuffData.Id == type));
                    bool isTile = HasTile(c) && PanBlockArray[c.x, c.y].ID == type;
                    return !isBlock && !isTile;
                });
            }
            return result;
        }

        public PanLayer GetPanlayer(int type)
        {
            if (CoreDefine.IsPanBlock(type))
            {
                return PanLayer.PanBlock;
            }
            if (CoreDefine.IsBuff(type))
            {
                return PanLayer.Buff;
            }
            return PanLayer.Block;
        }

        /// <summary>
        /// Looks for a square of the size's side whose every cell takes an object of the layer;
        /// the candidates, in random order, are tried as its bottom-left cell. On success the
        /// square's cells are added to `result`. ignorePanBlockPlace lets tiles count even where
        /// CanPlacePanBlock says no.
        /// </summary>
        public bool TryLocateSize(BlockSize size, List<Coordinate> candidates, PanLayer layer, List<Coordinate> result, bool ignorePanBlockPlace)
        {
            List<Coordinate> anchors = new List<Coordinate>(candidates);
            while (anchors.Count > 0)
            {
                int index = UnityEngine.Random.Range(0, anchors.Count);
                List<Coordinate> square = GetSquareCoords(anchors[index], GetSide(size));
                anchors.RemoveAt(index);

                bool fits = square.TrueForAll(delegate (Coordinate c)
                {
                    if (layer == PanLayer.PanBlock)
                    {
                        return HasTile(c) && (ignorePanBlockPlace || CanPlacePanBlock(c));
                    }
                    return layer == PanLayer.Buff ? CanPlaceBuff(c) : CanPlaceBlock(c);
                });
                if (fits)
                {
                    result.AddRange(square);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Square finds the cells holding a block in a square around the input's centre: of the
        /// side Arg2 gives, or else of radius Arg0. Without a centre it picks a random cell that
        /// holds a block. RowOneRandom and RandomCount are picked by the skill itself, and None
        /// finds nothing.
        /// </summary>
        public TriggerDelegate GetTriggerFunc(FindBlockMethods method)
        {
            if (method == FindBlockMethods.Square)
            {
                return FindSquare;
            }
            return delegate (TriggerInput input)
            {
                return new List<Coordinate>();
            };
        }

        /// <summary>
        /// Puts a block of the data's type, carrying AddArg and the like, in place of `block`,
        /// keeping its buff. `from` tells who made the change; the board treats every source alike.
        /// </summary>
        public void BlockChangeToType(CoreBlock block, BlockInstanceData data, BlockGenerateFromType from)
        {
            ReplaceBlock(block, data.Id, data, block.BuffData != null ? block.BuffData.Id : 0);
        }

        /// <summary>
        /// Puts a block of toType in place of `block`, with buffType as its buff or else the old
        /// block's buff. A toType that is no block id (0, or the buff itself) keeps the block and
        /// only adds the buff.
        /// </summary>
        public void BlockChangeToType(CoreBlock block, int toType, int buffType, BlockGenerateFromType from)
        {
            if (!CoreDefine.IsBlock(toType))
            {
                if (buffType != 0)
                {
                    block.AddBuff(buffType);
                }
                return;
            }

            int buffId = buffType != 0 ? buffType : (block.BuffData != null ? block.BuffData.Id : 0);
            ReplaceBlock(block, toType, null, buffId);
        }

        public void PanBlockChangeToType(CorePanBlock panBlock, int toType)
        {
            Coordinate coord = panBlock.Coord;
            PanBlockArray[coord.x, coord.y] = new CorePanBlock(toType, coord);
        }

        private void ReplaceBlock(CoreBlock block, int id, BlockInstanceData data, int buffId)
        {
            Coordinate coord = block.Coord;
            block.RemoveBuff(false);

            BlockInitArg arg = new BlockInitArg(this);
            arg.Id = id;
            arg.Coord = coord;
            arg.BuffID = buffId;
            arg.Data = data;
            PlaceBlock(new CoreBlock(arg), coord);
        }

        private bool HasTile(Coordinate coord)
        {
            return IsValidCoord(coord) && PanBlockArray[coord.x, coord.y] != null;
        }

        private List<Coordinate> FindSquare(TriggerInput input)
        {
            List<Coordinate> found = new List<Coordinate>();
            Coordinate center = input.Center;
            if (!input.HasCenter)
            {
                List<Coordinate> filled = GetAllValidCoords();
                filled.RemoveAll(delegate (Coordinate c)
                {
                    return this[c] == null;
                });
                if (filled.Count == 0)
                {
                    return found;
                }
                center = filled[UnityEngine.Random.Range(0, filled.Count)];
            }

            int side = input.Arg2 != BlockSize.Default ? GetSide(input.Arg2) : 2 * input.Arg0 + 1;
            // An even side has no middle cell: the centre is the lower-left of the middle four.
            int low = (side - 1) / 2;
            List<Coordinate> square = GetSquareCoords(new Coordinate(center.x - low, center.y - low), side);
            for (int i = 0; i < square.Count; i++)
            {
                if (this[square[i]] != null)
                {
                    found.Add(square[i]);
                }
            }
            return found;
        }

        private static int GetSide(BlockSize size)
        {
            return (int)size + 1;
        }

        private static List<Coordinate> GetSquareCoords(Coordinate lowLeft, int side)
        {
            List<Coordinate> coords = new List<Coordinate>();
            for (int dy = 0; dy < side; dy++)
            {
                for (int dx = 0; dx < side; dx++)
                {
                    coords.Add(new Coordinate(lowLeft.x + dx, lowLeft.y + dy));
                }
            }
            return coords;
        }
    }
}
