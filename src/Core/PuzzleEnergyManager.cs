/*
 * Holds an energy attack time of 0.8 seconds; the constructor ignores the scene it is given.
 */
using CitrusFramework;
using UnityEngine;
using Atlantis.Core;
using DG.Tweening;

namespace Atlantis.Core
{
    public class PuzzleEnergyManager
    {
        public float m_energyAttackTime = 0.8f;

        public PuzzleEnergyManager(PuzzlePanScene pan)
        {

        }
    }
}
