/*
 * A block on the core board with its id, cell, instance data, life and optional buff. A box buff
 * also keeps the block in the pan's box list, and removing the buff takes it off that list, so the
 * list and the blocks' buffs stay in step.
 */
namespace Atlantis.Core
{
    public class CoreBlock
    {
        protected CoreBlockPan m_pan;

        public int ID;
        public Coordinate Coord;
        public BlockInstanceData Data;
        public BuffData BuffData;
        public int Life;
        // Set when an elimination next to the block hits its buff; a box opens only then.
        public bool IsBuffEffected;

        public CoreBlock(BlockInitArg arg)
        {
            m_pan = arg.Pan;
            ID = arg.Id;
            Coord = arg.Coord;
            // Data passed in arg wins over the id lookup; with no data at all, Life starts at 0
            // and MatchType reads None.
            Data = arg.Data != null ? arg.Data : BlockInstanceDataManager.Instance.GetData(arg.Id);
            Life = Data != null ? Data.Life : 0;
            // A buff id of 0 means none. AddBuff runs only after m_pan is set, because it adds box
            // buffs to the pan's list.
            if(arg.BuffID != 0)
            {
                AddBuff(arg.BuffID);
            }
        }

        public MatchType MatchType
        {
            get
            {
                return Data != null ? Data.MatchData.MatchType : MatchType.None;
            }
        }

        public void SetCoord(Coordinate coord)
        {
            Coord = coord;
        }

        /// <summary>
        /// A box buff also puts the block into the pan's box list.
        /// </summary>
        public void AddBuff(int buffId)
        {
            BuffData = BuffDataManager.Instance.GetData(buffId);
            // The Contains test keeps the block in the box list once, even if box buffs are added
            // again.
            if(CoreDefine.IsBoxBuff(buffId) && m_pan != null && !m_pan.BoxManager.BoxedBlock.Contains(this))
            {
                m_pan.BoxManager.BoxedBlock.Add(this);
            }
        }

        public void RemoveBuff(bool isEliminated)
        {
            BuffData = null;
            IsBuffEffected = false;
            // With a pan, the block leaves the box list whatever buff it had.
            if(m_pan != null)
            {
                m_pan.BoxManager.BoxedBlock.Remove(this);
            }
        }

        public virtual void AddLife(int life)
        {
            Life += life;
        }
    }
}
