/*
 * Supplies the built-in block buff table as one text field, using the '^' row and ',' cell layout
 * with a header row first.
 */
namespace Atlantis
{
public class BuildinBlockBuffData
{
    /// <summary>
    /// Every row keeps all 20 header columns, so empty cells such as a missing sound still leave
    /// their commas. The trunto cell names another row's id, chaining 700008 to 700007 to 700006 to
    /// 700005, whose cell is empty.
    /// </summary>
    public string BlockBuffData = "id,description,prefab,name,EditorName,MoveTag,MatchTag,EliminateTag,ExplodeTag,CanCollect,TurnTag,Relocate,Score,TargetScore,CanUseFan,fx,flyFx,ElimSound,trunto,lockblock^700001,冰块,Pre_Buff_Normal,Buff_Ice,Editor_Buff_Ice,80002,130007,110001,120001,1,1,0,0,1000,1,65,0,Audio_IceEliminate,,0^700002,中毒,Pre_Buff_Normal,Buff_Toxic,Editor_Buff_Toxic,80001,130007,110001,120001,0,1,0,0,0,1,0,0,,,0^700003,锁链,Pre_Buff_Normal,Buff_Chain,Editor_Buff_Chain,80002,130007,110006,120001,0,1,0,0,0,1,0,0,,,0^700004,肉包,Pre_Buff_Normal,Buff_Berry,Editor_Buff_Berry,80002,130006,110017,120008,1,1,0,1000,0,1,0,93,Audio_BaoziEliminate,,0^700005,宝箱1,Pre_Buff_Normal,Buff_Box_1,Editor_Buff_Box_1,80002,130006,110019,120008,0,1,0,1000,0,0,108,0,,,1^700006,宝箱2,Pre_Buff_Normal,Buff_Box_2,Editor_Buff_Box_2,80002,130006,110020,120008,0,1,0,1000,0,0,107,0,,700005,1^700007,宝箱3,Pre_Buff_Normal,Buff_Box_3,Editor_Buff_Box_3,80002,130006,110021,120008,0,1,0,1000,0,0,106,0,,700006,1^700008,宝箱4,Pre_Buff_Normal,Buff_Box_4,Editor_Buff_Box_4,80002,130006,110022,120008,0,1,0,1000,0,0,105,0,,700007,1";
}
}
