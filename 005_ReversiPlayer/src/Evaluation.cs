/*
 * Holds a search result: a score and the square it belongs to.
 */
using ReversiBase;

namespace ReversiPlayer
{
    public class Evaluation
    {
        public int score = 0;
        public MathPoint point;
    }
}
