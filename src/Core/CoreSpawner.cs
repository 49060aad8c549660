/*
 * Picks which block enters each empty cell of the board and keeps the bookkeeping behind those
 * picks. The constructor settles the set of on-battle colours and their spawn weights, either from
 * the pan config's Percentages or from equipped characters, hero block types and random fill up to
 * ColorCount, then calls Reset. Reset prebuilds the pending collect blocks, seeds the scripted up
 * buffer and may cap one weight. Spawn tries its sources in a fixed order: column drop-point
 * weights, pending collect blocks, the up buffer, one-shot restrictions, then a weighted roll.
 * m_pendingCollectBlock and m_currentOnCountDic track collect blocks waiting versus counted on
 * board, and every spawn path and AddCollectBlock/RemoveCollectBlock keep the two in step.
 */
using System.Collections.Generic;
using UnityEngine;
using CitrusFramework;

namespace Atlantis.Core
{
	public class CoreSpawner
	{
		/// <summary>
		/// Board this spawner feeds; its PanConfig supplies the weights, collect-block limits and
		/// drop-point data read throughout.
		/// </summary>
		private CoreBlockPan m_pan                                                                              = null;
		/// <summary>
		/// Filled once by initAllTypes; RollBlockType picks from it uniformly whenever the mode is
		/// not Normal.
		/// </summary>
		private List<BlockType> m_allTypes                                                                      = new List<BlockType>();
		/// <summary>
		/// Every type with a nonzero weight in random-colour levels, or the chosen normal types in
		/// configured levels; the uniform fallback when a weighted roll yields nothing.
		/// </summary>
		private BlockType[] m_blockTypes                                                                        = null;
		/// <summary>
		/// Only normal colours. Exposed as OnBattleTypes and used as the pool for crystal picks and
		/// for the not-match pick.
		/// </summary>
		private BlockType[] m_normalTypes                                                                       = null;
		private List<MatchType> m_matchTypes                                                                    = new List<MatchType>();
		/// <summary>
		/// Weights for RollBlockType in Normal mode; CheckAdjustPercentage may lower one entry.
		/// </summary>
		private Dictionary<BlockType, int> m_percentage                                                         = new Dictionary<BlockType, int>();
		/// <summary>
		/// Weights from GeneratePercents, holding only ids that CoreDefine.IsBlock accepts; used by
		/// the Generate* rolls.
		/// </summary>
		private Dictionary<BlockType, int> m_GeneratePercentage                                                 = new Dictionary<BlockType, int>();
		
		/// <summary>
		/// Per spawn coordinate, a first-in-first-out queue of scripted ids. A key is removed as
		/// soon as its list empties, so ContainsKey means at least one id is still queued.
		/// </summary>
		private Dictionary<Coordinate, List<int>> m_upBuffer                                                    = new Dictionary<Coordinate, List<int>>();
		/// <summary>
		/// This and the five maps below are filled together by ConfigTypeToOnBattleType, keyed by
		/// the config match type, with every value derived from the same reserve type.
		/// </summary>
		private Dictionary<MatchType, int> m_panConfigToOnBattleType                                            = new Dictionary<MatchType, int>();
		private Dictionary<MatchType, int> m_panConfigToAddType                                                 = new Dictionary<MatchType, int>();
		private Dictionary<MatchType, int> m_panConfigToBombType                                                = new Dictionary<MatchType, int>();
		private Dictionary<MatchType, List<int>> m_panConfigToGiftType                                          = new Dictionary<MatchType, List<int>>();
        private Dictionary<MatchType, int> m_panConfigToShieldType                                              = new Dictionary<MatchType, int>();
        private Dictionary<MatchType, int> m_panConfigToPillType                                                = new Dictionary<MatchType, int>();
        /// <summary>
        /// How many of each collect id are counted as on board. After Reset, a key exists exactly
        /// for the ids whose configured total is nonzero.
        /// </summary>
        public Dictionary<int, int> m_currentOnCountDic                                                         = new Dictionary<int, int>();
		/// <summary>
		/// Appended in step with m_matchTypes, so index i here is the move or time add type of
		/// m_matchTypes[i].
		/// </summary>
		private List<BlockType> m_addType                                                                       = new List<BlockType>();
		/// <summary>
		/// Only the colours chosen at random to top the configured set up to ColorCount.
		/// </summary>
		private List<BlockType> m_randomPickNormalType                                                          = new List<BlockType>();
		/// <summary>
		/// Starts as a copy of m_matchTypes; AddPreConfigBlock and ConfigTypeToOnBattleType remove
		/// entries, so it shrinks over the level.
		/// </summary>
		private List<MatchType> m_reserveMatchType                                                              = new List<MatchType>(); // 不在 config 中的matchtype
		/// <summary>
		/// Keyed by destination coordinate. Each entry is one-shot and is removed the first time
		/// SpawnFromRestriction looks at it.
		/// </summary>
		private Dictionary<Coordinate, SpawnRestrictArg> m_restrictDict                                         = new Dictionary<Coordinate, SpawnRestrictArg>();
		/// <summary>
		/// Per collect id, prebuilt CoreBlock instances waiting to be spawned. They are taken from
		/// the head, and the key is removed when the list empties.
		/// </summary>
		public Dictionary<int, List<CoreBlock>> m_pendingCollectBlock                                           = new Dictionary<int, List<CoreBlock>>();
		private SpawnMode m_mode                                                                                = SpawnMode.Normal;
		/// <summary>
		/// Column x mapped to id-to-weight tables. The constructor replaces this with
		/// PanConfig.DropPointData, so the initial empty dictionary is discarded.
		/// </summary>
		private Dictionary<int, Dictionary<int, int>> m_DropPointData							                = new Dictionary<int, Dictionary<int, int>>();
		
		/// <summary>
		/// Chance out of 100 to attach buff 700004 to a generated cloud; it stays 0, which disables
		/// the roll, unless GeneratePercents has that entry.
		/// </summary>
		private int m_BerryPercentage;
		
