/*
 * Keeps the scene's big-block wrappers in step with the core big block manager. AddWrapper spawns
 * a wrapper for a core big block and records the blank wrappers of the cells the core lists for
 * it. RemoveWrapper takes both off the scene, and RefreshAll refreshes wrappers the core still
 * backs and removes the others. All lookups go through BigBlockWrappers, which is keyed by wrapper
 * and searched by coordinate.
 */
using System.Collections.Generic;
using UnityEngine;
using CitrusFramework;
using DG.Tweening;

namespace Atlantis.Core
{
    public class PuzzleBigBlockManager
    {
        private PuzzlePanScene m_panScene;
		private CoreBigBlockManager m_coreManager;

        /// <summary>
        /// Maps each big block wrapper to the blank wrappers of the cells the core lists for its
        /// big block, in the core's order.
        /// </summary>
        public Dictionary<PuzzleBlockBigWrapper, List<PuzzleBlockBlankWrapper>> BigBlockWrappers = new Dictionary<PuzzleBlockBigWrapper, List<PuzzleBlockBlankWrapper>>();

        public PuzzleBigBlockManager(PuzzlePanScene pan)
        {
            m_panScene = pan;
            m_coreManager = m_panScene.Pan.BigBlockManager;
        }
        
        // add a new big block wrapper
		public void AddWrapper(Coordinate bigBlockCoord)
        {
			// A coordinate with no core big block is ignored. The wrapper is spawned from the big
			// block's prefab under the scene's moving-block root, and assigning through the
			// indexer replaces any list already stored for that wrapper.
			CoreBigBlock targetBigBlock = m_coreManager.GetBigBlockByCoord(bigBlockCoord);
            if (targetBigBlock != null)
            {
	            BlockWrapperInitArg wrapperArg = new BlockWrapperInitArg();
	            wrapperArg.PanScene = m_panScene;
	            wrapperArg.Coord = bigBlockCoord;
                wrapperArg.isFirstInPan = Singleton<GameManager>.Instance.FirstInPan;

	            var obj = Singleton<AssetManager>.Instance.LoadInstance(targetBigBlock.Data.Prefab, m_panScene.moveVars.MoveBlock);
				PuzzleBlockBigWrapper wrapper = obj.GetComponent<PuzzleBlockBigWrapper>();
				wrapper.Init(wrapperArg, targetBigBlock);
                BigBlockWrappers[wrapper] = new List<PuzzleBlockBlankWrapper>();
                List<CoreBlankBlock> blanks = m_coreManager.BigBlocks[targetBigBlock];
                for (int i = 0; i < blanks.Count; ++i)
                {
                    PuzzleBlockBlankWrapper blankWrapper = m_panScene[blanks[i].Coord] as PuzzleBlockBlankWrapper;
                    // A missing blank wrapper is created by refreshing its cell and then read
                    // again; the result is added to the list even if the cast still gives null.
                    if (blankWrapper == null)
                    {
                        m_panScene.RefreshCoordinate(blanks[i].Coord);
                    }
                    blankWrapper = m_panScene[blanks[i].Coord] as PuzzleBlockBlankWrapper;
                    BigBlockWrappers[wrapper].Add(blankWrapper);
                }
            }
        }

        // remove a big block wrapper
        public void RemoveWrapper(Coordinate coord, bool shouldImmediately = true)
        {
			// Blank wrappers are cleared from the scene grid before they remove themselves, and
			// shouldImmediately is passed only to them; the big wrapper itself is always removed
			// with false. Null or destroyed blank entries are skipped by the Unity truthiness
			// check.
			PuzzleBlockBigWrapper bigBlockWrapper = GetBigBlockWrapperByCoord(coord);
			if (bigBlockWrapper != null)
			{
				List<PuzzleBlockBlankWrapper> blanks = BigBlockWrappers[bigBlockWrapper];
				for (int i = 0; i < blanks.Count; ++i)
				{
					var blank = blanks[i];
                    if (blank)
					{
						m_panScene.PlaceWrapper(null, blank.BlockCoord);
                        blank.RemoveSelf(shouldImmediately);
					}
				}
	            bigBlockWrapper.Remove(false);
                BigBlockWrappers.Remove(bigBlockWrapper);
            }
        }

	    /// <summary>
	    /// Only forgets the mappings; no wrapper is removed or destroyed.
	    /// </summary>
	    public void Reset()
	    {
	        Clear();
	    }

		public void Clear()
		{
            BigBlockWrappers.Clear();
		}

        /// <summary>
        /// Keeps wrappers whose y is below CoreDefine.PANHEIGHT and removes the rest with
        /// Remove(true). A new dictionary is built because removing entries from a Dictionary while
        /// enumerating it would throw.
        /// </summary>
        public void PanMoveY(int offsetY)
        {
            Dictionary<PuzzleBlockBigWrapper, List<PuzzleBlockBlankWrapper>> newBigBlockWrappers = new Dictionary<PuzzleBlockBigWrapper, List<PuzzleBlockBlankWrapper>>();
            foreach (var item in BigBlockWrappers)
	        {
                PuzzleBlockBigWrapper wrapper = item.Key;
                if (item.Key.Coord.y >= CoreDefine.PANHEIGHT)
                {
                    wrapper.Remove(true);
                }
                else
                {
                    newBigBlockWrappers.Add(item.Key, item.Value);
                }
            }
            BigBlockWrappers.Clear();
            BigBlockWrappers = newBigBlockWrappers;
        }


        /// <summary>
        /// Removes wrappers whose big block no longer exists in the core, with their blank wrappers.
        /// </summary>
        public void RefreshAll(bool isIgnoreAnim = false)
        {
            // Iterates over a copied key list, since RemoveWrapper deletes from BigBlockWrappers
            // during the loop.
            foreach (PuzzleBlockBigWrapper key in new List<PuzzleBlockBigWrapper>(BigBlockWrappers.Keys))
            {
                if (m_coreManager.IsHadBigBlockInCoord(key.Coord))
                {
                    key.Refresh(isIgnoreAnim);
                }
                else
                {
                    RemoveWrapper(key.Coord);
                }
            }
        }

        public void Refresh(Coordinate coord, bool isIgnoreAnim = false)
        {
            PuzzleBlockBigWrapper wrapper = GetBigBlockWrapperByCoord(coord);
            if (wrapper != null)
            {
                wrapper.Refresh(isIgnoreAnim);
            }
        }

        #region Fx

        public void PlayBigBlockFx(Coordinate coord)
        {

        }

        /// <summary>
        /// A linear scan that returns the first wrapper whose Coord equals coord, or null if none
        /// does.
        /// </summary>
        public PuzzleBlockBigWrapper GetBigBlockWrapperByCoord(Coordinate coord)
        {
            PuzzleBlockBigWrapper target = null;
            foreach (var item in BigBlockWrappers)
            {
                PuzzleBlockBigWrapper wrapper = item.Key;
                if (wrapper.Coord == coord)
                {
                    target = wrapper;
                    break;
                }
            }
            return target;
        }

        #endregion

    }
}
