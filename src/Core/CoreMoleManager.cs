/*
 * Runs the moles' turn on the core board in three separate steps: move, recover and appear. Each
 * step has a Check that tells whether there is work and a Perform that changes the pan. Perform
 * calls append to the public lists so a view can play the changes, and those lists grow until
 * Clear empties them. Moles are found by scanning the pan each time rather than kept. Only moles
 * that ate are remembered, until the next recover step.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Atlantis.Core
{
    /// <summary>
    /// Moles step onto a neighbouring normal block and eat it; a mole that ate recovers at the
    /// next recover step; while fewer moles than the level keeps are on the board, one appears in
    /// place of a normal block.
    /// </summary>
    public class CoreMoleManager
    {
        private CoreBlockPan m_pan;
        private int m_moleCount;
        /// <summary>
        /// Moles that ate since the last recover step; Clear leaves this list alone.
        /// </summary>
        private List<CoreBlock> m_fedMoles = new List<CoreBlock>();

        public List<CoreBlock> MovedBlocks = new List<CoreBlock>();
        // Blocks standing for the cells the moles left; those cells are empty.
        public List<CoreBlock> MovedFromBlocks = new List<CoreBlock>();
        public List<CoreBlock> AutoRecoverBlocks = new List<CoreBlock>();
        public List<CoreBlock> AppearBlocks = new List<CoreBlock>();

        public CoreMoleManager(CoreBlockPan pan, int moleCount)
        {
            m_pan = pan;
            m_moleCount = moleCount;
        }

        private List<CoreBlock> GetMoles()
        {
            return m_pan.FindBlocks(delegate(CoreBlock block) { return CoreDefine.IsMole(block.ID); });
        }

        /// <summary>
        /// Keeps, in order, the coords whose block is a normal one. Empty cells and other kinds
        /// drop out.
        /// </summary>
        private List<Coordinate> GetNormalCoords(List<Coordinate> coords)
        {
            List<Coordinate> normals = new List<Coordinate>();
            for(int i = 0; i < coords.Count; i++)
            {
                CoreBlock block = m_pan[coords[i]];
                if(block != null && CoreDefine.IsNormal(block.ID))
                {
                    normals.Add(coords[i]);
                }
            }
            return normals;
        }

        public bool CheckAutoMove()
        {
            List<CoreBlock> moles = GetMoles();
            for(int i = 0; i < moles.Count; i++)
            {
                // True as soon as one mole has a normal neighbour. This matches PerformAutoMove,
                // which skips moles that have none.
                if(GetNormalCoords(m_pan.GetValidNearCoords(moles[i].Coord)).Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void PerformAutoMove()
        {
            List<CoreBlock> moles = GetMoles();
            for(int i = 0; i < moles.Count; i++)
            {
                CoreBlock mole = moles[i];
                // Neighbours are read from the board as earlier moles in this loop left it, so a
                // cell already eaten is no longer a target.
                List<Coordinate> targets = GetNormalCoords(m_pan.GetValidNearCoords(mole.Coord));
                if(targets.Count == 0)
                {
                    continue;
                }

                Coordinate from = mole.Coord;
                // Unity's integer Random.Range excludes its max, so any of the candidates can be
                // picked.
                Coordinate target = targets[Random.Range(0, targets.Count)];
                m_pan.RemoveBlock(target);
                m_pan.PlaceBlock(null, from);
                m_pan.PlaceBlock(mole, target);
                MovedBlocks.Add(mole);
                BlockInitArg arg = new BlockInitArg(m_pan);
                arg.Coord = from;
                MovedFromBlocks.Add(new CoreBlock(arg));
                // A mole that moves twice before a recover step is listed only once.
                if(!m_fedMoles.Contains(mole))
                {
                    m_fedMoles.Add(mole);
                }
            }
        }

        public bool CheckAutoRecover()
        {
            return m_fedMoles.Count > 0;
        }

        public void PerformAutoRecover()
        {
            for(int i = 0; i < m_fedMoles.Count; i++)
            {
                // Only a mole still found at the cell its Coord names is recovered. The list is
                // cleared either way, so a mole that is gone is dropped.
                if(m_pan[m_fedMoles[i].Coord] == m_fedMoles[i])
                {
                    AutoRecoverBlocks.Add(m_fedMoles[i]);
                }
            }
            m_fedMoles.Clear();
        }

        public bool CheckMoleAppear()
        {
            return GetMoles().Count < m_moleCount && GetNormalCoords(m_pan.GetAllValidCoords()).Count > 0;
        }

        public void PerformMoleAppear()
        {
            List<Coordinate> normals = GetNormalCoords(m_pan.GetAllValidCoords());
            // The shortfall: with 3 moles kept and 1 on the board, 2 appear, or fewer if normal
            // cells run out.
            int count = m_moleCount - GetMoles().Count;
            for(int i = 0; i < count && normals.Count > 0; i++)
            {
                int index = Random.Range(0, normals.Count);
                BlockInitArg arg = new BlockInitArg(m_pan);
                arg.Id = CoreDefine.MOLE;
                CoreBlock mole = new CoreBlock(arg);
                m_pan.RemoveBlock(normals[index]);
                m_pan.PlaceBlock(mole, normals[index]);
                AppearBlocks.Add(mole);
                // Drops the used cell so that two moles never land on one cell.
                normals.RemoveAt(index);
            }
        }

        public void Clear()
        {
            MovedBlocks.Clear();
            MovedFromBlocks.Clear();
            AutoRecoverBlocks.Clear();
            AppearBlocks.Clear();
        }
    }
}