		/// <summary>
		/// Order matters: colours and weights are set first, then the arrays and reserve list, and
		/// Reset runs last because CheckAdjustPercentage reads m_percentage.
		/// </summary>
		public CoreSpawner(CoreBlockPan pan)
		{
			m_pan = pan;
            // Holds BlockType values despite its name; it becomes m_normalTypes.
            List<BlockType> matchTypes = new List<BlockType>();
			List<BlockType> types = new List<BlockType>();
			
			GameManager gameMgr = Singleton<GameManager>.Instance;
			LevelData levelData = gameMgr.CurrentLevelData;
			LimitType limitType = levelData.LimitType;
			
			//////////////////////////////////////////////
			if(levelData.ColorCount == 0)//Random
			{
				// 记录开局上场的颜色
				foreach(KeyValuePair<int, int> pair in m_pan.PanConfig.Percentages)
				{
					// Zero-weight entries are skipped, so they can neither roll nor count as
					// on-battle colours.
					if(pair.Value != 0)
					{
						BlockType blockType = (BlockType)pair.Key;
						// Non-normal ids still get a weight and join types, so they can spawn, but
						// they stay out of m_normalTypes and m_matchTypes.
						if(CoreDefine.IsNormal(pair.Key))
						{
							matchTypes.Add(blockType);
							MatchType matchType = BlockInstanceDataManager.Instance.GetData(pair.Key).MatchData.MatchType;
							m_matchTypes.Add(matchType);
							
							// The add type follows the level's limit: the move variant for
							// move-limited levels, the time variant otherwise.
							if(limitType == LimitType.move)
							{
								m_addType.Add(CoreDefine.MatchTypeToAddMove(matchType));
							}
							else
							{
								m_addType.Add(CoreDefine.MatchTypeToAddTime(matchType));
							}
						}
						
						types.Add(blockType);
						m_percentage.Add(blockType, pair.Value);
					}
				}
				
				// Only logs; construction continues with whatever was collected.
				if(types.Count == 0)
				{
					Debug.Log("Set On Battle Block Error !");
				}
			}
			else//配置
			{
				// Configured colours: equipped characters' weapon block types are taken first.
				List<GameCharacterData> equipedDatas = Singleton<UserDataManager>.Instance.UserCharacterData.GetAllOnBattleCharacter(false);
				// Pool for the random fill. Each chosen type is removed from it, so the random
				// picks never repeat a colour already taken.
				List<BlockType> allNormalBlock = new List<BlockType>(CoreDefine.NORMALTYPES);
				for (int i = 0; i < equipedDatas.Count; i++)
				{
					GameCharacterData gameCharacterData = equipedDatas[i];
					BlockType blockType = gameCharacterData.GetWeaponBlockType();
                    // The Contains check keeps two characters with the same weapon type from
                    // adding a colour twice; non-normal weapon types are ignored.
                    if (!matchTypes.Contains(blockType) && CoreDefine.IsNormal(blockType))
					{
						matchTypes.Add(blockType);
                        MatchType matchType = BlockInstanceDataManager.Instance.GetData((int)blockType).MatchData.MatchType;
						m_matchTypes.Add(matchType);
						
						if(limitType == LimitType.move)
						{
							m_addType.Add(CoreDefine.MatchTypeToAddMove(matchType));
						}
						else
						{
							m_addType.Add(CoreDefine.MatchTypeToAddTime(matchType));
						}
						
						allNormalBlock.Remove(blockType);
					}
				}
				
				// Hero block types not already chosen become candidates for the remaining slots.
				List<BlockType> normalBlockTypes = new List<BlockType>();
				
				HeroData heroData = Singleton<UserDataManager>.Instance.UserCharacterData.HeroData;
				for(int i = 0; i < heroData.AllBlockType.Count; i++)
				{
					BlockType blockType = heroData.AllBlockType[i];
                    if (!matchTypes.Contains(blockType) && CoreDefine.IsNormal(blockType))
					{
						normalBlockTypes.Add(blockType);
					}
				}
				
				// Example: 2 weapon colours plus 1 hero candidate gives 3. With ColorCount 5, the
				// first branch adds the hero colour and then 2 random colours; with ColorCount 2,
				// the second branch runs.
				int totalCount = matchTypes.Count + normalBlockTypes.Count;
				if(totalCount <= levelData.ColorCount)
				{
					for(int i = 0; i < normalBlockTypes.Count; i++)
					{
						matchTypes.Add(normalBlockTypes[i]);
                        MatchType matchType = BlockInstanceDataManager.Instance.GetData((int)normalBlockTypes[i]).MatchData.MatchType;
						m_matchTypes.Add(matchType);
						
						if(limitType == LimitType.move)
						{
							m_addType.Add(CoreDefine.MatchTypeToAddMove(matchType));
						}
						else
						{
							m_addType.Add(CoreDefine.MatchTypeToAddTime(matchType));
						}
						
						allNormalBlock.Remove(normalBlockTypes[i]);
					}
					
					// Never negative here, because matchTypes.Count now equals totalCount, which
					// is at most ColorCount.
					int count = levelData.ColorCount - matchTypes.Count;
					for(int i = 0; i < count; i++)
					{
						// Random.Range with int bounds excludes the maximum, so the index stays
						// within the pool.
						BlockType blockType = allNormalBlock[Random.Range(0, allNormalBlock.Count)];
						matchTypes.Add(blockType);
						
                        MatchType matchType = BlockInstanceDataManager.Instance.GetData((int)blockType).MatchData.MatchType;
						m_matchTypes.Add(matchType);
						
						m_randomPickNormalType.Add(blockType);
						
						if(limitType == LimitType.move)
						{
							BlockType addType = CoreDefine.MatchTypeToAddMove(matchType);
							m_addType.Add(addType);
						}
						else
						{
							BlockType addType = CoreDefine.MatchTypeToAddTime(matchType);
							m_addType.Add(addType);
						}
						
						allNormalBlock.Remove(blockType);
					}
				}
				else if(totalCount > levelData.ColorCount)
				{
					// Drops hero candidates at random until weapon colours plus kept candidates
					// equal ColorCount. Example: 2 weapon and 4 hero with ColorCount 5 drops 1 and
					// keeps 3.
					int count = totalCount - levelData.ColorCount;
					for(int i = 0; i < count; i++)
					{
						BlockType blockType = normalBlockTypes[Random.Range(0, normalBlockTypes.Count)];
						
						normalBlockTypes.Remove(blockType);
					}
					
					for(int i = 0; i < normalBlockTypes.Count; i++)
					{
						matchTypes.Add(normalBlockTypes[i]);
                        MatchType matchType = BlockInstanceDataManager.Instance.GetData((int)normalBlockTypes[i]).MatchData.MatchType;
						m_matchTypes.Add(matchType);
						
						if(limitType == LimitType.move)
						{
							m_addType.Add(CoreDefine.MatchTypeToAddMove(matchType));
						}
						else
						{
							m_addType.Add(CoreDefine.MatchTypeToAddTime(matchType));
						}
						
						allNormalBlock.Remove(normalBlockTypes[i]);
					}
				}
				
				// Equal split by integer division: 5 colours get 20 each, while 3 colours get 33
				// each, totalling 99.
				int percent = 100 / matchTypes.Count;
				for(int i = 0; i < matchTypes.Count; i++)
				{
					m_percentage.Add(matchTypes[i], percent);
				}
                // In this branch types and matchTypes hold the same list, so m_blockTypes and
                // m_normalTypes match.
                types.AddRange(matchTypes);

				OnBattleBlockTypeInitedArg arg = new OnBattleBlockTypeInitedArg();
				arg.OnBattleBlockType.AddRange(matchTypes);
				// Fired only for configured colours; listeners receive the chosen on-battle block
				// types.
				Singleton<EventSystem>.Instance.FireBattleBlockTypeInitedEvent(this, arg);
			}

            // Both colour branches go on to read the generate weights.
            if (m_pan.PanConfig.GeneratePercents.Count > 0)
            {
                foreach (KeyValuePair<int, int> pair in m_pan.PanConfig.GeneratePercents)
                {
                    if (pair.Value != 0)
                    {
                        // The block test and the berry test are independent checks on the same
                        // entry.
                        if (CoreDefine.IsBlock(pair.Key))
                        {
                            BlockType block = (BlockType)pair.Key;
                            m_GeneratePercentage.Add(block, pair.Value);
                        }
                        // Only the exact id 700004 that also passes IsBuff sets the berry chance;
                        // other buff entries are ignored.
                        if(CoreDefine.IsBuff(pair.Key) && pair.Key == 700004)
                        {
                            m_BerryPercentage = pair.Value;
                        }
                    }
                }
            }
			
			initAllTypes();
			
			m_blockTypes = types.ToArray();
			m_normalTypes = matchTypes.ToArray();
			
			// Every on-battle match type starts out available as a target for config match types.
			m_reserveMatchType.AddRange(m_matchTypes);
			m_DropPointData = m_pan.PanConfig.DropPointData;
			
			// Builds the pending collect blocks and up buffer and applies any weight cap before
			// the first spawn.
			Reset();
		}
		
