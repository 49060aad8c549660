/*
 * Supplies the built-in battle buff table as one text field.
 */
namespace Atlantis
{
public class BuildinBattleBuffData
{
    /// <summary>
    /// Rows are split on '^' and cells on ','. The header row names nine columns, and some value
    /// cells combine a number, a quoted token and '*'.
    /// </summary>
    public string BattleBuffData = "id,name,type,value,time,EffectName,UseBuffEffect,CharState,CheckTime^30000,演示关卡右将军,6,2,-1,40008,,0,2^30001,防护罩1,6,2,-1,,,0,3^30002,防护罩2,6,4,-1,,,0,3^30003,防护罩3,6,4,-1,,,0,3^30004,封印1,2,0,2,40013,,0,2^30005,加攻击1,3,0.25\"AtkerAtk\"*,2,40008,,0,2^30006,封印2,2,0,2,40013,,0,2^30007,加攻击2,3,0.4\"AtkerAtk\"*,2,40008,,0,2^30008,封印3,2,0,2,40013,,0,2^30009,加攻击3,3,0.6\"AtkerAtk\"*,2,40008,,0,2^30010,沉默,2,0,2,40015,,0,2^30011,叛逆技能特效,0,0,2,40016,,0,2^30012,沉默,2,0,4,40015,,0,2^30013,加攻击4,3,0.25\"AtkerAtk\"*,2,40008,,0,2^30014,加攻击5,3,0.4\"AtkerAtk\"*,2,40008,,0,2";
}
}
