using System.Collections.Generic;
using UnityEngine;

namespace Atlantis.Core
{
    public class CoreInjectionManager
    {
        private CoreBlockPan m_pan;

        /// <summary>
        /// Each source of the last step with the blocks it infected.
        /// </summary>
        public Dictionary<CoreBlock, List<CoreBlock>> InjectOnePairs = new Dictionary<CoreBlock, List<CoreBlock>>();

        public CoreInjectionManager(CoreBlockPan pan)
        {
            m_pan = pan;
        }

        /// <summary>
        /// Each source on the board infects one random neighbouring normal block, which becomes a
        /// block of the source's kind. Returns whether anything was infected.
        /// </summary>
        public bool Inject()
        {
            InjectOnePairs.Clear();
            List<CoreBlock> sources = m_pan.FindBlocks(delegate(CoreBlock block) { return CoreDefine.IsInfectSource(block.ID); });

            for(int i = 0; i < sources.Count; i++)
            {
                List<Coordinate> targets = new List<Coordinate>();
                List<Coordinate> nears = m_pan.GetValidNearCoords(sources[i].Coord);
                for(int j = 0; j < nears.Count; j++)
                {
                    CoreBlock near = m_pan[nears[j]];
                    if(near != null && CoreDefine.IsNormal(near.ID))
                    {
                        targets.Add(nears[j]);
                    }
                }
                if(targets.Count == 0)
                {
                    continue;
                }

                Coordinate target = targets[Random.Range(0, targets.Count)];
                BlockInitArg arg = new BlockInitArg(m_pan);
                arg.Id = sources[i].ID;
                CoreBlock infected = new CoreBlock(arg);
                m_pan.RemoveBlock(target);
                m_pan.PlaceBlock(infected, target);
                InjectOnePairs[sources[i]] = new List<CoreBlock> { infected };
            }
            return InjectOnePairs.Count > 0;
        }
    }
}