		/// <summary>
		/// Returns the internal array itself, so a caller that writes to its elements changes what
		/// the spawner rolls.
		/// </summary>
		public BlockType[] OnBattleTypes
		{
			get
			{
				return m_normalTypes;
			}
		}
		
		/// <summary>
		/// The internal list, in the same order as OnBattleAddType.
		/// </summary>
		public List<MatchType> OnMatchTypes
		{
			get
			{
				return m_matchTypes;
			}
		}
		
		/// <summary>
		/// Empty until ConfigTypeToOnBattleType runs for a match type.
		/// </summary>
		public Dictionary<MatchType, int> PanConfigToOnBattleType
		{
			get
			{
				return m_panConfigToOnBattleType;
			}
		}
		
		public Dictionary<MatchType, int> PanConfigToAddType
		{
			get
			{
				return m_panConfigToAddType;
			}
		}
		
		public Dictionary<MatchType, int> PanConfigToBombType
		{
			get
			{
				return m_panConfigToBombType;
			}
		}
		
		public Dictionary<MatchType, List<int>> PanConfigToGiftType
		{
			get
			{
				return m_panConfigToGiftType;
			}
		}

        public Dictionary<MatchType, int> PanConfigToShieldType
        {
            get
            {
                return m_panConfigToShieldType;
            }
        }
        public Dictionary<MatchType, int> PanConfigToPillType
        {
            get
            {
                return m_panConfigToPillType;
            }
        }
		
		/// <summary>
		/// Parallel to OnMatchTypes: the add type at index i belongs to the match type at index i.
		/// </summary>
		public List<BlockType> OnBattleAddType
		{
			get
			{
				return m_addType;
			}
		}
		
		public List<BlockType> RandomPickNormalType
		{
			get
			{
				return m_randomPickNormalType;
			}
		}
		
		/// <summary>
		/// Only RollBlockType reads the mode, switching between weighted rolls and a uniform pick
		/// over all normal types; Reset sets it back to Normal.
		/// </summary>
		public SpawnMode SpawnMode
		{
			get
			{
				return m_mode;
			}
			set
			{
				m_mode = value;
			}
		}
		
		/// <summary>
		/// On the last level, after a positive multiple of FailCountBeforeAdjust failures, caps the
		/// weight of one colour that is not a collect target. Reset calls it each time, and it only
		/// ever lowers a weight.
		/// </summary>
		private void CheckAdjustPercentage()
		{
			GameConfigDataManager configDataMgr = GameConfigDataManager.Instance;
			
			int failCount = Singleton<UserDataManager>.Instance.UserLevelData.FailCount;
			int currentLevel = Singleton<GameManager>.Instance.CurrentLevel;
			
			// 开始调整
			int adjustCount = configDataMgr.FailCountBeforeAdjust;
			
            // Example: with adjustCount 3, failCounts of 3 and 6 trigger the cap, while 4 does
            // not; a failCount of 0 never does.
            if (Singleton<GameManager>.Instance.IsPlayingLastLevel() && failCount > 0 && failCount % adjustCount == 0)
			{
				// minus
				// 没有配置的随机type
				LevelData levelData = LevelDataManager.Instance.GetData(currentLevel);
				BlockType notConfigedType = BlockType.None;
				// The first qualifying type in the dictionary's enumeration order is the one
				// capped.
				foreach(KeyValuePair<BlockType, int> pair in m_percentage)
				{
					BlockType blockType = pair.Key;
					bool isIn = true;
					for(int i = 0; i < levelData.CollectTarget.Count; i++)
					{
						CollectType collectType = levelData.CollectTarget[i].Type;
						// Collect targets and block types are compared by their integer values.
						if((int)collectType == (int)blockType)
						{
							isIn = false;
							break;
						}
					}
				
					if(isIn)
					{
						notConfigedType = blockType;
						break;
					}
				}
			
				// None means every weighted type is a collect target, so no weight changes.
				if(notConfigedType != BlockType.None)
				{
					int minPercentage = configDataMgr.FailMinPercentage;
					// Only lowers a weight: one already at or below the minimum is left alone.
					if(m_percentage[notConfigedType] > minPercentage)
					{
						m_percentage[notConfigedType] = minPercentage;
					}
				}
			}
		}
		
