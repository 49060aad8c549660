/*
 * Animates the bat flights and moves that the core bat manager has decided, keeps the scene grid
 * and block spawner in line with them, and then ends the check node and arms the next check once
 * the animation time has passed. A flight breaks the fence and, once it has played, loses the
 * level. Moves lead to an angry-bat check and then the elimination check. The fence shows normal,
 * broken or re-forming, and buying extra moves repairs it. The core manager's lists are read once
 * per PerformBatMove and cleared there.
 */
using UnityEngine;
using CitrusFramework;
using DG.Tweening;

namespace Atlantis.Core
{
    public class PuzzleBatManager
    {
        private static readonly float m_moveTime = 0.6f;
        private static readonly float m_flyTime = 0.4f;
        private static readonly float m_waitTimeBeforeMove = 0.2f;
        /// <summary>
        /// 0.2 + 0.6 = 0.8 s is the full length of a move; it delays the post-move checks and sets
        /// how long the move effect lives.
        /// </summary>
        private static readonly float m_totalMoveTime = m_waitTimeBeforeMove + m_moveTime;


        private PuzzlePanScene m_panScene;
		private CoreBatManager m_coreManager;
        private bool m_isBatLevel;

        public PuzzleBatManager(PuzzlePanScene pan)
        {
            m_panScene = pan;
			m_coreManager = m_panScene.Pan.BatManager;
            m_isBatLevel = m_panScene.Pan.PanConfig.IsLevelHadBat;
            RegisterEvents();
            InitBatFence();
        }

        #region Event Register

        private void RegisterEvents()
        {
            if (m_isBatLevel)
                Singleton<EventSystem>.Instance.RefreshLimitHandler += RefreshLimitEvent;
        }

        /// <summary>
        /// The singleton event system holds a reference to this handler, so the owner must call
        /// this when it is done with the manager; the bat-level check matches RegisterEvents.
        /// </summary>
        public void UnregisterEvents()
        {
            if (m_isBatLevel)
                Singleton<EventSystem>.Instance.RefreshLimitHandler -= RefreshLimitEvent;
        }

        #endregion

        public void Reset()
        {
            if(m_isBatLevel)
                ShowFenceNormal();
        }

		// check if has to move
		public bool CheckBatMove()
		{
            return m_coreManager.CheckMove();
		}

        private void FireLevelFail()
        {
            LevelFailArg arg = new LevelFailArg();
            arg.failReason = LevelFailReasonType.BatFly;
            Singleton<EventSystem>.Instance.FireLevelFailEvent(this, arg);
        }

        // do fly and move
        public void PerformBatMove(CheckNode node)
        {
            bool hadFly = false;
            bool hadMove = false;
            // Flights take precedence: when any bat flies, MovedPairs is not animated in this
            // call, yet both lists are cleared below. Each cell a bat flies from gets a
            // WouldNotMatch spawn restriction.
            if (m_coreManager.FliedCoords.Count > 0)
            {
                foreach (Coordinate coord in m_coreManager.FliedCoords)
                {
                    PerformSingleBatFly(coord);
                    SpawnRestrictArg arg = new SpawnRestrictArg(SpawnRestrictType.WouldNotMatch);
                    m_panScene.Pan.Spawner.AddSpawnRestriction(coord, arg);
                }
                ShowFenceBreak();
                hadFly = true;
                
            }
            else if (m_coreManager.MovedPairs.Count > 0)
            {
                // Each pair goes from Value (current cell) to Key (target cell); a pair is
                // animated only if the core pan still has a block at its source.
                foreach (var pair in m_coreManager.MovedPairs)
                {
                    if (m_panScene.Pan[pair.Value] != null)
                    {
                        PerformSingleBatMove(pair.Value, pair.Key);
                        hadMove = true;
                    }
                }
                
            }
            else
            {
                Debug.LogError("PerformBatMove: shouldn't be here");
            }
            m_coreManager.Clear();
            
            // The node is ended only inside one of these two callbacks. Each waits for the
            // animation time plus 0.05 s: 0.45 s after a flight, 0.85 s after moves. A flight ends
            // the node, arms the fall check, then fires level fail; moves re-check angry bats
            // before ending the node and arming the elimination check.
            if (hadFly)
            {
                Singleton<UnityTimer>.Instance.StartTimer(m_flyTime + 0.05f, 
                    delegate{
                        node.SetEnd();
                        m_panScene.CheckNodes[CheckTag.FallCheck].SetReady(true);
                        FireLevelFail();
                    });
            }
            else if (hadMove)
            {
                Singleton<UnityTimer>.Instance.StartTimer(m_totalMoveTime + 0.05f,
                    delegate
                    {
                        CheckAngryBat();
                        node.SetEnd();
                        m_panScene.CheckNodes[CheckTag.EliminateCheck].SetReady(true);
                    });
            }
        }

