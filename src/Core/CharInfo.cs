namespace Atlantis.Battle
{
    /// <summary>
    /// What a battle character is: mates carry a MateInfo, enemies a plain CharInfo.
    /// </summary>
    public class CharInfo
    {
    }
}