		/// <summary>
		/// Appends without clearing, so it relies on running once, from the constructor.
		/// </summary>
		private void initAllTypes()
		{
			List<BlockType> allBlockTypes = CoreDefine.GetNormalBlock();
			for(int i = 0 ; i < allBlockTypes.Count; i++)
			{
				m_allTypes.Add(allBlockTypes[i]);
			}
		}
		
		/// <summary>
		/// Removes the match type of a config-placed block from the reserve pool, so
		/// ConfigTypeToOnBattleType can no longer pick that colour as a target.
		/// </summary>
		public void AddPreConfigBlock(int id)
		{
			BlockInstanceData data = BlockInstanceDataManager.Instance.GetData(id);
            // Ids with no data or that are not matchable leave the pool unchanged.
            if (data != null && CoreDefine.IsMatchable(id))
			{
				MatchType matchType = data.MatchData.MatchType;
				if(m_reserveMatchType.Contains(matchType))
				{
					m_reserveMatchType.Remove(matchType);
				}
			}
		}
		
		/// <summary>
		/// Maps a config match type onto a random reserve colour once. Later calls with the same
		/// type do nothing, and removing the chosen reserve colour stops two config types from
		/// sharing a target.
		/// </summary>
		public void ConfigTypeToOnBattleType(MatchType matchType)
		{
			if(!m_panConfigToOnBattleType.ContainsKey(matchType))
			{
				// Requires at least one reserve colour left.
				MatchType reserveType = m_reserveMatchType[Random.Range(0, m_reserveMatchType.Count)];
				int onBattleType = CoreDefine.MatchTypeToBlockType(reserveType);
				m_panConfigToOnBattleType[matchType] = onBattleType;
				
				LimitType limitType = Singleton<GameManager>.Instance.CurrentLevelData.LimitType;
				if(limitType == LimitType.move)
				{
					m_panConfigToAddType[matchType] = (int)(CoreDefine.MatchTypeToAddMove(reserveType));
				}
				else
				{
					m_panConfigToAddType[matchType] = (int)(CoreDefine.MatchTypeToAddTime(reserveType));
				}
				
				m_panConfigToBombType[matchType] = (int)(CoreDefine.MatchTypeToBomb(reserveType));
                m_panConfigToShieldType[matchType] = (int)(CoreDefine.MatchTypeToShield(reserveType));
                m_panConfigToGiftType[matchType] = CoreDefine.MatchTypeToGift(reserveType);
                m_panConfigToPillType[matchType] = (int)(CoreDefine.MatchTypeToPill(reserveType));
				
				m_reserveMatchType.Remove(reserveType);
			}
		}
		
		/// <summary>
		/// Appends at the tail, so ids queue per coordinate in call order.
		/// </summary>
		public void AddToUpBuffer(Coordinate c, int id)
		{
			if(!m_upBuffer.ContainsKey(c))
			{
				m_upBuffer.Add(c, new List<int>());
			}
			m_upBuffer[c].Add(id);
		}
		
		/// <summary>
		/// Pops the head id. An emptied list removes the key, keeping ContainsKey accurate for
		/// SpawnFromUpBuffer.
		/// </summary>
		public void RemoveHeadFromUpBuffer(Coordinate c)
		{
			if(!m_upBuffer.ContainsKey(c))
			{
				Debug.LogError("UpBuffer error, don't contain this coord" + c.ToString());
			}
			m_upBuffer[c].RemoveAt(0);
			if(m_upBuffer[c].Count == 0)
			{
				m_upBuffer.Remove(c);
			}
		}
		