        /// <summary>
        /// The wrapper at coord must be a bat wrapper, because the cast result is used directly. It
        /// tweens linearly to the local position of the cell one row up (y + 1) and fades near the
        /// end. On completion its colour is set back to white from the 0.1 alpha fade, and the
        /// wrapper and block at the starting cell are removed.
        /// </summary>
        private void PerformSingleBatFly(Coordinate coord)
        {
            PuzzleBlockBatWrapper fromWrapper = m_panScene[coord] as PuzzleBlockBatWrapper;
            Coordinate flyToCoord = new Coordinate(coord.x, coord.y+1);
            Vector2 from = CoreUtility.CoordinateToPosition(flyToCoord);

            fromWrapper.SetFly();

            // Fade runs for the last 20% of the flight: wait = 0.32 s, fade = 0.08 s.
            float wait = 0.8f * m_flyTime;
            float fade = (m_flyTime - wait);
            Sequence sequence = DOTween.Sequence();
            Tween flySequence = fromWrapper.transform.DOLocalMove(new Vector3(from.x, from.y), m_flyTime).SetEase(Ease.Linear);
            sequence.Insert(0f, flySequence);
            Tween fadeSequence = fromWrapper.Image.DOFade(0.1f, fade);
            sequence.Insert(wait, fadeSequence);
            sequence.OnComplete(delegate
            {
                fromWrapper.Image.color = Color.white;
                m_panScene.RemoveWrapperAndBlock(coord);
            });
        }

        /// <summary>
        /// Any block may move, but only a bat gets the move state and the effect. Both wrappers
        /// must exist. The tween starts after 0.2 s and lasts 0.6 s; only on completion are the
        /// core block and the wrapper placed at toCoord, so the grid changes about 0.8 s after the
        /// call.
        /// </summary>
        private void PerformSingleBatMove(Coordinate fromCoord, Coordinate toCoord)
        {
            PuzzleBlockWrapper fromWrapper = m_panScene[fromCoord];
            PuzzleBlockWrapper toWrapper = m_panScene[toCoord];
            if (CoreDefine.IsBat(fromWrapper.Block.ID))
            {
                PuzzleBlockBatWrapper batWrapper = fromWrapper as PuzzleBlockBatWrapper;
                batWrapper.SetMove();

                PlayMoveFx(fromCoord, toCoord);
            }
            Sequence sequence = DOTween.Sequence();
            Tween moveSequence = fromWrapper.transform.DOLocalMove(toWrapper.transform.localPosition, m_moveTime).SetEase(Ease.Linear);
            sequence.Insert(m_waitTimeBeforeMove, moveSequence);
            sequence.OnComplete(delegate
            {
                m_panScene.Pan.PlaceBlock(fromWrapper.Block, toCoord);
                m_panScene.PlaceWrapper(fromWrapper, toCoord);
            });

        }

        /// <summary>
        /// The effect sits midway between the two cells, and its y and z scale by the row
        /// difference. For example, moving from y = 5 to y = 3 gives (1, -2, -2), so the sign
        /// follows the direction. It is despawned after 0.8 s.
        /// </summary>
        private void PlayMoveFx(Coordinate from, Coordinate to)
        {
            Vector3 posFrom = m_panScene.CoordinateToWorldPosition(from);
            Vector3 posTo = m_panScene.CoordinateToWorldPosition(to);
            GameObject fx = Singleton<AssetManager>.Instance.LoadInstance("FX_Block_Bat_Fly", m_panScene.FXManager.FrontRoot.transform, Vector3.zero, Vector3.zero, Vector3.one);
            fx.transform.position = (posFrom + posTo) * 0.5f;
            float scaleY = (to.y-from.y);
            fx.transform.localScale = new Vector3(1, scaleY, scaleY);
            Singleton<AssetManager>.Instance.DeSpawn(fx, m_totalMoveTime);
        }

