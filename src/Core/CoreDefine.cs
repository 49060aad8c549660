/*
 * Sorts block ids into kinds by fixed ranges and single ids. It also builds a colour kind's id
 * from a MatchType by adding the colour's value to the kind's base. Callers ask these predicates
 * instead of comparing raw ids themselves. The reverse mappings only give valid ids for the six
 * colour values that the range checks accept.
 */
using System.Collections.Generic;

namespace Atlantis.Core
{
    /// <summary>
    /// Board size and block id kinds. A coloured kind holds six ids, one per colour in MatchType
    /// order (Green, Yellow, White, Blue, Red, Purple), at its base + (int)MatchType.
    /// </summary>
    public static class CoreDefine
    {
        public const int PANWIDTH = 9;
        public const int PANHEIGHT = 9;

        /// <summary>
        /// Each colour kind's ids sit one to six above its base; the base itself belongs to no
        /// colour.
        /// </summary>
        private const int NORMAL_BASE = 140000;
        private const int CRYSTAL_BASE = 140010;
        private const int ADD_MOVE_BASE = 140020;
        private const int ADD_TIME_BASE = 140030;
        private const int BOMB_BASE = 140040;
        private const int GIFT_BASE = 140050;
        private const int SHIELD_BASE = 140095;
        private const int PILL_BASE = 140116;

        public const int RANDOM_CRYSTAL = 140092;
        public const int MOLE = 140064;
        private const int CLOUD = 140070;
        private const int JAM = 140075;
        public const int INFECT_SOURCE = 140078;
        private const int INFECT_SOURCE_2 = 140077;
        private const int COLLECT_BLOCK = 140085;
        private const int COLLECT_BLOCK_2 = 140086;
        private const int ENERGY = 140095;
        private const int BAT = 140113;
        public const int BLANK = 150000;
        private const int JUICE = 160012;

        /// <summary>
        /// The six normal ids, base + 1 to base + 6. GetNormalBlock copies this array, so a caller
        /// can change its list without touching this one.
        /// </summary>
        public static readonly BlockType[] NORMALTYPES =
        {
            (BlockType)140001,
            (BlockType)140002,
            (BlockType)140003,
            (BlockType)140004,
            (BlockType)140005,
            (BlockType)140006,
        };

        /// <summary>
        /// Accepts base + 1 to base + 6. With NORMAL_BASE 140000, ids 140001 to 140006 pass, and
        /// 140000 and 140007 fail.
        /// </summary>
        private static bool IsOfColourKind(int id, int kindBase)
        {
            return id > kindBase && id <= kindBase + 6;
        }

        public static bool IsNormal(int id)
        {
            return IsOfColourKind(id, NORMAL_BASE);
        }

        public static bool IsNormal(BlockType type)
        {
            return IsNormal((int)type);
        }

        public static List<BlockType> GetNormalBlock()
        {
            return new List<BlockType>(NORMALTYPES);
        }

        /// <summary>
        /// Ids of the board's block layer: 140001-159999.
        /// </summary>
        public static bool IsBlock(int id)
        {
            // Big blocks and BLANK fall inside this range; tiles such as juice do not.
            return id >= 140001 && id <= 159999;
        }

        public static bool IsBuff(int id)
        {
            // The box buff range 700005-700008 lies inside this one, so every box buff also passes
            // here.
            return id >= 700001 && id <= 700008;
        }

        public static bool IsBoxBuff(int id)
        {
            return id >= 700005 && id <= 700008;
        }

        /// <summary>
        /// Tiles under the blocks: 160001-169999.
        /// </summary>
        public static bool IsPanBlock(int id)
        {
            return id >= 160001 && id <= 169999;
        }

        public static bool IsJuice(int id)
        {
            return id == JUICE;
        }

        /// <summary>
        /// Blocks with a colour: normal, crystal, add, bomb, gift, shield and pill.
        /// </summary>
        public static bool IsMatchable(int id)
        {
            // Only coloured kinds count. The random crystal, single-id kinds such as moles, and
            // big blocks all return false.
            return IsNormal(id) || IsOfColourKind(id, CRYSTAL_BASE) || IsAdd(id) || IsOfColourKind(id, BOMB_BASE)
                || IsOfColourKind(id, GIFT_BASE) || IsShield(id) || IsPillBlock(id);
        }