		/// <summary>
		/// Clears the buffer and then seeds scripted ids by CurrentIndex; any other index leaves it
		/// empty.
		/// </summary>
		public void BuildUpBuffer()
		{
			m_upBuffer.Clear();
			if(Singleton<GameManager>.Instance.CurrentIndex == 1)
			{
				AddToUpBuffer(new Coordinate(3, 7), 140003);
				AddToUpBuffer(new Coordinate(4, 7), 140001);
				AddToUpBuffer(new Coordinate(5, 7), 140004);
				AddToUpBuffer(new Coordinate(7, 6), 140003);
				AddToUpBuffer(new Coordinate(7, 7), 140001);
				AddToUpBuffer(new Coordinate(7, 8), 140005);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 2)
			{
				AddToUpBuffer(new Coordinate(3, 9), 140005);
				AddToUpBuffer(new Coordinate(5, 9), 140005);
				AddToUpBuffer(new Coordinate(6, 9), 140005);
				
				AddToUpBuffer(new Coordinate(4, 9), 140004);
				AddToUpBuffer(new Coordinate(4, 10), 140004);
				AddToUpBuffer(new Coordinate(4, 11), 140005);
				AddToUpBuffer(new Coordinate(4, 12), 140005);
				AddToUpBuffer(new Coordinate(4, 13), 140002);
				AddToUpBuffer(new Coordinate(4, 14), 140005);
				AddToUpBuffer(new Coordinate(4, 15), 140005);
				AddToUpBuffer(new Coordinate(4, 16), 140001);
				
				AddToUpBuffer(new Coordinate(5, 9), 140004);
				AddToUpBuffer(new Coordinate(6, 9), 140005);
				
				AddToUpBuffer(new Coordinate(4, 9), 140001);
				AddToUpBuffer(new Coordinate(4, 10), 140002);
				
				AddToUpBuffer(new Coordinate(3, 9), 140005);
				AddToUpBuffer(new Coordinate(3, 10), 140002);
				AddToUpBuffer(new Coordinate(3, 11), 140004);
				
				AddToUpBuffer(new Coordinate(4, 9), 140005);
				AddToUpBuffer(new Coordinate(4, 10), 140004);
				AddToUpBuffer(new Coordinate(4, 11), 140001);
				AddToUpBuffer(new Coordinate(4, 12), 140002);
				
				AddToUpBuffer(new Coordinate(5, 9), 140001);
				AddToUpBuffer(new Coordinate(5, 10), 140004);
				AddToUpBuffer(new Coordinate(5, 11), 140005);
				
				AddToUpBuffer(new Coordinate(6, 9), 140002);
				AddToUpBuffer(new Coordinate(6, 10), 140004);
				
				AddToUpBuffer(new Coordinate(7, 8), 140001);
				AddToUpBuffer(new Coordinate(8, 8), 140001);
				
				AddToUpBuffer(new Coordinate(3, 9), 140001);
				AddToUpBuffer(new Coordinate(4, 9), 140004);
				AddToUpBuffer(new Coordinate(5, 9), 140001);
				AddToUpBuffer(new Coordinate(5, 10), 140005);
				AddToUpBuffer(new Coordinate(6, 9), 140001);
				
				AddToUpBuffer(new Coordinate(7, 8), 140001);
				AddToUpBuffer(new Coordinate(7, 9), 140002);
				AddToUpBuffer(new Coordinate(8, 8), 140005);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 3)
			{
				AddToUpBuffer(new Coordinate(2, 9), 140003);
				AddToUpBuffer(new Coordinate(3, 9), 140002);
				AddToUpBuffer(new Coordinate(5, 9), 140002);
				AddToUpBuffer(new Coordinate(6, 9), 140003);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 4)
			{
				AddToUpBuffer(new Coordinate(0, 9), 140004);
				AddToUpBuffer(new Coordinate(0, 10), 140002);
				AddToUpBuffer(new Coordinate(0, 11), 140003);
				
				AddToUpBuffer(new Coordinate(1, 9), 140001);
				AddToUpBuffer(new Coordinate(1, 10), 140001);
				AddToUpBuffer(new Coordinate(1, 11), 140004);
				AddToUpBuffer(new Coordinate(1, 12), 140001);
				AddToUpBuffer(new Coordinate(1, 13), 140003);
				AddToUpBuffer(new Coordinate(1, 14), 140004);
				
				AddToUpBuffer(new Coordinate(2, 9), 140005);
				AddToUpBuffer(new Coordinate(2, 10), 140001);
				AddToUpBuffer(new Coordinate(2, 11), 140005);
				AddToUpBuffer(new Coordinate(2, 12), 140003);
				AddToUpBuffer(new Coordinate(2, 13), 140004);
				AddToUpBuffer(new Coordinate(2, 14), 140001);
				
				AddToUpBuffer(new Coordinate(3, 9), 140001);
				AddToUpBuffer(new Coordinate(3, 10), 140003);
				AddToUpBuffer(new Coordinate(3, 11), 140004);
				AddToUpBuffer(new Coordinate(3, 12), 140006);
				AddToUpBuffer(new Coordinate(3, 13), 140003);
				AddToUpBuffer(new Coordinate(3, 14), 140002);
				
				AddToUpBuffer(new Coordinate(4, 9), 140005);
				AddToUpBuffer(new Coordinate(4, 10), 140002);
				AddToUpBuffer(new Coordinate(4, 11), 140003);
				AddToUpBuffer(new Coordinate(4, 12), 140003);
				AddToUpBuffer(new Coordinate(4, 13), 140002);
				AddToUpBuffer(new Coordinate(4, 14), 140005);
				
				AddToUpBuffer(new Coordinate(5, 9), 140006);
				AddToUpBuffer(new Coordinate(5, 10), 140004);
				AddToUpBuffer(new Coordinate(5, 11), 140001);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 25)
			{
				AddToUpBuffer(new Coordinate(1, 9), 140005);
				AddToUpBuffer(new Coordinate(1, 10), 140001);
				AddToUpBuffer(new Coordinate(1, 11), 140004);
				
				AddToUpBuffer(new Coordinate(7, 9), 140001);
				AddToUpBuffer(new Coordinate(7, 10), 140003);
				AddToUpBuffer(new Coordinate(7, 11), 140001);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 35)
			{
				AddToUpBuffer(new Coordinate(3, 9), 140005);
				AddToUpBuffer(new Coordinate(3, 10), 140006);
				AddToUpBuffer(new Coordinate(3, 11), 140002);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 37)
			{
				AddToUpBuffer(new Coordinate(0, 9), 140004);
				AddToUpBuffer(new Coordinate(1, 9), 140003);
				
				AddToUpBuffer(new Coordinate(2, 8), 140001);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 0)
			{
				AddToUpBuffer(new Coordinate(0, 7), 140005);
				AddToUpBuffer(new Coordinate(0, 8), 140005);
				AddToUpBuffer(new Coordinate(0, 9), 140004);
				
				AddToUpBuffer(new Coordinate(8, 7), 140003);
				AddToUpBuffer(new Coordinate(8, 8), 140003);
				AddToUpBuffer(new Coordinate(8, 9), 140002);
				
				AddToUpBuffer(new Coordinate(3, 8), 140004);
				AddToUpBuffer(new Coordinate(4, 8), 140003);
				AddToUpBuffer(new Coordinate(5, 8), 140001);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 101)
			{
				AddToUpBuffer(new Coordinate(0, 9), 140005);
				AddToUpBuffer(new Coordinate(1, 9), 140005);
				
				AddToUpBuffer(new Coordinate(2, 9), 140004);
				AddToUpBuffer(new Coordinate(2, 10), 140006);
				AddToUpBuffer(new Coordinate(2, 11), 140005);
				AddToUpBuffer(new Coordinate(2, 12), 140002);
				AddToUpBuffer(new Coordinate(2, 13), 140003);
				AddToUpBuffer(new Coordinate(2, 14), 140006);
				AddToUpBuffer(new Coordinate(2, 15), 140004);
			}
			else if(Singleton<GameManager>.Instance.CurrentIndex == 151)
			{
				AddToUpBuffer(new Coordinate(3, 9), 140002);
				AddToUpBuffer(new Coordinate(3, 10), 140005);
				AddToUpBuffer(new Coordinate(3, 11), 140001);
			}
		}
		
		/// <summary>
		/// Routes to the id overload; only the block's ID is used.
		/// </summary>
		public void AddCollectBlock(CoreBlock block)
		{
			AddCollectBlock(block.ID);
		}
		