        /// <summary>
        /// Every bat block the core lists must sit under a bat wrapper, which then re-evaluates its
        /// angry state.
        /// </summary>
        private void CheckAngryBat()
        {
            for (int i = 0; i < m_coreManager.BatBlocks.Count; ++i)
            {
                var block = m_coreManager.BatBlocks[i];
                PuzzleBlockBatWrapper wrapper = m_panScene[block.Coord] as PuzzleBlockBatWrapper;
                if (wrapper != null)
                {
                    wrapper.CheckAngry();
                }
                else
                    Debug.LogError("shouldn't be here");
            }
        }

        #region Handle Event

        /// <summary>
        /// Only a purchase of extra moves repairs the fence.
        /// </summary>
        private void RefreshLimitEvent(object obj, RefreshLimitArg arg)
        {
            if (arg.BuyAddMove)
                FenceRepaired();
        }

        #endregion

        #region Fence Effect

        private GameObject m_fenceNormalFx;
        private GameObject m_fenceBreakFx;
        private GameObject m_fenceFormFx;

        private void FenceRepaired()
        {
            Singleton<AudioManager>.Instance.Play(AudioType.Audio_BatRailRepaired);
            ShowFenceForm();
        }

        /// <summary>
        /// On bat levels, the parent rect is adjusted for screens other than 640 x 1136 using ratio
        /// = (width / 640) * (1136 / height). For example, 768 x 1024 gives 1.2 * 1.109375 =
        /// 1.33125, so the rect becomes 768 x 100 and is stretched by 1.33125 on x. On other levels
        /// the fence root is destroyed and its reference cleared.
        /// </summary>
        private void InitBatFence()
        {
            if (m_isBatLevel)
            {
                m_fenceNormalFx = m_panScene.BatFenceNormal;
                m_fenceBreakFx = m_panScene.BatFenceBreak;
                m_fenceFormFx = m_panScene.BatFenceForm;

                RectTransform rt = (RectTransform)m_fenceNormalFx.transform.parent;
                if (rt)
                {
                    float ratio = (float)Screen.width / 640;
                    ratio *= 1136f / Screen.height;

                    if (ratio != 1 )
                    {
                        rt.sizeDelta = new Vector2(Screen.width,100);
                        rt.localScale = new Vector3(ratio, 1);
                    }
                }

                ShowFenceNormal();
            }
            else if(m_panScene.BatFenceRoot != null)
            {
                GameObject.Destroy(m_panScene.BatFenceRoot);
                m_panScene.BatFenceRoot = null;
            }
        }

        private void ShowFenceNormal()
        {
            if (m_isBatLevel)
            {
                m_fenceNormalFx.SetActive(true);
                m_fenceBreakFx.SetActive(false);
                m_fenceFormFx.SetActive(false);
            }
        }

        private void ShowFenceBreak()
        {
            if (m_isBatLevel)
            {
                m_fenceNormalFx.SetActive(false);
                m_fenceBreakFx.SetActive(true);
                m_fenceFormFx.SetActive(false);
            }
        }

        /// <summary>
        /// The re-forming fence shows for 2 s before the timer switches back to the normal one.
        /// </summary>
        private void ShowFenceForm()
        {
            if (m_isBatLevel)
            {
                m_fenceNormalFx.SetActive(false);
                m_fenceBreakFx.SetActive(false);
                m_fenceFormFx.SetActive(true);
                Singleton<UnityTimer>.Instance.StartTimer(2f, delegate
                {
                    m_fenceNormalFx.SetActive(true);
                    m_fenceFormFx.SetActive(false);
                });
            }
        }

        #endregion

    }
}
