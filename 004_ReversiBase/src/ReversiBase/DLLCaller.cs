/*
 * Runs a player's Thinking, ClickMath or ThinkingTime on a new background thread, with one caller
 * per slot held in a static array of three. Call captures the calling thread's
 * SynchronizationContext. For THINK, the chosen move is then placed on the real board through that
 * context. A missing or refused move invokes ViolationEvent on the player's event receiver by
 * reflection. IsThreadAlive and ResetThread let the owner check or abort the slot's latest thread,
 * and DeleteInstance aborts every slot and starts again with empty slots.
 */
using System.Reflection;
using System.Threading;

namespace ReversiBase
{
  /// <summary>
  /// プレイヤーの呼び出し方法
  /// </summary>
  public enum DLLMethod
  {
    /// <summary>
    /// Call takes the method as an int and casts it, so the order here gives THINK 0, PUT 1 and
    /// TIMER 2.
    /// </summary>
    THINK,
    PUT,
    TIMER
  }

  /// <summary>
  /// プレイヤーのメソッドを別スレッドで呼び出します。スロットごとに一つのインスタンスを持ちます。
  /// </summary>
  public class DLLCaller
  {
    /// <summary>
    /// Only slots 0 to 2 exist; any other index passed to GetInstance throws
    /// IndexOutOfRangeException.
    /// </summary>
    private static DLLCaller[] instances = new DLLCaller[3];
    private Thread thread;

    public static DLLCaller GetInstance(int slot)
    {
      if (instances[slot] == null)
      {
        instances[slot] = new DLLCaller();
      }
      return instances[slot];
    }

    /// <summary>
    /// 別スレッドでプレイヤーを呼び出します。THINK の手は呼び出し元のスレッドで盤に置かれます。
    /// </summary>
    public void Call(int method, object[] args, object[] result)
    {
      SynchronizationContext context = SynchronizationContext.Current;
      // Each call overwrites thread, so IsThreadAlive and ResetThread only see this slot's most
      // recent call.
      thread = new Thread(delegate() { Run((DLLMethod)method, args, result, context); });
      thread.IsBackground = true;
      thread.Start();
    }

    private void Run(DLLMethod method, object[] args, object[] result, SynchronizationContext context)
    {
      // args[0] is always the player; for PUT and TIMER the following entries are the ints the
      // player method takes.
      ReversiPlayer.Player player = (ReversiPlayer.Player)args[0];
      switch (method)
      {
        case DLLMethod.THINK:
          Board board = (Board)args[1];
          // The player thinks on a clone, so it cannot change the shared board; result[0] lets the
          // caller read the chosen move.
          MathPoint point = player.Thinking(board.Clone());
          result[0] = point;
          SendOrPostCallback put = delegate(object state)
          {
            // 置けない手、または手がないときはルール違反
            if (point == null || !board.PlacePiece(point, player.pieceType))
            {
              player.eventReceiver.GetType().InvokeMember("ViolationEvent",
                BindingFlags.InvokeMethod,
                null, player.eventReceiver, new object[0]);
            }
          };
          // Without a captured context the move is placed on this worker thread instead of the
          // caller's thread.
          if (context != null) context.Post(put, null); else put(null);
          break;
        case DLLMethod.PUT:
          player.ClickMath((int)args[1], (int)args[2]);
          break;
        case DLLMethod.TIMER:
          player.ThinkingTime((int)args[1]);
          break;
      }
    }

    public bool IsThreadAlive()
    {
      return thread != null && thread.IsAlive;
    }

    public void ResetThread()
    {
      if (IsThreadAlive())
      {
        thread.Abort();
      }
    }

    /// <summary>
    /// 全スロットの実行中のスレッドを終了し、インスタンスを削除します。
    /// </summary>
    public static void DeleteInstance()
    {
      foreach (DLLCaller caller in instances)
      {
        if (caller != null) caller.ResetThread();
      }
      // A fresh array means the next GetInstance creates new callers with no thread recorded.
      instances = new DLLCaller[3];
    }
  }
}
