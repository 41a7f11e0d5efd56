/*
 * Holds an 8x8 reversi board in a 10x10 int grid whose outer ring is left empty, and applies moves
 * by scanning the eight directions around a target cell. The private PlacePiece does both jobs:
 * with tryput true it only tests whether a move is legal, and with tryput false it also flips the
 * stones. CanPlacePiece and CanPlaceCount use the testing mode. The public PlacePiece uses the
 * writing mode and then, when a receiver object was given, calls that receiver's AddHistory and
 * putPieceEvent methods by name through reflection. Clone copies the cells into a board that has
 * no receiver.
 */
using System.Reflection;

namespace ReversiBase
{
    /// <summary>
    /// 二次元平面の座標を扱う
    /// </summary>
    public class MathPoint
    {
        /// <summary>
        /// Indices into Board's grid; only 1 to 8 are playable cells, and 0 and 9 are the empty
        /// border.
        /// </summary>
        public int x;
        public int y;

        public MathPoint()
        {
            x = 0;
            y = 0;
        }

        public MathPoint(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public class Board
    {
        /// <summary>
        /// Cell values; NONE_PIECE equals 0, the default of a freshly created int array.
        /// </summary>
        public const int NONE_PIECE = 0;
        public const int BLACK_PIECE = 1;
        public const int WHITE_PIECE = 2;
        /// <summary>
        /// Object whose AddHistory and putPieceEvent methods are called by name after each
        /// successful public PlacePiece; null turns these calls off.
        /// </summary>
        private object eventReceiver;
        /// <summary>
        /// Indices 0 and 9 form a border ring that stays NONE_PIECE unless SetMathState writes
        /// there, so the neighbour check in the private PlacePiece can read one step past any
        /// playable cell without leaving the array.
        /// </summary>
        private int[,] math = new int[9+1, 9+1];  // 数学座標 0~9

        public Board()
        {
            eventReceiver = null;
            InitBoard();
        }
        public Board(object eventReceiver)
        {
            this.eventReceiver = eventReceiver;
            InitBoard();
        }

        /// <summary>
        /// 盤を複製します。
        /// </summary>
        public Board Clone()
        {
            // The copy has no event receiver, so moves made on it change cells without calling
            // AddHistory or putPieceEvent; the four starting stones set by its constructor are
            // overwritten by the loop below.
            Board newBoard = new Board();
            for (int x = 1; x <= 8; x++)
            {
                for (int y = 1; y <= 8; y++)
                {
                    MathPoint point = new MathPoint(x, y);
                    newBoard.SetMathState(point, GetMathState(point));
                }
            }
            return newBoard;
        }

        /// <summary>
        /// 数学座標に石を配置します。
        /// </summary>
        /// <param name="point">数学座標</param>
        /// <param name="pieceType">指定する石の種類</param>
        public void SetMathState(MathPoint point, int pieceType)
        {
            // No range check is made here: an index outside 0 to 9 throws
            // IndexOutOfRangeException, and a write to 0 or 9 puts a stone into the border that
            // the move scan treats as empty.
            math[point.x, point.y] = pieceType;
        }

        /// <summary>
        /// 指定された数学座標にある石の状態（種類）を取得します。
        /// </summary>
        /// <param name="point">数学座標</param>
        public int GetMathState(MathPoint point)
        {
            return math[point.x, point.y];
        }

        /// <summary>
        /// 盤面を初期化します（両者の石は２つずつ配置、他はNONE_PIECEに設定）。
        /// </summary>
        public void InitBoard()
        {
            // Clears indices 0 to 8; index 9 on each axis is not written here and keeps the zero
            // from array creation, which equals NONE_PIECE.
            for (int x = 0; x < 8 + 1; x++)
            {
                for (int y = 0; y < 8 + 1; y++) math[x, y] = NONE_PIECE;
            }
            // Starting position: white on the (4,4)-(5,5) diagonal and black on the other two
            // centre cells.
            math[4, 4] = WHITE_PIECE;
            math[4, 5] = BLACK_PIECE;
            math[5, 4] = BLACK_PIECE;
            math[5, 5] = WHITE_PIECE;
        }

        /// <summary>
        /// 対になる石の種類を取得します。
        /// </summary>
        /// <param name="pieceType">石の種類</param>
        /// <returns>対になる石の種類</returns>
        private int Opposite(int pieceType)
        {
            // Any value other than BLACK_PIECE, including NONE_PIECE, maps to BLACK_PIECE.
            return (pieceType == BLACK_PIECE) ? WHITE_PIECE : BLACK_PIECE;
        }

        /// <summary>
        /// 指定した種類の石の数を取得します。
        /// </summary>
        /// <param name="pieceType">石の種類</param>
        public int PieceCount(int pieceType)
        {
            int count = 0;
            for (int x = 1; x <= 8; x++)
            {
                // Only the playable 1 to 8 range is counted, so the border ring never adds to the
                // count.
                for (int y = 1; y <= 8; y++) if (math[x, y] == pieceType) count++;
            }
            return count;
        }

        /// <summary>
        /// 指定した種類の石で配置可能な箇所の数を取得します。
        /// </summary>
        /// <param name="pieceType">石の種類</param>
        public int CanPlaceCount(int pieceType)
        {
            int count = 0;
            for (int x = 1; x <= 8; x++)
            {
                for (int y = 1; y <= 8; y++)
                {
                    MathPoint point = new MathPoint(x, y);
                    // The tryput mode only reads cells, so counting leaves the board unchanged; on
                    // the starting board it gives 4 for either colour.
                    if (PlacePiece(point, pieceType, true)) count++;
                }
            }
            return count;
        }

        /// <summary>
        /// 指定した座標に指定した種類の石を配置可能かどうかを調べます。
        /// </summary>
        /// <param name="point">数学座標</param>
        /// <param name="pieceType">石の種類</param>
        public bool CanPlacePiece(MathPoint point, int pieceType)
        {
            return PlacePiece(point, pieceType, true);
        }

        /// <summary>
        /// 数学座標に石を配置します。
        /// </summary>
        /// <param name="point">数学座標</param>
        /// <param name="pieceType">石の種類</param>
        public bool PlacePiece(MathPoint point, int pieceType)
        {
            bool result;

            // When the private overload returns true it has already flipped the stones; a false
            // result leaves the board untouched and raises no events.
            result = PlacePiece(point, pieceType, false);
            if (result)
            {
                object[] histParam = new object[1];
                string histString;
                if (pieceType == BLACK_PIECE) histString = "黒 "; else histString = "白 ";

                // For example, a black move at (3,4) produces the black label followed by "(3,4)".
                histParam[0] = histString + "(" + point.x + "," + point.y + ")";

                if (eventReceiver != null)
                {
                    // AddHistory is invoked before putPieceEvent, so the move is recorded before a
                    // pass or the end of the game that it causes. A receiver missing either method
                    // makes InvokeMember throw after the board has already changed.
                    eventReceiver.GetType().InvokeMember("AddHistory",
                        BindingFlags.InvokeMethod,
                        null, eventReceiver, histParam);
                    eventReceiver.GetType().InvokeMember("putPieceEvent",
                        BindingFlags.InvokeMethod,
                        null, eventReceiver, new object[0]);
                }
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 石を配置します。
        /// </summary>
        /// <param name="point">数学座標</param>
        /// <param name="pieceType">石の種類</param>
        /// <param name="tryput">配置可能かどうかの検査を行うかどうか</param>
        private bool PlacePiece(MathPoint point, int pieceType, bool tryput)
        {
            // Becomes true once any direction can flip; the loops still continue, so every
            // flippable direction is handled in the same call.
            bool result = false;

            //範囲チェック
            if (point.x < 1 || point.x > 8 || point.y < 1 || point.y > 8) return false;

            //配置先に既に石がないかチェック
            if (math[point.x, point.y] != NONE_PIECE) return false;

            //8種類の方向に対してひっくり返せるかどうか調べる
            for (int d_x = -1; d_x <= 1; d_x++)
            {
                for (int d_y = -1; d_y <= 1; d_y++)
                {
                    if (d_x == 0 && d_y == 0)
                        continue;
                    // The adjacent cell must hold the opponent's stone. Thanks to the border ring
                    // this read stays inside the array even from an edge cell, and a border cell
                    // reads NONE_PIECE, so that direction is skipped.
                    if (math[point.x + d_x, point.y + d_y] != Opposite(pieceType))
                        continue;
                    // Walks outward from distance 2: a cell of pieceType closes a run of opponent
                    // stones, and a NONE_PIECE cell, including the border, ends the ray. k stays
                    // below 8 because 7 steps is the longest reach across the 8 playable cells.
                    for (int k = 2; k < 8; k++)
                    {
                        if (math[point.x + d_x * k, point.y + d_y * k] == pieceType)
                        {
                            result = true;
                            if (!tryput)
                            {
                                // m starts at 0, so the target cell itself is filled too. For
                                // example, black at (3,4) on the starting board: direction (1,0)
                                // finds white at (4,4) and black at (5,4) when k is 2, so (3,4)
                                // and (4,4) become black.
                                for (int m = 0; m < k; m++) math[point.x + d_x * m, point.y + d_y * m] = pieceType; //ひっくり返す
                            }
                            break;
                        }
                        if (math[point.x + d_x * k, point.y + d_y * k] == NONE_PIECE) break;
                    }
                }
            }

            return result;
        }
        
    }

}
