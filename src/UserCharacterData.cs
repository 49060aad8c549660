using System.Collections.Generic;

namespace Atlantis
{
    public class UserCharacterData
    {
        // The team's slots; a slot with no character is null.
        public List<GameCharacterData> OnBattleCharacters = new List<GameCharacterData>();
        public HeroData HeroData = new HeroData();

        /// <summary>
        /// The team on battle. includeEmpty keeps the empty (null) slots; without it only the
        /// characters are returned, which is what callers that read each member need.
        /// </summary>
        public List<GameCharacterData> GetAllOnBattleCharacter(bool includeEmpty)
        {
            List<GameCharacterData> characters = new List<GameCharacterData>();
            for (int i = 0; i < OnBattleCharacters.Count; i++)
            {
                if (includeEmpty || OnBattleCharacters[i] != null)
                {
                    characters.Add(OnBattleCharacters[i]);
                }
            }
            return characters;
        }
    }
}