		/// <summary>
		/// Records a collect block reaching the board outside the spawn paths: one pending instance
		/// is discarded and the on-board count rises.
		/// </summary>
		public void AddCollectBlock(int ID)
		{
			if(!CoreDefine.IsCollectBlock(ID))
			{
				return;
			}
			
			// When no instance is pending for the id, the call is ignored and the count does not
			// change.
			if(m_pendingCollectBlock.ContainsKey(ID))
			{
				m_pendingCollectBlock[ID].RemoveAt(0);
				if(m_pendingCollectBlock[ID].Count == 0)
				{
					m_pendingCollectBlock.Remove(ID);
				}
				
				// The counter key exists here because Reset adds counters and pending lists
				// together.
				m_currentOnCountDic[ID]++;
				
				// Index 1 of the config entry is the on-board cap; going over it only logs.
				if(m_currentOnCountDic[ID] > m_pan.PanConfig.CollectBlocks[ID][1])
				{
					Debug.Log("Error to add collect block !");
				}
			}
		}
		
		/// <summary>
		/// The on-board count is floored at zero, so removing more blocks than were counted cannot
		/// make it negative. An id with no counter (a total of 0) is not counted.
		/// </summary>
		public void RemoveCollectBlock(CoreBlock block)
		{
			if(!CoreDefine.IsCollectBlock(block.ID))
			{
				return;
			}
			
			if(m_currentOnCountDic.ContainsKey(block.ID) && m_currentOnCountDic[block.ID] > 0)
			{
				m_currentOnCountDic[block.ID]--;
			}
		}
		
		/// <summary>
		/// Rebuilds all per-level state from the pan config; the constructor calls it too.
		/// </summary>
		public void Reset()
		{
			m_mode = SpawnMode.Normal;


			m_pendingCollectBlock.Clear();
			m_currentOnCountDic.Clear();
			
			foreach(KeyValuePair<int, List<int>> pair in m_pan.PanConfig.CollectBlocks)//pair.key:id
			{
                // Index 0 is the total to spawn. Example: an entry of [3, 1] prebuilds 3 blocks
                // and lets at most 1 be counted on board at a time. A zero total gets neither a
                // list nor a counter.
                if (pair.Value[0] != 0)
                {
                    List<CoreBlock> list = new List<CoreBlock>();
                    for (int i = 0; i < pair.Value[0]; i++)
                    {
                        BlockInitArg arg = new BlockInitArg(m_pan);
                        arg.Id = pair.Key;
                        CoreBlock block = new CoreBlock(arg);
                        list.Add(block);
                    }
                    m_pendingCollectBlock.Add(pair.Key, list);

                    m_currentOnCountDic.Add(pair.Key, 0);
                }
			}
			
			// Rebuilds the scripted queues from scratch on every reset.
			BuildUpBuffer();
			
			CheckAdjustPercentage();
		}
		
		/// <summary>
		/// Called only for columns that have drop-point weights. It first tries a collect id from
		/// the column's table, then a weighted non-collect id, and returns null if neither yields a
		/// block.
		/// </summary>
		private CoreBlock SpawnFromDropPoint(Coordinate fromCoord, Coordinate toCoord)
		{
			CoreBlock rstBlock = null;
			
			Dictionary<int,int> itemDic = m_DropPointData[fromCoord.x];
			bool isDicHadCollectBlock = IsDicHadCollectBlock(itemDic);
			
			// Collect blocks are considered only when the column lists one, some are still pending
			// and the destination row is above 1.
			if(isDicHadCollectBlock && m_pendingCollectBlock.Count != 0 && toCoord.y > 1)
			{
				Dictionary<int,int> tempDic = new Dictionary<int, int>();
				
				foreach(KeyValuePair<int,int> pair in m_currentOnCountDic)
				{
					int currentCount = pair.Value;
					// A collect id qualifies only when it is below its cap, weighted in this
					// column and still pending.
					if(currentCount < m_pan.PanConfig.CollectBlocks[pair.Key][1]
					   && itemDic.ContainsKey(pair.Key)
					   && m_pendingCollectBlock.ContainsKey(pair.Key)
					   )
					{
						tempDic[pair.Key] = itemDic[pair.Key];
					}
				}
				
				int blockType = MathUtility.GetPercentListRandomFromDic<int>(tempDic);
				
				// A result with no pending list falls through to the plain roll below.
				if(m_pendingCollectBlock.ContainsKey(blockType))
				{
					rstBlock = m_pendingCollectBlock[blockType][0];
					// The prebuilt instance is reused, so its coordinate is set to the spawn
					// point.
					rstBlock.SetCoord(fromCoord);
					m_pendingCollectBlock[blockType].RemoveAt(0);
					m_currentOnCountDic[blockType] ++;
					
					if(m_pendingCollectBlock[blockType].Count == 0)
					{
						m_pendingCollectBlock.Remove(blockType);
					}
				}
			}
			
			// Collect ids are filtered out here, so they can appear only through the pending path
			// above.
			if(rstBlock == null)
			{
				Dictionary<int,int> tempDic = new Dictionary<int, int>();
				
				foreach(KeyValuePair<int,int> pair in itemDic)
				{
					if(!CoreDefine.IsCollectBlock(pair.Key))
					{
						tempDic[pair.Key] = pair.Value;
					}
				}
				
				int blockType = MathUtility.GetPercentListRandomFromDic<int>(tempDic);
				
				// A result of 0 counts as no pick, and Spawn moves on to the next source.
				if(blockType != 0)
				{
					BlockInitArg arg = new BlockInitArg(m_pan);
					arg.Coord = fromCoord;
					arg.Id = blockType;
					
					rstBlock = new CoreBlock(arg);
				}
			}
			
			return rstBlock;
		}
		
