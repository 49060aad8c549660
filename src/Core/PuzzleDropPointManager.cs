/*
 * Places a drop-point marker over each top-row cell whose column appears in the config's
 * DropPointData, and plays its drop or idle animation state on request. Markers are tracked by
 * column x alone, so DoDropPointAni needs only the column. Reset returns every tracked marker to
 * idle.
 */
using CitrusFramework;
using System.Collections.Generic;
using UnityEngine;

namespace Atlantis.Core
{
    public class PuzzleDropPointManager
    {
        //Pan scene
        private PuzzlePanScene m_PanScene;

        //DropPoint data
        public Dictionary<int, Animator> m_DropPoint = new Dictionary<int, Animator>();
        /// <summary>
        /// Asset name of the marker prefab; the two strings below are Animator state names passed
        /// to Play.
        /// </summary>
        private readonly string m_DropPointName = "Pre_DropPoint";
        private readonly string m_DropPointAni_Idle = "Pre_DropPoint_Idle";
        private readonly string m_DropPointAni_Drop = "Pre_DropPoint_Drop";

        public PuzzleDropPointManager(PuzzlePanScene pan)
        {
            m_PanScene = pan;
            RefreshDropPointAnim();
        }

        public void Reset()
        {
            ResetAllDropPointToIdle();
        }


        private void RefreshDropPointAnim()
        {
            Dictionary<int, Dictionary<int, int>> dropPointBlock = m_PanScene.Pan.PanConfig.DropPointData;
            List<Coordinate> topRowCoords = m_PanScene.Pan.GetTopRowCoords();
            for (int i = 0; i < topRowCoords.Count; ++i)
            {
                // A marker whose prefab has no Animator is still placed but not tracked, and a
                // repeated column overwrites the earlier entry.
                if (dropPointBlock.ContainsKey(topRowCoords[i].x))
                {
                    GameObject go = Singleton<AssetManager>.Instance.LoadInstance(m_DropPointName, m_PanScene.ExtraRoot.transform);
                    Vector3 pos = m_PanScene.CoordinateToWorldPosition(topRowCoords[i]);
                    go.transform.position = pos;
                    Animator animator = go.GetComponent<Animator>();
                    if (animator != null)
                    {
                        m_DropPoint[topRowCoords[i].x] = animator;
                    }
                }
            }
        }

        public void DoDropPointAni(Coordinate coord)
        {
            // Columns without a tracked marker are ignored.
            if(m_DropPoint.ContainsKey(coord.x))
            {
                m_DropPoint[coord.x].Play(m_DropPointAni_Drop);
            }
        }

        public void ResetAllDropPointToIdle()
        {
            foreach(var pair in m_DropPoint)
            {
                pair.Value.Play(m_DropPointAni_Idle);
            }
        }
    }
}
