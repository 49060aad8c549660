namespace Atlantis.Core
{
    public class PuzzleBlockBatWrapper : PuzzleBlockWrapper
    {
        public void SetFly()
        {
            Animator.Play("Bat_Fly");
        }

        public void SetMove()
        {
            Animator.Play("Bat_Move");
        }

        /// <summary>
        /// A bat in its column's top cell is angry: it flies out of the board next round.
        /// </summary>
        public void CheckAngry()
        {
            Coordinate above = new Coordinate(Block.Coord.x, Block.Coord.y + 1);
            Animator.Play(m_panScene.Pan.IsValidCoord(above) ? "Bat_Idle" : "Bat_Angry");
        }
    }
}