		/// <summary>
		/// Spawns a pending collect block whose id appears in no drop-point table, because those
		/// ids come only through drop points. Candidates are tried at random without replacement
		/// until one is under its cap and still pending.
		/// </summary>
		private CoreBlock SpawnFromPendingCollectBlock(Coordinate coord)
		{
			CoreBlock rstBlock = null;
			
			// Works on a copy of the keys, so the candidate list can be trimmed while the
			// dictionary stays intact.
			List<int> collectIDs = new List<int>(m_currentOnCountDic.Keys);
			List<int> toRemoveCollectIDs = new List<int>();
			
			for (int i = 0; i < collectIDs.Count; i++)
			{
				if (IsDropPointHadBlock (collectIDs[i])) {
					toRemoveCollectIDs.Add(collectIDs[i]);
				}
			}
			
			for (int i = 0; i < toRemoveCollectIDs.Count; i++)
			{
				collectIDs.Remove(toRemoveCollectIDs[i]);
			}
			
			while(rstBlock == null && collectIDs.Count > 0)
			{
				// Example: with candidates A and B, if A is drawn but at its cap, A is removed and
				// B is tried next.
				int no = Random.Range(0, collectIDs.Count);
				int ID = collectIDs[no];
				
				int currentOnCount = m_currentOnCountDic[ID];
				if(currentOnCount < m_pan.PanConfig.CollectBlocks[ID][1] 
                   && m_pendingCollectBlock.ContainsKey(ID))
				{
					rstBlock = m_pendingCollectBlock[ID][0];
					rstBlock.SetCoord(coord);
					m_pendingCollectBlock[ID].RemoveAt(0);
					m_currentOnCountDic[ID] ++;
                    if (m_pendingCollectBlock[ID].Count == 0)
					{
						m_pendingCollectBlock.Remove(ID);
					}
				}
				collectIDs.RemoveAt(no);	
			}
			
			return rstBlock;
		}
		
		/// <summary>
		/// Takes the head of the scripted queue for the spawn coordinate, or null if nothing is
		/// queued there.
		/// </summary>
		private CoreBlock SpawnFromUpBuffer(Coordinate fromCoord)
		{
			CoreBlock rstBlock = null;
			if(m_upBuffer.ContainsKey(fromCoord))
			{
				if(m_upBuffer[fromCoord].Count > 0)
				{
					BlockInitArg arg = new BlockInitArg(m_pan);
					arg.Coord = fromCoord;
					arg.Id = m_upBuffer[fromCoord][0];
					
					rstBlock = new CoreBlock(arg);
					
					RemoveHeadFromUpBuffer(fromCoord);
				}
				else
				{
					// Empty lists are always removed, so a present key should have entries.
					Debug.LogError("shouldn't be here");
				}
			}
			
			return rstBlock;
		}
		
		/// <summary>
		/// Looks up by destination but creates the block at the spawn point. The entry is removed
		/// whatever its type, and types other than WouldNotMatch yield null.
		/// </summary>
		private CoreBlock SpawnFromRestriction(Coordinate fromCoord, Coordinate toCoord)
		{
			CoreBlock rstBlock = null;
			
			if(m_restrictDict.ContainsKey(toCoord))
			{
				SpawnRestrictArg arg = m_restrictDict[toCoord];
				if(arg.Type == SpawnRestrictType.WouldNotMatch)
				{
					BlockInitArg blockArg = new BlockInitArg(m_pan);
					blockArg.Coord = fromCoord;
					blockArg.Id = (int)GenerateTypeForNotMatch(toCoord);
					
					rstBlock = new CoreBlock(blockArg);
				}
				
				m_restrictDict.Remove(toCoord);
			}
			
			return rstBlock;
		}
		
		/// <summary>
		/// Fallback source, which always produces a block.
		/// </summary>
		private CoreBlock RollBlock(Coordinate coord)
		{
			BlockInitArg arg = new BlockInitArg(m_pan);
			arg.Coord = coord;
			arg.Id = (int)RollBlockType();
			
			CoreBlock block = new CoreBlock(arg);
			return block;
		}
		
		/// <summary>
		/// Sources are tried in priority order and the first to return a block wins. A restriction
		/// on toCoord is left in place when an earlier source succeeds, so it applies to a later
		/// spawn there.
		/// </summary>
		public CoreBlock Spawn(Coordinate fromCoord, Coordinate toCoord)
		{
			CoreBlock rstBlock = null;
			
			if(m_DropPointData.ContainsKey(fromCoord.x))
			{
				rstBlock = SpawnFromDropPoint(fromCoord,toCoord);	
			}
			
			// The same row limit as in the drop-point path keeps collect blocks out of destination
			// rows 0 and 1.
			if(m_pendingCollectBlock.Count != 0 && toCoord.y > 1 && rstBlock == null)
			{
				rstBlock = SpawnFromPendingCollectBlock(fromCoord);	
			}
			
			if(rstBlock == null)
			{
				rstBlock = SpawnFromUpBuffer(fromCoord);
			}
			
			if(rstBlock == null)
			{
				rstBlock = SpawnFromRestriction(fromCoord, toCoord);
			}
			
			if(rstBlock == null)
			{
				rstBlock = RollBlock(fromCoord);
			}
			
			return rstBlock;
		}
		
		/// <summary>
		/// Rolls an id for a generated block. A crystal id is re-rolled as a crystal of an
		/// on-battle colour; useGenerate uses the generate weights; otherwise the normal roll is
		/// used.
		/// </summary>
		public BlockInitArg GenerateBlockInitArg(BlockInitArg arg=null, bool useGenerate=false)
		{
			if(arg == null)
			{
				arg = new BlockInitArg(m_pan);
			}
			
			if(CoreDefine.IsCrystal(arg.Id))
			{
				arg.Id = (int)RollForGenerateCrystal();
			}
            else if (useGenerate)
            {
                arg.Id = (int)RollForGeneratePan();
                // Re-rolls until the result is not a big block, since big blocks come from
                // GenerateBigBlockInitArg.
                while (CoreDefine.IsBigBlock(arg.Id))
                {
                    arg.Id = (int)RollForGeneratePan();
                }
            }
            else
            {
                arg.Id = (int)RollBlockType();
            }

            // A rolled RANDOM_CRYSTAL placeholder becomes a concrete crystal.
            if (arg.Id == CoreDefine.RANDOM_CRYSTAL)
            {
                arg.Id = (int)RollForGenerateCrystal();
            }
            if (CoreDefine.IsCloud(arg.Id) && m_BerryPercentage > 0)
            {
                // Example: with a chance of 30, Range(0,100) yields 0 to 99, so 30 of the 100
                // outcomes attach the buff. Any other outcome sets BuffID to 0, overwriting a
                // previous value.
                arg.BuffID = UnityEngine.Random.Range(0, 100) < m_BerryPercentage ? 700004 : 0;
            }
			
			return arg;
		}
		
		/// <summary>
		/// arg must be non-null, and its current Id is the type whose weight gets boosted.
		/// </summary>
		public BlockInitArg GenerateBigBlockInitArg(BlockInitArg arg, float rate)
		{
			arg.Id = (int)RollForGenerateBigBlock((BlockType)arg.Id, rate);
			return arg;
		}
		
