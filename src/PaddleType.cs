/*
 * Tells the two paddles apart: Left is 0, Right is 1.
 */
namespace ElviRia
{
    public enum PaddleType
    {
        Left,
        Right
    }
}