        public static bool IsMatchable(MatchType matchType)
        {
            // The colour-only overload: any block with a colour counts, whatever its kind.
            return matchType != MatchType.None;
        }

        public static bool IsSameColor(MatchType matchType, int id)
        {
            // Looks up the id's data. An id without data is never the same colour, not even for
            // MatchType.None.
            BlockInstanceData data = BlockInstanceDataManager.Instance.GetData(id);
            return data != null && data.MatchData.MatchType == matchType;
        }

        public static int MatchTypeToBlockType(MatchType matchType)
        {
            // Unlike the other converters, this returns an int. A value outside 1 to 6 gives an id
            // that IsNormal rejects.
            return NORMAL_BASE + (int)matchType;
        }

        public static BlockType MatchTypeToAddMove(MatchType matchType)
        {
            return (BlockType)(ADD_MOVE_BASE + (int)matchType);
        }

        public static BlockType MatchTypeToAddTime(MatchType matchType)
        {
            return (BlockType)(ADD_TIME_BASE + (int)matchType);
        }

        public static BlockType MatchTypeToBomb(MatchType matchType)
        {
            return (BlockType)(BOMB_BASE + (int)matchType);
        }

        public static BlockType MatchTypeToShield(MatchType matchType)
        {
            return (BlockType)(SHIELD_BASE + (int)matchType);
        }

        /// <summary>
        /// One gift per colour.
        /// </summary>
        public static List<int> MatchTypeToGift(MatchType matchType)
        {
            // Builds a fresh one-item list on every call.
            return new List<int> { GIFT_BASE + (int)matchType };
        }

        public static BlockType MatchTypeToPill(MatchType matchType)
        {
            return (BlockType)(PILL_BASE + (int)matchType);
        }

        /// <summary>
        /// The coloured crystal of a normal block's colour, never the random crystal.
        /// </summary>
        public static BlockType NormalToCrystal(BlockType normal)
        {
            // Shifts the id from the normal range to the crystal range by a fixed amount: 140003
            // becomes 140013. It only maps colours for normal ids.
            return (BlockType)((int)normal - NORMAL_BASE + CRYSTAL_BASE);
        }

        /// <summary>
        /// The coloured crystals and the random crystal, which generation rerolls into a coloured one.
        /// </summary>
        public static bool IsCrystal(int id)
        {
            // RANDOM_CRYSTAL lies outside the coloured crystal range, so it is tested on its own.
            return IsOfColourKind(id, CRYSTAL_BASE) || id == RANDOM_CRYSTAL;
        }

        /// <summary>
        /// Add-move and add-time blocks.
        /// </summary>
        public static bool IsAdd(int id)
        {
            // Covers both add kinds' ranges, twelve ids in all.
            return IsOfColourKind(id, ADD_MOVE_BASE) || IsOfColourKind(id, ADD_TIME_BASE);
        }

        public static bool IsShield(int id)
        {
            // Accepts ids SHIELD_BASE + 1 to + 6. The energy id equals SHIELD_BASE, so it is not a
            // shield.
            return IsOfColourKind(id, SHIELD_BASE);
        }

        public static bool IsPillBlock(int id)
        {
            return IsOfColourKind(id, PILL_BASE);
        }

        public static bool IsCollectBlock(int id)
        {
            return id == COLLECT_BLOCK || id == COLLECT_BLOCK_2;
        }

        /// <summary>
        /// 150001-150099: blocks that cover a square of cells.
        /// </summary>
        public static bool IsBigBlock(int id)
        {
            return id >= 150001 && id <= 150099;
        }

        /// <summary>
        /// The steamer, which may carry the bun buff.
        /// </summary>
        public static bool IsCloud(int id)
        {
            return id == CLOUD;
        }

        public static bool IsBat(int id)
        {
            return id == BAT;
        }

        public static bool IsMole(int id)
        {
            return id == MOLE;
        }

        public static bool IsJam(int id)
        {
            return id == JAM;
        }

        public static bool IsInfectSource(int id)
        {
            return id == INFECT_SOURCE || id == INFECT_SOURCE_2;
        }

        public static bool IsEnergy(int id)
        {
            return id == ENERGY;
        }

        public static bool IsSquareMethod(FindBlockMethods method)
        {
            return method == FindBlockMethods.Square;
        }
    }
}
