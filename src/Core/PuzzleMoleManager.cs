/*
 * Turns the core mole manager's steps into scene updates. Each Check method only asks the core.
 * Each Perform method runs the core step, refreshes the affected cells from the core's result
 * lists, plays the eat or recover visuals, clears the core manager and ends the check node.
 * Automove and autorecover end the node at once, while mole appearance ends it after a 0.7 s
 * timer.
 */
using UnityEngine;
using CitrusFramework;

namespace Atlantis.Core
{
    public class PuzzleMoleManager
    {
        private PuzzlePanScene m_panScene;
		private CoreMoleManager m_coreManager;
	    private PuzzleFXManager m_fxManager;

        public PuzzleMoleManager(PuzzlePanScene pan)
        {
            m_panScene = pan;
			m_coreManager = m_panScene.Pan.MoleManager;
			m_fxManager = m_panScene.FXManager;
        }

		// check if has automove
		public bool CheckAutoMove()
		{
			return m_coreManager.CheckAutoMove();
		}

		// check if has autorecover
		public bool CheckAutoRecover()
		{
            return m_coreManager.CheckAutoRecover();
		}

        public bool CheckMoleAppear()
        {
            return m_coreManager.CheckMoleAppear();
        }

        // do automove
        public void PerformAutoMove(CheckNode node)
        {
            m_coreManager.PerformAutoMove();
            bool hadEat = false;
            for (int i = 0; i < m_coreManager.MovedBlocks.Count; ++i)
            {
                CoreBlock block = m_coreManager.MovedBlocks[i];
                PuzzleBlockWrapper wrapper = m_panScene[block.Coord];
                // The old sprite is captured before RefreshCoordinate, which may put a different
                // wrapper at the cell. The wrapper is read again afterwards and must be a mole
                // wrapper, since the direct cast throws otherwise; the mole then plays its
                // eaten-sprite action with that sprite.
                Sprite origin = wrapper.Image.sprite;
                Sprite sprite = null;
                if (origin)
                {
                    sprite = SpriteUtility.GetSprite(wrapper.Image.sprite.name);
                }

                m_panScene.RefreshCoordinate(block.Coord);
                PuzzleBlockWrapper toWrapper = m_panScene[block.Coord];
                PuzzleBlockMoleWrapper moleToWrapper = (PuzzleBlockMoleWrapper)toWrapper;

                moleToWrapper.SetMoleState(MoleState.MoleNormal_Eat);
                moleToWrapper.PlayEatenSpriteAction(sprite);

                hadEat = true;
            }

            // Cells the moles moved from are refreshed and their images hidden.
            for(int i = 0; i < m_coreManager.MovedFromBlocks.Count;++i)
            {
                CoreBlock block = m_coreManager.MovedFromBlocks[i];
                m_panScene.RefreshCoordinate(block.Coord);
                PuzzleBlockWrapper wrapper = m_panScene[block.Coord];
                if (wrapper.Image)
                {
                    wrapper.Image.enabled = false;
                }
                hadEat = true;
            }

            // The eat sound plays once per call, however many blocks moved.
            if (hadEat)
            {
                Singleton<AudioManager>.Instance.Play(AudioType.Audio_MoleEat);
            }

            // Clear must follow both loops, which read MovedBlocks and MovedFromBlocks. The
            // elimination check is armed only when the scene reports BlockSwitched.
            m_coreManager.Clear();
            m_panScene.CheckNodes[CheckTag.EliminateCheck].SetReady(m_panScene.BlockSwitched);
            node.SetEnd();
        }

        // do autorecover
        public void PerformAutoRecover(CheckNode node)
        {
            m_coreManager.PerformAutoRecover();
            for (int i = 0; i < m_coreManager.AutoRecoverBlocks.Count; ++i)
            {
                m_panScene.RefreshCoordinate(m_coreManager.AutoRecoverBlocks[i].Coord);
                // Each recovered cell must hold a mole wrapper after it is refreshed.
                PuzzleBlockMoleWrapper wrapper = (PuzzleBlockMoleWrapper)m_panScene[m_coreManager.AutoRecoverBlocks[i].Coord];
                wrapper.Recover();
            }
            m_coreManager.Clear();
            node.SetEnd();
        }

        // do mole appear
        public void PerformMoleAppear(CheckNode node)
        {
            m_coreManager.PerformMoleAppear();
            for (int i = 0; i < m_coreManager.AppearBlocks.Count; ++i)
            {
                CoreBlock block = m_coreManager.AppearBlocks[i];
                // Grass effects start at once; the block swap waits 0.25 s.
                m_fxManager.PlayAppearGrassAction(block.Coord, 0.7f);
            }

            Singleton<UnityTimer>.Instance.StartTimer(0.25f, delegate
            {
                for (int i = 0; i < m_coreManager.AppearBlocks.Count; ++i)
                {
                    CoreBlock block = m_coreManager.AppearBlocks[i];
                    PuzzleBlockWrapper wrapper = m_panScene[block.Coord];
                    Sprite origin = wrapper.Image.sprite;
                    Sprite sprite = null;
                    if (origin)
                    {
                        sprite = SpriteUtility.GetSprite(wrapper.Image.sprite.name);
                    }

                    m_panScene.RefreshCoordinate(block.Coord);
                    PuzzleBlockWrapper toWrapper = m_panScene[block.Coord];
                    PuzzleBlockMoleWrapper moleToWrapper = (PuzzleBlockMoleWrapper)toWrapper;

                    moleToWrapper.PlayEatenSpriteAction(sprite);
                    moleToWrapper.SetMoleState(MoleState.MoleNormal_Eat);

                }

                // Cleared inside the timer because the callback still reads AppearBlocks. The node
                // is ended by a separate 0.7 s timer, so that happens after the swap.
                m_coreManager.Clear();
            });

            Singleton<UnityTimer>.Instance.StartTimer(0.7f, delegate
            {
                node.SetEnd();
            });

        }


    }
}
