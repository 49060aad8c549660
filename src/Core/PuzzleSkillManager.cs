/*
 * Runs the block skills that battle characters cast onto the puzzle board. Skills queued through
 * LoadSkill are played together by PerformSkill, which looks up each skill's block-skill data and
 * sends it to a handler that picks target cells, changes blocks or pan blocks, and builds DOTween
 * fly-in animations. A turn-block skill can be telegraphed first: PrePlayDelayBlockSkill picks
 * cells and a type and shows markers, and the next turn-block skill hits the marked cells that
 * remain. Eliminate skills only queue match units and marker objects, which FinishPlaySkill hands
 * to the pan before it ends the skill check. Lasting effects are applied at once, counted down by
 * RoundEnd and undone when they expire.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using CitrusFramework;
using Atlantis.Battle;
using UnityEngine.UI;
using System;

namespace Atlantis.Core
{
    /// <summary>
    /// Holds per-battle skill state in list fields. AtStart must run first, because Reset and every
    /// handler read the scene and timer that it sets.
    /// </summary>
    public class PuzzleSkillManager : MonoBehaviour
    {
        /// <summary>
        /// Duration in seconds of every fly tween here. The exchange-buff path also uses it as the
        /// delay before the collect wrapper moves, so that path runs for twice this value, 0.8 s.
        /// </summary>
        public const float FLYTOPANTIME = 0.4f;

        public PuzzlePanScene PanScene { get { return m_panScene; } }
        /// <summary>
        /// Returns the live queue, not a copy, so a caller that changes it changes what
        /// PerformSkill will play.
        /// </summary>
        public List<SkillToPanEventArg> SkillList { get { return m_skillList; } }

        private const string SKILLPROFILE = "Pre_SkillProfile";

        private PuzzlePanScene m_panScene;
        private Timer m_timer;

        /// <summary>
        /// Queue of Block-type skills, filled by LoadSkill and emptied by PerformSkill,
        /// FinishPlaySkill and Reset.
        /// </summary>
        private List<SkillToPanEventArg> m_skillList = new List<SkillToPanEventArg>();
        /// <summary>
        /// Lasting effects that are still active. RoundEnd counts down each entry's LastRound, and
        /// ReleaseSkill removes the entry when it expires.
        /// </summary>
        private List<LastSkillInfo> m_lastSkillInfo = new List<LastSkillInfo>();
        /// <summary>
        /// Match units built by eliminate skills during a PerformSkill pass. They stay here until
        /// FinishPlaySkill adds them to the pan.
        /// </summary>
        private List<CoreMatchListUnit> m_playerSkillEliminateUnits = new List<CoreMatchListUnit>();
        /// <summary>
        /// Marker effects spawned on each eliminate target. FinishPlaySkill and Reset despawn them.
        /// </summary>
        private List<GameObject> m_profiles = new List<GameObject>();
        /// <summary>
        /// Obstacle cells already claimed by an eliminate skill since the last FinishPlaySkill or
        /// Reset, so a later eliminate skill in the same pass skips them.
        /// </summary>
        private List<Coordinate> m_skillScenter = new List<Coordinate>();

        /// <summary>
        /// Target type chosen by PrePlayDelayBlockSkill through GetValidCoord's ref parameter. The
        /// next turn-block skill reuses it instead of picking a type again.
        /// </summary>
        private int m_DelaySkillToType = 0;
        /// <summary>
        /// Markers for telegraphed cells. The Coord values still in this list are exactly the cells
        /// the telegraphed skill will hit.
        /// </summary>
        private List<DelaySkillObj> m_DelaySkillObjList = new List<DelaySkillObj>();
        /// <summary>
        /// Set by PrePlayDelayBlockSkill and cleared when a turn-block skill uses the telegraph or
        /// when Reset runs. ClearDelayObj(coord) and GetDelaySkillObj do nothing while it is false.
        /// </summary>
        private bool m_IsInDelaySkill = false;

        public void AtStart(PuzzlePanScene panScene)
        {
            m_panScene = panScene;
            // The timer exists only after this call; Update skips ticking while it is null, and
            // Reset would fail without it.
            m_timer = new Timer();
        }

        public void Reset()
        {
            // Drops queued skills and lasting effects without calling ReleaseSkill. Score and
            // skill-cost changes made by lasting effects are therefore not restored here.
            m_skillList.Clear();
            m_playerSkillEliminateUnits.Clear();
            // Despawns the eliminate markers before clearing the list that owns them, so no
            // spawned object is left without a reference.
            for (int i = 0; i < m_profiles.Count; i++)
            {
                AssetManager.Instance.DeSpawn(m_profiles[i]);
            }
            m_profiles.Clear();
            m_skillScenter.Clear();
            m_lastSkillInfo.Clear();
            // Removes all pending timer events, so nothing scheduled before the reset fires
            // afterwards.
            m_timer.RemoveAllTimerEvent();
            // Despawns the telegraph markers as well. The flag and the stored type are cleared
            // right after, because ClearDelayObj() leaves both alone.
            ClearDelayObj();
            m_IsInDelaySkill = false;
            m_DelaySkillToType = 0;
        }

        public void LoadSkill(SkillToPanEventArg arg)
        {
            SkillData skilldata = SkillDataManager.Instance.GetData(arg.Info.SkillID);
            // Only skills whose SkillData type is Block are queued. Any other skill type passed
            // here is ignored by this manager.
            if (skilldata.Type == SkillType.Block)
            {
                m_skillList.Add(arg);
            }
        }

        public void RoundEnd()
        {
            int i = 0;
            while (i < m_lastSkillInfo.Count)
            {
                // Counts each lasting effect down once per call and releases it when LastRound
                // drops below zero. An effect loaded with LastRound 1 survives the first call (1
                // to 0) and is released on the second (0 to -1).
                m_lastSkillInfo[i].LastRound--;

                if (m_lastSkillInfo[i].LastRound < 0)
                {
                    // ReleaseSkill removes the entry from m_lastSkillInfo, so the next entry
                    // shifts into index i. That is why i only advances when nothing was removed.
                    ReleaseSkill(m_lastSkillInfo[i]);
                }
                else
                {
                    i++;
                }
            }
        }

        private void ReleaseSkill(LastSkillInfo info)
        {
            // Undoes what HandleLastRoundSkill applied when the effect was loaded. DeScore adds
            // the score state back for each affected type's match type. SkillCost sets the cost to
            // the configured SkillCostBlock value.
            if (info.Type == BSType.DeScore)
            {
                // AffectTypes can hold the same type more than once. Each entry gets its own Add,
                // matching the one Decrease it received in LoadLastRoundSkill.
                for (int i = 0; i < info.AffectTypes.Count; i++)
                {
                    BlockType blocktype = info.AffectTypes[i];
                    BlockInstanceData instancedata = BlockInstanceDataManager.Instance.GetData((int)blocktype);
                    m_panScene.PuzzleCounter.CoreCounter.ChangeScoreState(instancedata.MatchData.MatchType, ScoreChangeType.Add);
                }
            }
            else if (info.Type == BSType.SkillCost)
            {
                m_panScene.Pan.SkillSpawner.ChangeSkillCost(GameConfigDataManager.Instance.SkillCostBlock);
            }
            // Removing by reference takes out this exact entry, even when several effects share
            // the same data.
            m_lastSkillInfo.Remove(info);
        }

        public bool CheckSkill()
        {
            // True while at least one Block skill is queued for PerformSkill.
            return SkillList.Count > 0;
        }


        public void PerformSkill(CheckNode node)
        {
            CoreBlockPan pan = m_panScene.Pan;
            // Starts as an empty sequence. Each turn-block, add-life or trigger-energy skill
            // replaces it with its own sequence, so only the last such skill's sequence gets the
            // completion callback and Play.
            Sequence sequence = DOTween.Sequence();
            // Only eliminate skills assign this. False means that skill queued targets, and the
            // node is left open for FinishPlaySkill to end through the SkillCheck node.
            bool endskillcheck = true;

            // do all the normal block skill first
            for (int i = 0; i < m_skillList.Count; i++)
            {
                SkillToPanEventArg arg = m_skillList[i];
                SkillData data = SkillDataManager.Instance.GetData(arg.Info.SkillID);
                // The skill's TypeArg1 is the key of its block-skill data. A missing entry logs an
                // error and skips only that skill; the rest of the queue still plays.
                BlockSkillData abilitydata = BlockSkillDataManager.Instance.GetData(data.TypeArg1);
                if (abilitydata == null)
                {
                    Debug.LogError("Error to spawn skill : " + data.TypeArg1);
                    continue;
                }

                if (abilitydata.SkillType == BSType.TurnBlock)
                {
                    sequence = PlayTurnBlockSkill(abilitydata, arg);
                }
                else if (abilitydata.SkillType == BSType.Eliminate)
                {
                    endskillcheck = PlayEliminateSkill(abilitydata);
                }
                else if (abilitydata.SkillType == BSType.DeScore || abilitydata.SkillType == BSType.SkillCost)
                {
                    // DeScore and SkillCost take effect at once through LoadLastRoundSkill and add
                    // nothing to the sequence.
                    LoadLastRoundSkill(abilitydata, arg.Target);
                }
                else if (abilitydata.SkillType == BSType.AddLife)
                {
                    sequence = PlayAddLifeSkill(abilitydata, arg);
                }
                else if (abilitydata.SkillType == BSType.TriggerEnergy)
                {
                    sequence = PlayTriggerEnergySkill(abilitydata, arg);
                }
            }
            // The queue is emptied before the sequence plays. A skill loaded while the animation
            // runs waits for the next PerformSkill.
            m_skillList.Clear();

            if (endskillcheck)
            {
                // When no eliminate skill left targets pending, the check node ends when the
                // played sequence completes.
                sequence.OnComplete(delegate()
                {
                    node.SetEnd();
                });
            }

            sequence.Play();
        }

        private void LoadLastRoundSkill(BlockSkillData data, List<BattleCharController> targets)
        {
            // Builds a lasting effect and applies it once per affected block type through
            // HandleLastRoundSkill. It is then recorded so that RoundEnd can later call
            // ReleaseSkill on it.
            LastSkillInfo info = new LastSkillInfo();
            info.Skill = data;
            info.LastRound = data.LastRound;
            info.Type = data.SkillType;
            if (info.Type == BSType.DeScore)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    BattleCharController target = targets[i];
                    // Each target's char info is read as MateInfo. Only block types other than
                    // None are affected.
                    MateInfo mateInfo = (MateInfo)target.CharInfo;
                    if (mateInfo != null)
                    {
                        if (mateInfo.isLeader)
                        {
                            // For a leader, its own blockType is added and applied once per entry
                            // in LeaderAddedType. A leader with two entries therefore decreases
                            // the same match type twice, and ReleaseSkill later adds it back
                            // twice.
                            for (int j = 0; j < mateInfo.LeaderAddedType.Count; j++)
                            {
                                if (mateInfo.blockType != BlockType.None)
                                {
                                    info.AffectTypes.Add(mateInfo.blockType);
                                    HandleLastRoundSkill(info, mateInfo.blockType);
                                }
                            }
                        }
                        else
                        {
                            if (mateInfo.blockType != BlockType.None)
                            {
                                info.AffectTypes.Add(mateInfo.blockType);
                                HandleLastRoundSkill(info, mateInfo.blockType);
                            }
                        }
                    }
                    else
                    {
                        Debug.LogError("Error to convert blocktype !");
                    }
                }
            }
            else if (info.Type == BSType.SkillCost)
            {
                // SkillCost has no block type. HandleLastRoundSkill takes the new cost from the
                // skill's ToArg0.
                HandleLastRoundSkill(info, BlockType.None);
            }
            m_lastSkillInfo.Add(info);
        }

        public void PrePlayDelayBlockSkill(SkillReadyToPanArg arg)
        {
            // A new telegraph replaces any earlier one, so the old markers are despawned first.
            if (m_IsInDelaySkill)
            {
                ClearDelayObj();
            }

            m_IsInDelaySkill = true;

            BlockSkillData data = BlockSkillDataManager.Instance.GetData(arg.skill.TypeArg1);
            List<Coordinate> findcoord = new List<Coordinate>();
            // Picks the cells and the target type now and stores the type in m_DelaySkillToType.
            // The later PlayTurnBlockSkill then hits the same cells with the same type.
            GetValidCoord(data, findcoord, ref m_DelaySkillToType);

            for (int i = 0; i < findcoord.Count; i++)
            {
                DelaySkillObj obj = new DelaySkillObj();
                obj.Coord = findcoord[i];
                Vector3 pos = m_panScene.CoordinateToWorldPosition(findcoord[i]);
                // Spawns one marker per chosen cell under the FX front root and places it at the
                // cell's world position.
                obj.FX = AssetManager.Instance.LoadInstance("FX_BossPreAtk", m_panScene.FXManager.FrontRoot.transform);
                obj.FX.transform.position = pos;
                m_DelaySkillObjList.Add(obj);
            }
        }

        private Sequence PlayTurnBlockSkill(BlockSkillData data, SkillToPanEventArg arg)
        {
            Sequence sequence = DOTween.Sequence();
            CoreBlockPan pan = m_panScene.Pan;

            // The caster's position, converted into the FX root's local space. Every fly tween in
            // this method starts from it, because DOLocalMove works in local coordinates.
            Vector3 fromPos = m_panScene.FXManager.FrontRoot.transform.InverseTransformPoint(arg.Info.Pos);
            int totype = 0;
            List<Coordinate> findcoord = new List<Coordinate>();
            // During a telegraphed skill, only the markers still in m_DelaySkillObjList are hit.
            // Markers removed through ClearDelayObj(coord) drop their cells from the skill. The
            // skill ends the telegraph and takes its markers off the board.
            if (m_IsInDelaySkill)
            {
                totype = m_DelaySkillToType;
                for (int i = 0; i < m_DelaySkillObjList.Count; i++)
                {
                    findcoord.Add(m_DelaySkillObjList[i].Coord);
                }
                // Despawns the markers only after their coordinates are copied out. The flag is
                // cleared so the next turn-block skill picks its own cells.
                ClearDelayObj();
                m_IsInDelaySkill = false;
            }
            else
            {
                GetValidCoord(data, findcoord, ref totype);
            }

            bool shouldIgnorePanBlockPlace = false;
            // A juice type in PreferList lets GetCoreBlockPanBlock take pan-block cells even when
            // CanPlacePanBlock refuses them.
            for (int i = 0; i < data.PreferList.Count; i++)
            {
                if (CoreDefine.IsJuice(data.PreferList[i]))
                {
                    shouldIgnorePanBlockPlace = true;
                    break;
                }
            }

            // Nothing is changed or animated unless the type is a pan block or a block, or the
            // skill carries a buff. A pan-block type takes the first branch below, and everything
            // else goes to the block branch.
            if (CoreDefine.IsPanBlock(totype) || CoreDefine.IsBlock(totype) || CoreDefine.IsBuff(data.ToBuffType))
            {
                List<CoreBlock> blocks = new List<CoreBlock>();
                List<CorePanBlock> panBlocks = new List<CorePanBlock>();
                // Filters the chosen cells against the current board again, since a telegraphed
                // cell may no longer accept the type.
                GetCoreBlockPanBlock(findcoord, blocks, panBlocks, totype, shouldIgnorePanBlockPlace);

                if (CoreDefine.IsPanBlock(totype))
                {
                    for (int i = 0; i < panBlocks.Count; i++)
                    {
                        CorePanBlock to = panBlocks[i];
                        Coordinate coord = to.Coord;
                        Vector3 toPos = m_panScene.CoordinateToFXPostion(coord);
                        GameObject fx = AssetManager.Instance.LoadInstance(data.FlyName, m_panScene.FXManager.FrontRoot.transform, fromPos);
                        // Under the exchange buff the cell is not changed. The effect flies to the
                        // cell, then a wrapper showing the target type's sprite flies to the fixed
                        // coordinate (8, 10) and fires a collect event for one block of that type.
                        if (arg.IsInExchangeSkillBuff)
                        {
                            Vector3 wrapperPos = CoreUtility.CoordinateToPosition(coord);
                            GameObject wrapper = AssetManager.Instance.LoadInstance("FX_BlockCollect", m_panScene.FXManager.FrontRoot.transform, wrapperPos);
                            wrapper.GetComponent<Image>().sprite = SpriteUtility.GetSprite(
                                    BlockInstanceDataManager.Instance.GetData(totype).Name);
                            Vector3 panbarPos = CoreUtility.CoordinateToPosition(new Coordinate(8, 10));
                            // The wrapper stays hidden until the fly effect lands and enables it.
                            // Its own tween is delayed by the same FLYTOPANTIME, so the two moves
                            // run back to back.
                            wrapper.SetActive(false);

                            sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                .SetEase(Ease.OutCubic)
                                .OnComplete(delegate ()
                                {
                                    AssetManager.Instance.DeSpawn(fx);
                                    wrapper.SetActive(true);
                                }));

                            sequence.Join(wrapper.transform.DOLocalMove(panbarPos, FLYTOPANTIME)
                                .SetDelay(FLYTOPANTIME)
                                .SetEase(Ease.OutCubic)
                                .OnComplete(delegate ()
                                {
                                    AssetManager.Instance.DeSpawn(wrapper);
                                    // The collect command counts one totype block against the pan,
                                    // and the event carries it to the listeners.
                                    EliminateCollectArg collectArg = new EliminateCollectArg();
                                    CoreBlockCollectCommand collectCommand = new CoreBlockCollectCommand(m_panScene.Pan);
                                    collectCommand.counter.AddBlock(totype);
                                    collectArg.Commands.Add(collectCommand);

                                    EventSystem.Instance.FireEliminateCollectEvent(this, collectArg);
                                }));
                        }
                        else if (arg.Info.Controller != null)
                        {
                            if (arg.Info.Controller.CharGroup == CharacterGroup.Enemy)
                            {
                                // A shielded enemy skill changes nothing. The effect lands, spawns
                                // particle 40001, then drifts by (-100, 100) while fading out.
                                if (arg.IsSkillBeSheilded)
                                {
                                    Sequence shieldsequence = DOTween.Sequence();

                                    shieldsequence.Append(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                        .SetEase(Ease.OutCubic)
                                        .OnComplete(delegate ()
                                        {
                                            ParticleFactory.CreatParticle(40001, m_panScene.FXManager.FrontRoot.transform, toPos);
                                        }));

                                    Vector3 cutoffPos = toPos + new Vector3(-100, 100);
                                    CanvasGroup canvs = fx.GetComponent<CanvasGroup>();

                                    // This move is appended, so the drift starts only after the
                                    // landing move finishes.
                                    shieldsequence.Append(fx.transform.DOLocalMove(cutoffPos, FLYTOPANTIME)
                                        .OnComplete(delegate ()
                                        {
                                            if (canvs != null)
                                            {
                                                // Alpha is set back to 1 before despawning, so the
                                                // object does not keep the faded value.
                                                canvs.alpha = 1;
                                            }
                                            AssetManager.Instance.DeSpawn(fx);
                                        }));

                                    if (canvs != null)
                                    {
                                        float fromalpha = 1;
                                        // Joined to the appended drift, so the fade from 1 to 0
                                        // runs during the drift rather than during the landing. It
                                        // tweens a local value and copies it into the CanvasGroup
                                        // on each update.
                                        shieldsequence.Join(DOTween.To(
                                            () => fromalpha,
                                            (k) => fromalpha = k,
                                            0, FLYTOPANTIME)
                                           .OnUpdate(delegate ()
                                           {
                                               canvs.alpha = fromalpha;
                                           }));
                                    }

                                    // The inner sequence is joined as one unit, so the outer
                                    // sequence waits for both of its steps.
                                    sequence.Join(shieldsequence);
                                }
                                else
                                {
                                    // Called before the type change, so it sees the pan block as
                                    // it was. The change itself happens at once, and only the
                                    // visual refresh and the boss flash wait for the landing.
                                    m_panScene.CheckPanBlockNegativeCollect(to, totype);

                                    pan.PanBlockChangeToType(to, totype);
                                    sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                        .SetEase(Ease.OutCubic)
                                        .OnComplete(delegate ()
                                        {
                                            AssetManager.Instance.DeSpawn(fx);
                                            m_panScene.RefreshPanBlock(coord);
                                            m_panScene.PlayBossSkillFlash();
                                            if (!string.IsNullOrEmpty(data.FlyEndEffect))
                                            {
                                                m_panScene.FXManager.PlaySkillFlyEndEffect(coord, data.FlyEndEffect, totype);
                                            }
                                        }));
                                }
                            }
                            else if (arg.Info.Controller.CharGroup == CharacterGroup.Mate)
                            {
                                // A mate's skill also changes the pan block at once. On landing it
                                // refreshes the whole coordinate and plays no boss flash.
                                pan.PanBlockChangeToType(to, totype);

                                sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                    .SetEase(Ease.OutCubic)
                                    .OnComplete(delegate ()
                                    {
                                        AssetManager.Instance.DeSpawn(fx);
                                        m_panScene.RefreshCoordinate(coord);

                                        if (!string.IsNullOrEmpty(data.FlyEndEffect))
                                        {
                                            m_panScene.FXManager.PlaySkillFlyEndEffect(coord, data.FlyEndEffect, totype);
                                        }
                                    }));
                            }
                        }
                    }

                    // An unshielded enemy skill that found no pan block still flashes once, so the
                    // cast has a visible result.
                    if (panBlocks.Count == 0 && !arg.IsInExchangeSkillBuff && arg.Info.Controller != null
                        && arg.Info.Controller.CharGroup == CharacterGroup.Enemy && arg.IsSkillBeSheilded == false)
                    {
                        m_panScene.PlayBossSkillFlash();
                    }
                }
                else
                {
                    // This list holds both block targets and buff targets, because
                    // GetCoreBlockPanBlock adds both to blocks.
                    for (int i = 0; i < blocks.Count; i++)
                    {
                        CoreBlock block = blocks[i];
                        Coordinate coord = block.Coord;
                        Vector3 toPos = m_panScene.CoordinateToFXPostion(block.Coord);
                        GameObject fx = AssetManager.Instance.LoadInstance(data.FlyName, m_panScene.FXManager.FrontRoot.transform, fromPos);

                        // Same exchange-buff path as for pan blocks: nothing changes on the board,
                        // and one totype block is collected per target cell.
                        if (arg.IsInExchangeSkillBuff)
                        {
                            Vector3 wrapperPos = CoreUtility.CoordinateToPosition(coord);
                            GameObject wrapper = AssetManager.Instance.LoadInstance("FX_BlockCollect", m_panScene.FXManager.FrontRoot.transform, wrapperPos);
                            wrapper.GetComponent<Image>().sprite = SpriteUtility.GetSprite(
                                    BlockInstanceDataManager.Instance.GetData(totype).Name);
                            Vector3 panbarPos = CoreUtility.CoordinateToPosition(new Coordinate(8, 10));
                            wrapper.SetActive(false);

                            sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                .SetEase(Ease.OutCubic)
                                .OnComplete(delegate ()
                                {
                                    AssetManager.Instance.DeSpawn(fx);
                                    wrapper.SetActive(true);
                                }));

                            sequence.Join(wrapper.transform.DOLocalMove(panbarPos, FLYTOPANTIME)
                                .SetDelay(FLYTOPANTIME)
                                .SetEase(Ease.OutCubic)
                                .OnComplete(delegate ()
                                {
                                    AssetManager.Instance.DeSpawn(wrapper);
                                    EliminateCollectArg collectArg = new EliminateCollectArg();
                                    CoreBlockCollectCommand collectCommand = new CoreBlockCollectCommand(m_panScene.Pan);
                                    collectCommand.counter.AddBlock(totype);
                                    collectArg.Commands.Add(collectCommand);

                                    EventSystem.Instance.FireEliminateCollectEvent(this, collectArg);
                                }));
                        }
                        else if (arg.Info.Controller != null)
                        {
                            if (arg.Info.Controller.CharGroup == CharacterGroup.Mate)
                            {
                                // For an add type the concrete block follows the target block's
                                // color and the level's limit. Time levels get the add-time type
                                // with ToArg0, and others get the add-move type with ToArg1. The
                                // data is copied into a new instance, so setting AddArg leaves the
                                // shared data untouched.
                                if (CoreDefine.IsAdd(totype))
                                {
                                    BlockType type = (BlockType)totype;
                                    int arg0 = 0;
                                    if (m_panScene.CurrentLevelData.LimitType == LimitType.time)
                                    {
                                        type = CoreDefine.MatchTypeToAddTime(block.MatchType);
                                        arg0 = data.ToArg0;
                                    }
                                    else
                                    {
                                        type = CoreDefine.MatchTypeToAddMove(block.MatchType);
                                        arg0 = data.ToArg1;
                                    }
                                    BlockInstanceData addInstanceData = new BlockInstanceData();
                                    addInstanceData.CopyDataFrom(BlockInstanceDataManager.Instance.GetData((int)type));
                                    addInstanceData.AddArg = arg0;
                                    pan.BlockChangeToType(block, addInstanceData, BlockGenerateFromType.CharacterThrow);
                                }
                                else if (CoreDefine.IsPillBlock(totype))
                                {
                                    BlockInstanceData todata = BlockInstanceDataManager.Instance.GetData(totype);
                                    if (todata != null)
                                    {
                                        // A pill of another color is swapped for the pill of the
                                        // block's own match type. The block keeps its color either
                                        // way.
                                        if (CoreDefine.IsSameColor(todata.MatchData.MatchType, block.ID))
                                        {
                                            pan.BlockChangeToType(block, totype, data.ToBuffType, BlockGenerateFromType.CharacterThrow);
                                        }
                                        else
                                        {
                                            BlockType newtype = CoreDefine.MatchTypeToPill(block.Data.MatchData.MatchType);
                                            pan.BlockChangeToType(block, (int)newtype, data.ToBuffType, BlockGenerateFromType.CharacterThrow);
                                        }
                                    }
                                }
                                else
                                {
                                    pan.BlockChangeToType(block, totype, data.ToBuffType, BlockGenerateFromType.CharacterThrow);
                                }

                                // The block's type is already changed above. On landing the effect
                                // only refreshes the coordinate and plays the optional end effect.
                                sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                    .SetEase(Ease.OutCubic)
                                    .OnComplete(delegate ()
                                    {
                                        AssetManager.Instance.DeSpawn(fx);
                                        m_panScene.RefreshCoordinate(coord);

                                        if (!string.IsNullOrEmpty(data.FlyEndEffect))
                                        {
                                            m_panScene.FXManager.PlaySkillFlyEndEffect(coord, data.FlyEndEffect, totype);
                                        }
                                    }));
                            }
                            else if (arg.Info.Controller.CharGroup == CharacterGroup.Enemy)
                            {
                                if (arg.IsSkillBeSheilded)
                                {
                                    Sequence shieldsequence = DOTween.Sequence();

                                    shieldsequence.Append(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                        .SetEase(Ease.OutCubic)
                                        .OnComplete(delegate ()
                                        {
                                            ParticleFactory.CreatParticle(40001, m_panScene.FXManager.FrontRoot.transform, toPos);
                                        }));

                                    // Same shield deflection as in the pan-block branch: the
                                    // effect lands, spawns the particle, then drifts off while
                                    // fading.
                                    Vector3 cutoffPos = toPos + new Vector3(-100, 100);
                                    CanvasGroup canvs = fx.GetComponent<CanvasGroup>();

                                    shieldsequence.Append(fx.transform.DOLocalMove(cutoffPos, FLYTOPANTIME)
                                        .OnComplete(delegate ()
                                        {
                                            if (canvs != null)
                                            {
                                                canvs.alpha = 1;
                                            }
                                            AssetManager.Instance.DeSpawn(fx);
                                        }));

                                    if (canvs != null)
                                    {
                                        float fromalpha = 1;
                                        shieldsequence.Join(DOTween.To(
                                            () => fromalpha,
                                            (k) => fromalpha = k,
                                            0, FLYTOPANTIME)
                                           .OnUpdate(delegate ()
                                           {
                                               canvs.alpha = fromalpha;
                                           }));
                                    }

                                    sequence.Join(shieldsequence);
                                }
                                else
                                {
                                    if (CoreDefine.IsAdd(totype))
                                    {
                                        List<BlockType> result = null;
                                        int arg0 = 0;
                                        if (m_panScene.CurrentLevelData.LimitType == LimitType.time)
                                        {
                                            // Both branches draw the add type from the pan's
                                            // OnBattleAddType list, and only the AddArg differs:
                                            // ToArg0 for time levels, ToArg1 otherwise. Unlike the
                                            // mate path, the type is random and does not follow
                                            // the block's color.
                                            result = m_panScene.Pan.OnBattleAddType;
                                            arg0 = data.ToArg0;
                                        }
                                        else
                                        {
                                            result = m_panScene.Pan.OnBattleAddType;
                                            arg0 = data.ToArg1;
                                        }

                                        int index = UnityEngine.Random.Range(0, result.Count);
                                        int addType = (int)result[index];
                                        BlockInstanceData addInstanceData = new BlockInstanceData();
                                        addInstanceData.CopyDataFrom(BlockInstanceDataManager.Instance.GetData(addType));
                                        addInstanceData.AddArg = arg0;
                                        pan.BlockChangeToType(block, addInstanceData, BlockGenerateFromType.CharacterThrow);
                                    }
                                    else if (CoreDefine.IsPillBlock(totype))
                                    {
                                        BlockInstanceData todata = BlockInstanceDataManager.Instance.GetData(totype);
                                        if (todata != null)
                                        {
                                            if (CoreDefine.IsSameColor(todata.MatchData.MatchType, block.ID))
                                            {
                                                pan.BlockChangeToType(block, totype, data.ToBuffType, BlockGenerateFromType.CharacterThrow);
                                            }
                                            else
                                            {
                                                BlockType newtype = CoreDefine.MatchTypeToPill(block.Data.MatchData.MatchType);
                                                pan.BlockChangeToType(block, (int)newtype, data.ToBuffType, BlockGenerateFromType.CharacterThrow);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        pan.BlockChangeToType(block, totype, data.ToBuffType, BlockGenerateFromType.CharacterThrow);
                                    }

                                    sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                                        .SetEase(Ease.OutCubic)
                                        .OnComplete(delegate ()
                                        {
                                            AssetManager.Instance.DeSpawn(fx);
                                            m_panScene.RefreshCoordinate(coord);

                                            // An enemy skill flashes once per landed block on top
                                            // of the coordinate refresh.
                                            m_panScene.PlayBossSkillFlash();

                                            if (!string.IsNullOrEmpty(data.FlyEndEffect))
                                            {
                                                m_panScene.FXManager.PlaySkillFlyEndEffect(coord, data.FlyEndEffect, totype);
                                            }
                                        }));
                                }
                            }
                        }
                    }

                    // An unshielded enemy skill with no block target still flashes once. Unlike
                    // the pan-block branch, this check does not look at the exchange buff.
                    if (blocks.Count == 0 && arg.Info.Controller != null
                        && arg.Info.Controller.CharGroup == CharacterGroup.Enemy && arg.IsSkillBeSheilded == false)
                    {
                        m_panScene.PlayBossSkillFlash();
                    }
                }
            }
            return sequence;
        }

        private void GetValidCoord(BlockSkillData data, List<Coordinate> findcoord, ref int toType)
        {
            CoreBlockPan pan = m_panScene.Pan;
            // Fills findcoord with target cells and sets toType through the ref parameter.
            // PlayTurnBlockSkill and PrePlayDelayBlockSkill both rely on these two outputs staying
            // consistent.
            int toBuffType = data.ToBuffType;

            // If skill exchange block type
            if (data.ToType != null && data.ToType.Count > 0)
            {
                // Shield and pill targets get a random color from the spawner's current match
                // types, converted into that color's shield or pill type. Any other list picks one
                // of its entries at random.
                if (CoreDefine.IsShield(data.ToType[0]) || CoreDefine.IsPillBlock(data.ToType[0]))
                {
                    List<MatchType> matchTypes = m_panScene.Pan.Spawner.OnMatchTypes;
                    int index = UnityEngine.Random.Range(0, matchTypes.Count);
                    MatchType matchType = matchTypes[index];
                    if (CoreDefine.IsShield(data.ToType[0]))
                    {
                        toType = (int)CoreDefine.MatchTypeToShield(matchType);
                    }
                    else
                    {
                        toType = (int)CoreDefine.MatchTypeToPill(matchType);
                    }
                }
                else
                {
                    toType = data.ToType[UnityEngine.Random.Range(0, data.ToType.Count)];
                }
            }
            else
            {
                // Reached when ToType is null or empty, and it reads the first entry directly.
                toType = data.ToType[0];
            }

            // The pan layer is looked up by the buff type when one is set, otherwise by the target
            // type. It is only used for square placement below.
            int checktype = (toBuffType == 0) ? toType : toBuffType;
            PanLayer layer = pan.GetPanlayer(checktype);

            if (CoreDefine.IsPanBlock(toType) || CoreDefine.IsBlock(toType) || CoreDefine.IsBuff(toBuffType))
            {
                if (data.ToTargetType == FindBlockMethods.RowOneRandom || data.ToTargetType == FindBlockMethods.RandomCount)
                {
                    List<Coordinate> avaCoords = new List<Coordinate>();
                    Dictionary<int, List<Coordinate>> typecoords = new Dictionary<int, List<Coordinate>>();
                    List<Coordinate> result = new List<Coordinate>();
                    List<Coordinate> excludedCoords = new List<Coordinate>();

                    // The level's avoided cells are gathered once. They are then subtracted from
                    // the candidates and from each preferred list.
                    List<CoordinateData> avoidedCoords = m_panScene.CurrentLevelData.AvoidCoords;
                    if (avoidedCoords.Count > 0)
                    {
                        for (int j = 0; j < avoidedCoords.Count; j++)
                        {
                            CoordinateData avoidedCoord = avoidedCoords[j];
                            excludedCoords.Add(avoidedCoord.Coord);
                        }
                    }
                    if (data.ToTargetType == FindBlockMethods.RowOneRandom)
                    {
                        // Top-row cells that accept the type. The avoided cells are not subtracted
                        // on this path.
                        List<Coordinate> topRowCoords = pan.GetTopRowCoords();
                        for (int i = 0; i < topRowCoords.Count; i++)
                        {
                            Coordinate item = topRowCoords[i];
                            if ((CoreDefine.IsPanBlock(toType) && pan.CanPlacePanBlock(item))
                                || (CoreDefine.IsBlock(toType) && pan.CanPlaceBlock(item))
                                || CoreDefine.IsBuff(toType) && pan.CanPlaceBuff(item))
                            {
                                avaCoords.Add(item);
                            }
                        }
                    }
                    else
                    {
                        if (CoreDefine.IsPanBlock(toType))
                        {
                            // ShouldFindAll is passed through, so the pan decides how wide the
                            // search for candidate cells is.
                            avaCoords = pan.GetAllPanBlockableCoords(data.ShouldFindAll);
                        }
                        else if (CoreDefine.IsPillBlock(toType))
                        {
                            avaCoords = pan.GetAllSameColorBlock(toType);
                        }
                        else if (CoreDefine.IsBlock(toType))
                        {
                            avaCoords = pan.GetAllBlockableCoords(data.ShouldFindAll);
                        }
                        else if (CoreDefine.IsBuff(toBuffType))
                        {
                            avaCoords = pan.GetAllBuffableCoords();
                        }

                        // Shield types also drop the envelope's down coordinates from the
                        // candidates.
                        if (CoreDefine.IsShield(toType))
                        {
                            List<Coordinate> downCoords = pan.Envelop.GetDownCoords();
                            avaCoords.SubstractList(downCoords);
                        }

                        if (excludedCoords.Count > 0)
                        {
                            avaCoords.SubstractList(excludedCoords);
                        }
                    }

                    // Builds one candidate list per preferred type, each drawn from avaCoords. A
                    // type listed twice in PreferList shares a single list.
                    for (int j = 0; j < data.PreferList.Count; j++)
                    {
                        int typeselect = data.PreferList[j];
                        if (!typecoords.ContainsKey(typeselect))
                        {
                            List<Coordinate> coords = pan.GetPriorCoords(avaCoords, typeselect);
                            typecoords.Add(typeselect, coords);
                        }
                    }

                    // If there are no more candidates than requested, all of them are taken and
                    // the preferences do not apply.
                    if (avaCoords.Count <= data.ToTargetArg0)
                    {
                        result = avaCoords;
                    }
                    else
                    {
                        // Pick k uses PreferList[k] while it exists, and type 0's slot after that.
                        // Example: ToTargetArg0 3 with PreferList [A, B] tries A, then B, then A
                        // again. A pick whose list is empty is skipped, and the fill loop below
                        // makes up the count.
                        for (int k = 0; k < data.ToTargetArg0; k++)
                        {
                            int prefer = k;
                            if (k >= data.PreferList.Count)
                            {
                                prefer = 0;
                            }

                            int select = data.PreferList[prefer];
                            List<Coordinate> availableCoords = typecoords[select];

                            if (excludedCoords.Count > 0)
                            {
                                availableCoords.SubstractList(excludedCoords);
                            }

                            if (availableCoords.Count > 0)
                            {
                                int index = UnityEngine.Random.Range(0, availableCoords.Count);
                                Coordinate currentCoordinate = availableCoords[index];
                                result.Add(currentCoordinate);
                                // A picked cell is removed from every preferred list and from
                                // avaCoords, so no cell is picked twice.
                                foreach (KeyValuePair<int, List<Coordinate>> entry in typecoords)
                                {
                                    entry.Value.Remove(currentCoordinate);
                                }
                                avaCoords.Remove(currentCoordinate);
                            }
                        }
                        if (avaCoords.Count != 0)
                        {
                            // Tops up with random remaining candidates until the requested count
                            // is reached or the candidates run out.
                            while (result.Count < data.ToTargetArg0)
                            {
                                int index = UnityEngine.Random.Range(0, avaCoords.Count);
                                result.Add(avaCoords[index]);
                                avaCoords.RemoveAt(index);
                                if (avaCoords.Count == 0)
                                {
                                    break;
                                }
                            }
                        }
                    }
                    // Appends rather than replaces, so the caller's list keeps any earlier
                    // entries.
                    findcoord.AddRange(result);
                }
                else
                {
                    // Other methods use the pan's trigger function for ToTargetType, called with
                    // no center and with ToTargetArg0 and ToTargetArg2 as parameters.
                    TriggerDelegate func = pan.GetTriggerFunc(data.ToTargetType);
                    TriggerInput input = new TriggerInput(null, data.ToTargetArg0, data.ToTargetArg2);
                    List<Coordinate> result = func(input);
                    List<Coordinate> jamCoords = new List<Coordinate>();

                    // For jam types, trigger cells covered by a special block become first choice
                    // for square placement. A cell covered by several special blocks is added once
                    // per block.
                    if (CoreDefine.IsJam(toType))
                    {
                        for (int i = 0; i < result.Count; i++)
                        {
                            for (int j = 0; j < pan.SpecialBlocks.Count; j++)
                            {
                                if (pan.SpecialBlocks[j].CoverCoords.Contains(result[i]))
                                {
                                    jamCoords.Add(result[i]);
                                }
                            }
                        }
                    }
                    
                    // A square method with a set size ignores the trigger result and searches all
                    // blockable cells. Jam and preferred-type cells are tried first, then every
                    // blockable cell, and the loop stops at the first list where TryLocateSize
                    // fills squareCoords.
                    if (CoreDefine.IsSquareMethod(data.ToTargetType) && data.ToTargetArg2 != BlockSize.Default)
                    {
                        List<Coordinate> squareCoords = new List<Coordinate>();
                        result = pan.GetAllBlockableCoords(false);

                        bool shouldIgonrePanBlockPlace = false;
                        for (int i = 0; i < data.PreferList.Count; i++)
                        {
                            int selection = data.PreferList[i];
                            List<Coordinate> coords = pan.GetPriorCoords(result, selection);
                            jamCoords.AddRange(coords);
                            if (CoreDefine.IsJuice(selection))
                            {
                                shouldIgonrePanBlockPlace = true;
                            }
                        }

                        List<Coordinate>[] findCoordsCategory = new List<Coordinate>[] { jamCoords, result };

                        for (int i = 0; squareCoords.Count == 0 && i < findCoordsCategory.Length; i++)
                        {
                            List<Coordinate> findCoords = findCoordsCategory[i];
                            if (pan.TryLocateSize(data.ToTargetArg2, findCoords, layer, squareCoords, shouldIgonrePanBlockPlace))
                            {
                                findcoord.AddRange(squareCoords);
                            }
                        }

                        // If no square fits anywhere, a warning is logged and findcoord is left
                        // unchanged.
                        if (squareCoords.Count == 0)
                        {
                            Debug.LogWarning("Cant Place Square  " + data.ToTargetArg2.ToString());
                        }
                    }
                    else
                    {
                        // Without square placement, the trigger's cells are kept only where the
                        // board accepts the target type.
                        for (int i = 0; i < result.Count; i++)
                        {
                            Coordinate coord = result[i];
                            if (CoreDefine.IsPanBlock(toType) && pan.CanPlacePanBlock(coord)
                                    || (CoreDefine.IsBlock(toType) && pan.CanPlaceBlock(coord))
                                    || CoreDefine.IsBuff(toType) && pan.CanPlaceBuff(coord))
                            {
                                findcoord.Add(coord);
                            }
                        }
                    }
                }
            }
        }

        private void GetCoreBlockPanBlock(List<Coordinate> validCoords, List<CoreBlock> blocks, List<CorePanBlock> panBlocks, int toType, bool shouldIgnorePanBlockPlace)
        {
            CoreBlockPan pan = m_panScene.Pan;

            // Each cell yields at most one entry, and the first check that passes wins, in the
            // order pan block, block, buff. A cell that passes none is dropped.
            for (int i = 0; i < validCoords.Count; ++i)
            {
                Coordinate coord = validCoords[i];

                if (CoreDefine.IsPanBlock(toType) && ((pan.CanPlacePanBlock(coord)) || shouldIgnorePanBlockPlace))
                {
                    // A juice preference lets a pan block be taken even where CanPlacePanBlock
                    // returns false.
                    panBlocks.Add(pan.PanBlockArray[coord.x, coord.y]);
                    continue;
                }

                if (CoreDefine.IsBlock(toType) && pan.CanPlaceBlock(coord))
                {
                    blocks.Add(pan.BlockArray[coord.x, coord.y]);
                    continue;
                }

                if (CoreDefine.IsBuff(toType) && pan.CanPlaceBuff(coord))
                {
                    blocks.Add(pan.BlockArray[coord.x, coord.y]);
                    continue;
                }
            }
        }

        private bool PlayEliminateSkill(BlockSkillData data)
        {
            // Returns true when nothing was queued, which lets PerformSkill end the check node.
            // False means FinishPlaySkill has to run later to add the unit and end the check.
            bool endskillcheck = true;
            CoreBlockPan pan = m_panScene.Pan;
            if (data.ToTargetType == FindBlockMethods.None)
            {
                // A missing method only logs an error; the search below still runs and may find
                // nothing.
                Debug.LogError("Error to set Find Block Methods");
            }

            List<Coordinate> validCoord = new List<Coordinate>();
            List<Coordinate> findedCoord = new List<Coordinate>();
            List<Coordinate> obstacleCoords = new List<Coordinate>();
            Coordinate center = new Coordinate(4, 4);

            if (data.ToTargetType == FindBlockMethods.RowOneRandom || data.ToTargetType == FindBlockMethods.RandomCount)
            {
                // General candidates for the random methods; obstacles are tried first only when
                // the skill prefers them.
                findedCoord = pan.GetAllNormalSkillNoBuffCoords();

                if (data.PreferType == PreferType.Obstacle)
                {
                    obstacleCoords = pan.GetAllObstacleCoords();

                    // A PreferList whose first entry is nonzero narrows the obstacles to those
                    // whose block ID is listed. Empty cells are dropped as well.
                    if (data.PreferList.Count > 0 && data.PreferList[0] != 0)
                    {
                        obstacleCoords.RemoveAll(delegate (Coordinate s)
                        {
                            return (pan[s] == null || !data.PreferList.Contains(pan[s].ID));
                        });
                    }

                    if (obstacleCoords.Count > 0)
                    {
                        if (obstacleCoords.Count <= data.ToTargetArg0)
                        {
                            validCoord.AddRange(obstacleCoords);
                        }
                        else
                        {
                            // Draws random obstacles that no earlier eliminate skill in this pass
                            // has claimed. Every drawn cell leaves the pool whether or not it was
                            // taken, so the loop ends when the pool is empty even if fewer cells
                            // were found.
                            while (validCoord.Count < data.ToTargetArg0)
                            {
                                int index = UnityEngine.Random.Range(0, obstacleCoords.Count);
                                if (!m_skillScenter.Contains(obstacleCoords[index]))
                                {
                                    validCoord.Add(obstacleCoords[index]);
                                    m_skillScenter.Add(obstacleCoords[index]);
                                }
                                obstacleCoords.RemoveAt(index);
                                if (obstacleCoords.Count == 0) { break; }
                            }
                        }
                    }
                }

                // Tops up from the general candidates. Example: ToTargetArg0 3 with one obstacle
                // taken draws two random cells, or fewer if the pool runs out.
                while (validCoord.Count < data.ToTargetArg0)
                {
                    int index = UnityEngine.Random.Range(0, findedCoord.Count);
                    validCoord.Add(findedCoord[index]);
                    findedCoord.RemoveAt(index);
                    if (findedCoord.Count == 0) { break; }
                }
            }
            else
            {
                // Tries random configured centers until the trigger function returns cells. Failed
                // centers are removed, so if all of them fail nothing is found. Without Centers
                // this path finds nothing.
                if (data.Centers != null && data.Centers.Count > 0)
                {
                    TriggerDelegate func = pan.GetTriggerFunc(data.ToTargetType);
                    List<Coordinate> candidates = new List<Coordinate>();
                    candidates.AddRange(data.Centers);

                    while (findedCoord.Count == 0)
                    {
                        int index = UnityEngine.Random.Range(0, candidates.Count);
                        center = candidates[index];
                        CoreBlock block = m_panScene.Pan[center];
                        TriggerInput input = new TriggerInput(center, block, data.ToTargetArg0, data.ToTargetArg2);
                        findedCoord = func(input);
                        if (findedCoord.Count == 0)
                        {
                            candidates.RemoveAt(index);
                            if (candidates.Count == 0) { break; }
                        }
                    }
                }

                if (findedCoord.Count > 0)
                {
                    validCoord.AddRange(findedCoord);
                }
            }

            if (validCoord.Count != 0)
            {
                // SkillArg 1 marks the unit as SkillEliminate, and validCoord[0] is passed as its
                // last argument.
                CoreMatchListUnit unit = new CoreMatchListUnit(validCoord, TriggerType.Skill,
                                                    data.SkillArg == 1 ? BlockProperType.SkillEliminate : BlockProperType.None,
                                                    validCoord[0]);
                m_playerSkillEliminateUnits.Add(unit);

                for (int i = 0; i < validCoord.Count; i++)
                {
                    Coordinate coord = validCoord[i];
                    Vector3 pos = m_panScene.CoordinateToWorldPosition(coord);
                    // One marker effect per target, kept in m_profiles until FinishPlaySkill or
                    // Reset despawns it.
                    GameObject fx = AssetManager.Instance.LoadInstance(data.ProfileName,
                                                        m_panScene.FXManager.FrontRoot.transform);
                    fx.transform.position = pos;
                    m_profiles.Add(fx);
                }

                endskillcheck = false;
            }
            else
            {
                Debug.LogError("PerformSkill: Can't find enough blocks to eliminate!");
            }

            return endskillcheck;
        }

        private Sequence PlayAddLifeSkill(BlockSkillData data, SkillToPanEventArg arg)
        {
            Sequence sequence = DOTween.Sequence();
            CoreBlockPan pan = m_panScene.Pan;
            Vector3 fromPos = m_panScene.FXManager.FrontRoot.transform.InverseTransformPoint(arg.Info.Pos);
            List<Coordinate> result = new List<Coordinate>();
            List<Coordinate> bigBlockCoords = new List<Coordinate>();

            // Only a big-block first ToType combined with RandomCount yields targets. Any other
            // setup leaves result empty and returns an empty sequence.
            if (data.ToType.Count > 0)
            {
                int toType = data.ToType[0];
                if (CoreDefine.IsBigBlock(toType))
                {
                    bigBlockCoords = pan.GetAllBigBlockCoords();
                }

                if (data.ToTargetType == FindBlockMethods.RandomCount)
                {
                    // A random selection sized by ToTargetArg0, taken from the big-block cells.
                    result = bigBlockCoords.RandomSelectList(data.ToTargetArg0);
                }
            }

            if (result.Count != 0)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    Coordinate coord = result[i];
                    Vector3 toPos = Vector3.zero;

                    // The effect aims at the big block's life number when a wrapper exists for the
                    // cell, otherwise at the cell itself.
                    PuzzleBlockBigWrapper wrapper = m_panScene.BigBlockManager.GetBigBlockWrapperByCoord(coord);
                    if (wrapper != null)
                    {
                        Vector3 lifeNumPos = wrapper.GetLifeNumPos();
                        toPos = m_panScene.WorldPosToFXPostion(lifeNumPos);
                    }
                    else
                    {
                        toPos = m_panScene.CoordinateToFXPostion(coord);
                    }

                    GameObject fx = AssetManager.Instance.LoadInstance(data.FlyName, m_panScene.FXManager.FrontRoot.transform, fromPos);
                    sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                        .SetEase(Ease.OutCubic)
                        .OnComplete(delegate ()
                        {
                            AssetManager.Instance.DeSpawn(fx);
                            m_panScene.RefreshCoordinate(coord);
                            if (!string.IsNullOrEmpty(data.FlyEndEffect))
                            {
                                Vector3 endPos = m_panScene.FXPosToWorldPos(toPos);
                                m_panScene.FXManager.PlaySkillFlyEndEffect(endPos, data.FlyEndEffect, data.ToType[0]);
                            }
                        }
                    ));

                    // Life is added and the cell refreshed at once, before the animation plays.
                    // The fly effect is only visual and refreshes the coordinate again when it
                    // lands.
                    m_panScene.Pan[coord].AddLife(data.SkillArg);
                    m_panScene[coord].Refresh(false);
                }
            }

            return sequence;
        }

        private Sequence PlayTriggerEnergySkill(BlockSkillData data, SkillToPanEventArg arg)
        {
            Sequence sequence = DOTween.Sequence();
            CoreBlockPan pan = m_panScene.Pan;
            Vector3 fromPos = m_panScene.FXManager.FrontRoot.transform.InverseTransformPoint(arg.Info.Pos);
            List<CoreBlock> result = new List<CoreBlock>();
            // Candidates are the energy blocks not yet triggered; only RandomCount selects any of
            // them.
            List<CoreBlock> energyBlocks = pan.GetAllUnTriggerEnergyBlock();

            if (data.ToTargetType == FindBlockMethods.RandomCount)
            {
                result = energyBlocks.RandomSelectList(data.ToTargetArg0);
            }

            if (result.Count != 0)
            {
                for (int i = 0; i < result.Count; i++)
                {
                    Coordinate coord = result[i].Coord;
                    Vector3 toPos = m_panScene.CoordinateToFXPostion(coord);

                    // Each block is eliminated through the energy manager at once. The fly effect
                    // that follows only refreshes the coordinate and plays the end effect.
                    pan.EnergyManager.EliminateBlock(result[i]);

                    GameObject fx = AssetManager.Instance.LoadInstance(data.FlyName, m_panScene.FXManager.FrontRoot.transform, fromPos);
                    sequence.Join(fx.transform.DOLocalMove(toPos, FLYTOPANTIME)
                        .SetEase(Ease.OutCubic)
                        .OnComplete(delegate ()
                        {
                            AssetManager.Instance.DeSpawn(fx);
                            m_panScene.RefreshCoordinate(coord);
                            if (!string.IsNullOrEmpty(data.FlyEndEffect))
                            {
                                Vector3 endPos = m_panScene.FXPosToWorldPos(toPos);
                                // The end effect is passed data.ToType[0].
                                m_panScene.FXManager.PlaySkillFlyEndEffect(endPos, data.FlyEndEffect, data.ToType[0]);
                            }
                        }
                    ));
                }
            }

            return sequence;
        }

        public void HandleLastRoundSkill(LastSkillInfo info, BlockType blockType)
        {
            // Applies a lasting effect when it is loaded; ReleaseSkill applies the reverse when it
            // expires. DeScore lowers the score state of the block type's match type, and
            // SkillCost sets the skill cost to ToArg0.
            if (info.Type == BSType.DeScore)
            {
                MatchType matchType = BlockInstanceDataManager.Instance.GetData((int)blockType).MatchData.MatchType;
                m_panScene.PuzzleCounter.CoreCounter.ChangeScoreState(matchType, ScoreChangeType.Decrease);
            }
            else if (info.Type == BSType.SkillCost)
            {
                m_panScene.Pan.SkillSpawner.ChangeSkillCost(info.Skill.ToArg0);
            }
        }

        public void FinishPlaySkill()
        {
            // Hands every queued eliminate unit to the pan and despawns the markers. It then ends
            // the SkillCheck node and clears the per-pass state, and only after that readies
            // EliminateCheck with the scene's BlockSwitched value, so that check sees the units
            // already queued.
            for (int i = 0; i < m_playerSkillEliminateUnits.Count; i++)
            {
                CoreMatchListUnit unit = m_playerSkillEliminateUnits[i];
                m_panScene.Pan.AddMatchedUnit(unit);
            }

            for (int i = 0; i < m_profiles.Count; i++)
            {
                AssetManager.Instance.DeSpawn(m_profiles[i]);
            }

            m_panScene.CheckNodes[CheckTag.SkillCheck].SetEnd();

            m_profiles.Clear();
            m_skillList.Clear();
            // Clearing the claimed obstacle cells lets the next pass's eliminate skills target
            // them again.
            m_skillScenter.Clear();
            m_playerSkillEliminateUnits.Clear();

            m_panScene.CheckNodes[CheckTag.EliminateCheck].SetReady(m_panScene.BlockSwitched);
        }

        public void ClearDelayObj()
        {
            // Despawns every marker but leaves m_IsInDelaySkill and m_DelaySkillToType alone. A
            // caller that ends the telegraph clears them itself.
            for (int i = 0; i < m_DelaySkillObjList.Count; i++)
            {
                AssetManager.Instance.DeSpawn(m_DelaySkillObjList[i].FX);
                m_DelaySkillObjList[i].FX = null;
            }

            m_DelaySkillObjList.Clear();
        }

        public void ClearDelayObj(Coordinate coord)
        {
            // Acts only during a telegraph and removes the first marker at that coordinate, so
            // that cell drops out of the pending turn-block skill.
            if (m_IsInDelaySkill)
            {
                for (int i = 0; i < m_DelaySkillObjList.Count; i++)
                {
                    if (m_DelaySkillObjList[i].Coord == coord)
                    {
                        AssetManager.Instance.DeSpawn(m_DelaySkillObjList[i].FX);
                        m_DelaySkillObjList[i].FX = null;
                        // Breaks right after RemoveAt, so the shifted index is never read.
                        m_DelaySkillObjList.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        public DelaySkillObj GetDelaySkillObj(Coordinate coord)
        {
            DelaySkillObj ret = null;
            // Returns null outside a telegraph or when no marker sits at the coordinate; otherwise
            // the first match.
            if (m_IsInDelaySkill)
            {
                for (int i = 0; i < m_DelaySkillObjList.Count; i++)
                {
                    if (m_DelaySkillObjList[i].Coord == coord)
                    {
                        ret = m_DelaySkillObjList[i];
                        break;
                    }
                }
            }

            return ret;
        }

        void Update()
        {
            // m_timer is null until AtStart runs. Once it exists, it is ticked every frame, and
            // that tick is what drives any events scheduled on it.
            if (m_timer != null)
            {
                m_timer.Update();
            }
        }
    }
}
