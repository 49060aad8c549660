namespace Atlantis
{
    public class GameCharacterData
    {
        // The colour of block the character's weapon matches.
        public BlockType WeaponBlockType;

        public BlockType GetWeaponBlockType()
        {
            return WeaponBlockType;
        }
    }
}
