/*
 * When key blocks are eliminated, strips the box buff from each boxed block whose box buff is
 * currently in effect, playing the buff's elimination effect at that block and refreshing its
 * cell.
 */
using CitrusFramework;
using System.Collections.Generic;
using UnityEngine;

namespace Atlantis.Core
{
    public class PuzzleBoxManager
    {
        private PuzzlePanScene m_PanScene;

        private CoreBoxManager m_CoreBoxManager;

        public PuzzleBoxManager(PuzzlePanScene pan)
        {
            this.m_PanScene = pan;
            this.m_CoreBoxManager = pan.Pan.BoxManager;
        }

        public void PerformKeyBlockEliminate()
        {
            // Works on a copy, so the loop is unaffected if removing a buff changes the core's
            // BoxedBlock list.
            List<CoreBlock> boxedBlocks = new List<CoreBlock>(m_CoreBoxManager.BoxedBlock);
            for(int i = 0; i < boxedBlocks.Count; ++i)
            {
                CoreBlock block = boxedBlocks[i];
                if(block.IsBuffEffected && CoreDefine.IsBoxBuff(block.BuffData.Id))
                {
                    // play box eliminate fx
					Vector3 pos = m_PanScene.CoordinateToFXPostion(block.Coord);
                    m_PanScene.FXManager.PlayEliminateFXWithBuff(block.BuffData.EffectData, pos, block.IsBuffEffected);

                    // remove box from core box manager
                    block.RemoveBuff(false);

                    // refresh block
					m_PanScene.RefreshBlock(block.Coord);
                }
            }
        }
    }
}
