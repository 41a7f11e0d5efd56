using ReversiBase;

namespace ReversiPlayer
{
  /// <summary>
  /// 評価のクラス（操作の仕方はplayer以外は見ないでください）
  /// </summary>
  public class Evaluation
  {
    /// <summary>
    /// 評価値（置く石によってひっくり返す石の数、どこにおくかで、評価）
    /// </summary>
    public int score;

    /// <summary>
    /// 座標
    /// </summary>
    public MathPoint point;
    /// <summary>
    /// The score compares candidate moves by the discs a move flips and where it is placed. point
    /// is the square it refers to.
    /// </summary>
    public Evaluation()
    {
    }
  }
}