		/// <summary>
		/// Plain sum of all weights; 0 for an empty dictionary.
		/// </summary>
		private int getTotalPercentage(Dictionary<BlockType, int> percentages)
		{
			int total = 0;
			
			foreach(KeyValuePair<BlockType, int> pair in percentages)
			{
				total += pair.Value;
			}
			
			return total;
		}
		
		// 角色生成
		private BlockType RollBlockType()
		{
			// Stays None only if neither branch assigns a type.
			BlockType rst = BlockType.None;
			
			// Normal mode rolls the weights and falls back to a uniform pick over m_blockTypes;
			// other modes pick uniformly over all normal types, ignoring the on-battle set.
			if(m_mode == SpawnMode.Normal)
			{
				rst = MathUtility.GetPercentListRandomFromDic<BlockType>(m_percentage);	
				if(rst == BlockType.None)
				{
					int type = Random.Range(0, m_blockTypes.Length);
					rst = m_blockTypes[type];
				}
			}
			else
			{
				int type = Random.Range(0, m_allTypes.Count);
				rst = m_allTypes[type];
			}
			
			return rst;
		}
		
		// 随机生成一个不能消去的类型
		private BlockType GenerateTypeForNotMatch(Coordinate coord)
		{
			// Starts from the on-battle colours and removes the colour of each matchable
			// neighbour. Example: with colours R, G, B and neighbours R and B, only G is left.
			List<BlockType> rstTypes = new List<BlockType>(m_normalTypes);
			List<Coordinate> nearCoords = m_pan.GetValidNearCoords(coord);
			for(int i = 0; i < nearCoords.Count; i++)
			{
				Coordinate nearCoord = nearCoords[i];
				CoreBlock nearBlock = m_pan[nearCoord];
				
				if(nearBlock != null && CoreDefine.IsMatchable(nearBlock.MatchType))
				{
					BlockType block = (BlockType)CoreDefine.MatchTypeToBlockType(nearBlock.MatchType);
					rstTypes.Remove(block);
				}
			}
			
			int no = Random.Range(0, rstTypes.Count);
			
			return rstTypes[no];
		}
		
		/// <summary>
		/// Dictionary.Add throws on a duplicate key, so a second restriction for the same
		/// coordinate cannot be added while the first is pending.
		/// </summary>
		public void AddSpawnRestriction(Coordinate coord, SpawnRestrictArg arg)
		{
			m_restrictDict.Add(coord, arg);	
		}
		
        // pan 生成
		private BlockType RollForGeneratePan()
		{
			// Weighted by GeneratePercents, with a uniform pick over m_blockTypes when there are
			// no weights or the roll gives None.
			BlockType rst = BlockType.None;

			if(m_GeneratePercentage.Count > 0)
			{
				rst = MathUtility.GetPercentListRandomFromDic<BlockType>(m_GeneratePercentage);	
			}
			
			if(rst == BlockType.None)
			{
				rst = m_blockTypes[Random.Range(0, m_blockTypes.Length)];
			}
			
			return rst;
		}
		
		/// <summary>
		/// Rolls the generate weights with the given type's weight raised by weight times rate.
		/// </summary>
		private BlockType RollForGenerateBigBlock(BlockType blocktype, float rate)
    	{
        	BlockType rst = BlockType.None;

        	// Only nonzero weights are stored, so the total is 0 only when no weights are
        	// configured.
        	int total = getTotalPercentage(m_GeneratePercentage);
        	if (total == 0)
        	{
            	return m_blockTypes[Random.Range(0, m_blockTypes.Length)];
        	}

        	// blocktype must be a key. Example: weights A 50 and B 50, boosting A at rate 1.0,
        	// give a total of 150; rnd 0 to 99 picks A and 100 to 149 picks B.
        	total += (int)(m_GeneratePercentage[blocktype]*rate);
        	int rnd = Random.Range(0, total);

        	int iTotalPercentage = 0;


        	foreach (BlockType p in m_GeneratePercentage.Keys)
        	{
            	iTotalPercentage += m_GeneratePercentage[p];
            	if (p == blocktype)
            	{
                	iTotalPercentage += (int)(m_GeneratePercentage[p] * rate);
            	}
            	if (rnd < iTotalPercentage)
            	{
                	// A key equal to 0 is never chosen; the scan goes on to the next key.
                	if (p != 0)
                	{
                    	rst = p;
                    	break;
                	}
            	}
        	}

        	return rst;
    	}
		
		// crystal生成
		private BlockType RollForGenerateCrystal()
		{
			int typeNo = Random.Range(0, OnBattleTypes.Length);
			BlockType crystalType = CoreDefine.NormalToCrystal(OnBattleTypes[typeNo]);
			
			return crystalType;
		}
		
		/// <summary>
		/// True when any column's drop-point table contains a collect id.
		/// </summary>
		private bool IsDropPointHadCollectBlock()
		{
			bool rst = false;
			foreach(KeyValuePair<int,Dictionary<int,int>> pair in m_DropPointData)
			{
				Dictionary<int,int> itemDic = pair.Value;
				
				rst = IsDicHadCollectBlock(itemDic);
				
				if(rst)
				{
					break;
				}
			}
			return rst;
		}
		
		/// <summary>
		/// True when the id is a key in any column's table, whatever its weight.
		/// </summary>
		private bool IsDropPointHadBlock(int id)
		{
			bool rst = false;
			
			foreach(KeyValuePair<int,Dictionary<int,int>> pair in m_DropPointData)
			{
				Dictionary<int,int> itemDic = pair.Value;
				
				foreach(KeyValuePair<int,int> itemPair in itemDic)
				{
					if(itemPair.Key == id)
					{
						rst = true;
						break;
					}
				}

				if(rst)
				{
					break;
				}
			}
			
			return rst;
		}
		
		/// <summary>
		/// True when any key in the table is a collect id.
		/// </summary>
		private bool IsDicHadCollectBlock(Dictionary<int,int> dic)
		{
			bool rst = false;
			
			foreach(KeyValuePair<int,int> itemPair in dic)
			{
				if(CoreDefine.IsCollectBlock(itemPair.Key))
				{
					rst = true;
					break;
				}
			}
			
			return rst;
		}
	}
}
