/*
 * Plays emotion animations on the wrappers taking part in an injection. The source plays
 * InfectSource_Infect, while a destination plays an animation chosen from the core injection pair
 * that targets it.
 */
using CitrusFramework;
using System.Collections.Generic;
using UnityEngine;

namespace Atlantis.Core
{
    public class PuzzleInjectManager
    {
        private CoreInjectionManager m_coreInjectManager;

        public PuzzleInjectManager(PuzzlePanScene pan)
        {
            m_coreInjectManager = pan.Pan.InjectManager;
        }

        public void PlayInjectSourceAnimation(PuzzleBlockWrapper node)
        {
            // The enum value's name is used as the animation name.
            InjectAnimState injectSrcAni = InjectAnimState.InfectSource_Infect;
            node.PlayEmotion(injectSrcAni.ToString());
        }

        public void PlayInjectDestinationAnimation(PuzzleBlockWrapper node)
        {
            CoreBlock injectSrc = null;
            // Finds the first source whose target list holds a block at this node's coordinate.
            // The inner break leaves only the inner loop, so the outer loop checks injectSrc to
            // stop as well.
            foreach(var pair in m_coreInjectManager.InjectOnePairs)
            {
                CoreBlock key = pair.Key;
                List<CoreBlock> value = pair.Value;
                for(int i = 0; i < value.Count; ++i)
                {
                    if(value[i].Coord == node.Block.Coord)
                    {
                        injectSrc = key;
                        break;
                    }
                }
                if(injectSrc != null)
                {
                    break;
                }
            }
            if(injectSrc != null)
            {
                string aniName = null;
                if(injectSrc.ID == CoreDefine.INFECT_SOURCE)
                {
                    aniName = InjectAnimState.InfectSource_Infect.ToString();
                }
                else
                {
                    // Picks the animation by the node's offset from the source: one row up (y +
                    // 1), one down, one right or one left. For example, source (3, 4) and node (3,
                    // 5) give "nianyeshang". Any other offset keeps the default "nianyeyou".
                    aniName = "nianyeyou";
                    if(node.Block.Coord.x == injectSrc.Coord.x && node.Block.Coord.y == injectSrc.Coord.y + 1)
                    {
                        aniName = "nianyeshang";
                    }
                    else if(node.Block.Coord.x == injectSrc.Coord.x && node.Block.Coord.y == injectSrc.Coord.y - 1)
                    {
                        aniName = "nianyexia";
                    }
                    else if(node.Block.Coord.x == injectSrc.Coord.x + 1 && node.Block.Coord.y == injectSrc.Coord.y)
                    {
                        aniName = "nianyeyou";
                    }
                    else if(node.Block.Coord.x == injectSrc.Coord.x - 1 && node.Block.Coord.y == injectSrc.Coord.y)
                    {
                        aniName = "nianyezuo";
                    }
                }
                node.PlayEmotion(aniName);
            }
            else
            {
                Debug.LogError("Can't find source infect source");
            }
        }
        
    }
}
