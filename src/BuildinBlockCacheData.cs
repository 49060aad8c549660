/*
 * Supplies the built-in block cache table as one text field, with '^' rows, ',' cells and a
 * three-column header.
 */
namespace Atlantis
{
public class BuildinBlockCacheData
{
    /// <summary>
    /// CacheSprite and CachePrefab cells hold '|'-separated asset names, and CacheSprite is empty
    /// in every row except 140095. Rows 140117 to 140122 and 140135 repeat the same two prefab
    /// names.
    /// </summary>
    public string BlockCacheData = "id,CacheSprite,CachePrefab^140095,Block_Energy_Idle|Block_Energy_Active,Block_Energy_Bullet|Block_Energy_Open|Block_Energy_OpenIdle|Block_Energy_Shoot^140064,,Ani_MoleNormal_Eat|FX_MoleNormal_Grassappear^160031,,FX_PanBlock_Roll_Roll1|FX_PanBlock_Roll_Roll2^140096,,FX_Shield_Absorb_Green^140097,,FX_Shield_Absorb_Yellow^140098,,FX_Shield_Absorb_White^140099,,FX_Shield_Absorb_Blue^140100,,FX_Shield_Absorb_Red^140101,,FX_Shield_Absorb_Purple^140092,,FX_Crystal_Switch^160012,,FX_PanBlock_Juice_Appear2^140113,,FX_Block_Bat_Angry|FX_Block_Bat_Fly|FX_Block_Bat_Fence|FX_Block_Bat_Fence_Break|FX_Block_Bat_Fence_Form|BatFence^140117,,FX_Block_Pill_Fly|FX_Block_Pill_Healing^140118,,FX_Block_Pill_Fly|FX_Block_Pill_Healing^140119,,FX_Block_Pill_Fly|FX_Block_Pill_Healing^140120,,FX_Block_Pill_Fly|FX_Block_Pill_Healing^140121,,FX_Block_Pill_Fly|FX_Block_Pill_Healing^140122,,FX_Block_Pill_Fly|FX_Block_Pill_Healing^140123,,FX_Block_Rage_Fly^140124,,FX_Block_Owl_target|FX_Block_Owl_attack^140133,,FX_Shield_Absorb_Black^140135,,FX_Block_Pill_Fly|FX_Block_Pill_Healing";
}
}
