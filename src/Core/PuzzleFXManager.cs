/*
 * Spawns named effect instances through AssetManager under one of two roots and schedules each
 * one's despawn after its duration. Cell effects are placed by turning a board coordinate into the
 * FX roots' space through the pan scene. Board tiles go under BackRoot and most effects go under
 * FrontRoot.
 */
using System;
using UnityEngine;
using CitrusFramework;

namespace Atlantis.Core
{
    /// <summary>
    /// Plays effects under the FX roots: each effect is loaded at its place and taken off after
    /// its time.
    /// </summary>
    public class PuzzleFXManager
    {
        public const float FLYENDTIME = 1f;

        private PuzzlePanScene m_panScene;

        public GameObject FrontRoot;
        public GameObject BackRoot;

        public PuzzleFXManager(PuzzlePanScene pan, GameObject fxRoot)
        {
            m_panScene = pan;
            // BackRoot is added first, so under Unity UI sibling order FrontRoot draws over it.
            BackRoot = new GameObject("BackRoot");
            BackRoot.transform.parent = fxRoot.transform;
            FrontRoot = new GameObject("FrontRoot");
            FrontRoot.transform.parent = fxRoot.transform;
        }

        private GameObject Play(string fxName, Transform parent, Vector3 localPos, float time)
        {
            // The despawn is scheduled at once, so callers never have to remove the effect
            // themselves.
            GameObject fx = AssetManager.Instance.LoadInstance(fxName, parent, localPos);
            AssetManager.Instance.DeSpawn(fx, time);
            return fx;
        }

        /// <summary>
        /// Places the effect at coord's board-local position in the given parent's space. onEnd
        /// runs on a timer of the same length, so it fires when the effect is taken off.
        /// </summary>
        public void PlayGeneralBlockFXFromPool(Coordinate coord, string fxName, Transform parent, float time, Action onEnd)
        {
            Play(fxName, parent, CoreUtility.CoordinateToPosition(coord), time);
            if(onEnd != null)
            {
                Singleton<UnityTimer>.Instance.StartTimer(time, onEnd);
            }
        }

        /// <summary>
        /// Plays the effect's elimination prefab at pos, in the FX roots' space, while the buff is
        /// in effect.
        /// </summary>
        public void PlayEliminateFXWithBuff(EffectData effect, Vector3 pos, bool isBuffEffected)
        {
            // Nothing plays unless the buff took effect and the effect names a prefab.
            if(isBuffEffected && effect != null && !string.IsNullOrEmpty(effect.EliminateFx))
            {
                Play(effect.EliminateFx, FrontRoot.transform, pos, effect.EliminateTime);
            }
        }

        public void PlayAppearGrassAction(Coordinate coord, float time)
        {
            Play("FX_MoleNormal_Grassappear", FrontRoot.transform, m_panScene.CoordinateToFXPostion(coord), time);
        }

        public void PlaySkillFlyEndEffect(Coordinate coord, string fxName, int toType)
        {
            Play(fxName, FrontRoot.transform, m_panScene.CoordinateToFXPostion(coord), FLYENDTIME);
        }

        public void PlaySkillFlyEndEffect(Vector3 worldPos, string fxName, int toType)
        {
            Play(fxName, FrontRoot.transform, m_panScene.WorldPosToFXPostion(worldPos), FLYENDTIME);
        }
    }
}
