namespace Atlantis
{
    /// <summary>
    /// One skill of Resources/Skills. For a Block skill TypeArg1 is its BlockSkills id.
    /// </summary>
    public class SkillData
    {
        public int Id;
        public SkillType Type;
        public int TypeArg1;
    }
}
