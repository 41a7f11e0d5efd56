/*
 * Takes a human player's move from clicks. ClickMath stores the clicked square, and Thinking keeps
 * looping until that square is a legal placement for this player, then returns it. ThinkingThread
 * is set only by Thinking, so ClickMath expects Thinking to be running already.
 */
using System.Threading;
using ReversiBase;

namespace ReversiPlayer
{
    public class Man : Player
    {
        private MathPoint clickPoint;
        private Thread clickThread;
        private Thread ThinkingThread;

        public Man()
        {
            clickPoint = new MathPoint();
        }

        public override void ClickMath(int x, int y)
        {
            clickThread = Thread.CurrentThread;
            // This lock is shared with Thinking, so a check never sees x updated without y.
            lock (this)
            {
                clickPoint.x = x;
                clickPoint.y = y;
            }
            //アイドル状態を抜けさせる
            ThinkingThread.Priority = ThreadPriority.Highest;
        }

        public override MathPoint Thinking(Board virtualBoard)
        {
            ThinkingThread = Thread.CurrentThread;
            while (true)
            {
                lock (this)
                {
                    // If the stored point is not legal, it is reset to (0,0) and checked again on
                    // the next pass.
                    if (virtualBoard.CanPlacePiece(clickPoint, pieceType))
                    {
                        return clickPoint;
                    }
                    //ここがこのスレッドに手が渡される場所。

                    //もしその手が正しいものでなかった場合は通らない。
                    //ダメだった場合は選択された手を初期化する。
                    clickPoint.x = 0;
                    clickPoint.y = 0;
                }
                //アイドル状態に入る
                //外部から解除してもらう。
                ThinkingThread.Priority = ThreadPriority.Normal;
            }

        }
    }
}
