/*
 * Chooses a Reversi move by a fixed four-ply minimax search. Thinking starts readMoves for this
 * player's colour; readMoves tries each legal square in x-then-y order, recurses for the other
 * side, and keeps the highest score on this player's turns and the lowest on the other's. Leaves
 * are scored by EvaluteBoard from this player's side, which adds an empty-neighbour count,
 * CountTrustPiece sweeps and CornerEvalute. RootEvalute adds a corner bonus to first moves only.
 * The search places pieces only on boards returned by Clone.
 */
using System;
using ReversiBase;

namespace ReversiPlayer
{
    /// <summary>
    /// Pairs a score with the square that led to it; readMoves passes these up the search, and
    /// Thinking keeps only point.
    /// </summary>
    public class Evaluation
    {
        /// <summary>
        /// Higher is better for this player at every level, because leaves and finished games are
        /// scored from pieceType's side rather than from the side to move.
        /// </summary>
        public int score;
        /// <summary>
        /// Each level of readMoves that tries a move overwrites this with that square, so the value
        /// returned at the root names the root move it chose.
        /// </summary>
        public MathPoint point;
    }

    /// <summary>
    /// A computer player whose every score is measured for pieceType, the colour inherited from
    /// Player.
    /// </summary>
    [Author("Sample Author"), Name("SampleCom3"), Email("sample.author@mail.example")]
    public class SampleCom3 : Player
    {
        public override MathPoint Thinking(Board virtualBoard)
        {
            // Depth 4 counts plies, and a pass also uses one up. Root is true, so RootEvalute's
            // corner bonus applies to the first move only.
            Evaluation eva = readMoves(4, virtualBoard, pieceType, true);
            return eva.point;
        }

        public override void ThinkingTime(int time)
        {

        }

        /// <summary>
        /// Lets the other side sweep the board. In x-then-y order it tries to place an opposing
        /// piece on each square, which may flip pieces of color. With setPiece, any square still
        /// empty is then filled with an opposing piece without flipping, so later placements can
        /// use it as an anchor. Returns how many pieces of color remain; b is changed, so callers
        /// pass a clone.
        /// </summary>
        private int CountTrustPiece(Board b, int color, Boolean setPiece)
        {
            for (int x = 1; x <= 8; x++)
            {
                for (int y = 1; y <= 8; y++)
                {
                    b.PlacePiece(new MathPoint(x, y), Opposite(color));
                    if (setPiece)
                    {
                        if (b.GetMathState(new MathPoint(x, y)) == Board.NONE_PIECE)
                        {
                            b.SetMathState(new MathPoint(x, y), Opposite(color));
                        }
                    }
                }
            }
            return b.PieceCount(color);
        }

        /// <summary>
        /// Returns a leaf score from color's side, with point left unset. For example, one empty
        /// square with two neighbours of color and one opposing neighbour adds -2 + 1 = -1 before
        /// the sweep and corner terms.
        /// </summary>
        private Evaluation EvaluteBoard(Board b, int color)
        {
            Evaluation eva = new Evaluation();
            int x, y, ix, iy;
            for (x = 1; x <= 8; x++)
            {
                for (y = 1; y <= 8; y++)
                {
                    // Around each empty square, neighbours of color subtract one and neighbours
                    // of the opposite of color add one. A piece next to three empty squares
                    // therefore counts three times.
                    if (b.GetMathState(new MathPoint(x, y)) == Board.NONE_PIECE)    // 空マスの場合
                    {
                        for (ix = -1; ix <= 1; ix++)
                        {
                            for (iy = -1; iy <= 1; iy++)
                            {
                                if (!(ix ==0 && iy == 0))
                                {
                                    if (b.GetMathState(new MathPoint(x + ix, y + iy)) == color)
                                    {
                                        eva.score--;
                                    }
                                    if (b.GetMathState(new MathPoint(x + ix, y + iy)) == this.Opposite(color))
                                    {
                                        eva.score++;
                                    }
                                }
                            }
                        }
                    } 
                }
            }
  
            // Each piece of color that survives the sweep adds 3. Each surviving piece of the
            // other colour costs 3. The sweeps run on clones so the board stays intact for
            // CornerEvalute.
            int n = CountTrustPiece(b.Clone(), color, true);
            eva.score += n * 3;
            n = CountTrustPiece(b.Clone(), this.Opposite(color), true);
            eva.score -= n * 3;

            // コーナー座標
            eva.score += CornerEvalute(b, color);

            return eva;
            
        }

        // 布石
        private int RootEvalute(Board board, int x, int y)
        {
            int points = 0;

            if (board.PieceCount(Board.WHITE_PIECE) + board.PieceCount(Board.BLACK_PIECE) < 55)
            {
                if (x == 1 && y == 1)
                {
                    points += 150;
                }
                if (x == 8 && y == 1)
                {
                    points += 150;
                }
                if (x == 1 && y == 8)
                {
                    points += 150;
                }
                if (x == 8 && y == 8)
                {
                    points += 150;
                }
            }
            return points;
        }

        // コーナー座標
        private int CornerEvalute(Board board, int piece)
        {
            int points = 0;
            if (board.GetMathState(new MathPoint(2, 2)) == Opposite(piece) && board.GetMathState(new MathPoint(1, 1)) == Board.NONE_PIECE)
            {
                points += 120;
            }
            if (board.GetMathState(new MathPoint(7, 2)) == Opposite(piece) && board.GetMathState(new MathPoint(8, 1)) == Board.NONE_PIECE)
            {
                points += 120;
            }
            if (board.GetMathState(new MathPoint(2, 7)) == Opposite(piece) && board.GetMathState(new MathPoint(1, 8)) == Board.NONE_PIECE)
            {
                points += 120;
            }
            if (board.GetMathState(new MathPoint(7, 7)) == Opposite(piece) && board.GetMathState(new MathPoint(8, 8)) == Board.NONE_PIECE)
            {
                points += 120;
            }
            if (board.GetMathState(new MathPoint(2, 2)) == piece && board.GetMathState(new MathPoint(1, 1)) == Board.NONE_PIECE)
            {
                points -= 120;
            }
            if (board.GetMathState(new MathPoint(7, 2)) == piece && board.GetMathState(new MathPoint(8, 1)) == Board.NONE_PIECE)
            {
                points -= 120;
            }
            if (board.GetMathState(new MathPoint(2, 7)) == piece && board.GetMathState(new MathPoint(1, 8)) == Board.NONE_PIECE)
            {
                points -= 120;
            }
            if (board.GetMathState(new MathPoint(7, 7)) == piece && board.GetMathState(new MathPoint(8, 8)) == Board.NONE_PIECE)
            {
                points -= 120;
            }
            if (board.GetMathState(new MathPoint(1, 1)) == piece)
            {
                points += 200;
            }
            if (board.GetMathState(new MathPoint(8, 1)) == piece)
            {
                points += 200;
            }
            if (board.GetMathState(new MathPoint(1, 8)) == piece)
            {
                points += 200;
            }
            if (board.GetMathState(new MathPoint(8, 8)) == piece)
            {
                points += 200;
            }
            if (board.GetMathState(new MathPoint(1, 1)) == Opposite(piece))
            {
                points -= 200;
            }
            if (board.GetMathState(new MathPoint(8, 1)) == Opposite(piece))
            {
                points -= 200;
            }
            if (board.GetMathState(new MathPoint(1, 8)) == Opposite(piece))
            {
                points -= 200;
            }
            if (board.GetMathState(new MathPoint(8, 8)) == Opposite(piece))
            {
                points -= 200;
            }

            if (board.CanPlacePiece(new MathPoint(1, 1), piece))
            {
                points += 80;
            }
            if (board.CanPlacePiece(new MathPoint(8, 1), piece))
            {
                points += 80;
            }
            if (board.CanPlacePiece(new MathPoint(1, 8), piece))
            {
                points += 80;
            }
            if (board.CanPlacePiece(new MathPoint(8, 8), piece))
            {
                points += 80;
            }
            if (board.CanPlacePiece(new MathPoint(1, 1), Opposite(piece)))
            {
                points -= 80;
            }
            if (board.CanPlacePiece(new MathPoint(8, 1), Opposite(piece)))
            {
                points -= 80;
            }
            if (board.CanPlacePiece(new MathPoint(1, 8), Opposite(piece)))
            {
                points -= 80;
            }
            if (board.CanPlacePiece(new MathPoint(8, 8), Opposite(piece)))
            {
                points -= 80;
            }
            return points;
        }

        /// <summary>
        /// Minimax to a depth of readMoves plies, with color to move and root marking the top call.
        /// </summary>
        private Evaluation readMoves(int readMoves, Board virtualBoard, int color, Boolean root)
        {
            Evaluation maxEva = new Evaluation();
            maxEva.score = -9999;     //スコアの最高
            Evaluation minEva = new Evaluation();
            minEva.score = 9999;      //スコアの最低
            // Work on a copy so that virtualBoard stays intact for the reset after each tried
            // move.
            Board vboard = virtualBoard.Clone();

            if (readMoves == 0)
            {
                // Leaves are scored for this.pieceType, not for color, so max and min levels
                // compare scores from the same side.
                return EvaluteBoard(vboard, this.pieceType);
            }
            else
            {
                Evaluation eva = new Evaluation();
                // The side to move has no legal square.
                if (vboard.CanPlaceCount(color) == 0)
                {
                    if (vboard.CanPlaceCount(Opposite(color)) == 0)
                    {
                        // Both sides are stuck, so the game is over. It is scored from this
                        // player's side, whichever colour is to move, and a tie counts as a win. The
                        // piece count breaks ties between finished lines, for example 7040 for a
                        // 40-piece win.
                        if (vboard.PieceCount(this.pieceType) >= vboard.PieceCount(Opposite(this.pieceType)))
                        {
                            eva.score = 7000 + vboard.PieceCount(this.pieceType);
                        }
                        else
                        {
                            eva.score = -7000 + vboard.PieceCount(this.pieceType);
                        }
                    }
                    else
                    {
                        // Pass: the opponent moves next at one less depth. The returned Evaluation
                        // keeps whatever point the deeper call set.
                        eva = this.readMoves(readMoves - 1, vboard, Opposite(color), false);
                    }
                    return eva;
                }
                else
                {
                    for (int x = 1; x <= 8; x++)
                    {
                        for (int y = 1; y <= 8; y++)
                        {
                            MathPoint p = new MathPoint(x, y);
                            // Placement returns false for squares color cannot play; on success
                            // vboard holds the move for the recursive call.
                            if (vboard.PlacePiece(p, color))
                            {
                                eva = this.readMoves(readMoves - 1, vboard, Opposite(color), false);
                                // The returned Evaluation belongs to the deeper call and is not
                                // shared with sibling moves, so overwriting its point here labels
                                // it with this level's move.
                                eva.point = p;
                                if (root)
                                {
                                    // The bonus is added before the comparisons, so it can change
                                    // the root choice. vboard still holds the move, so RootEvalute
                                    // counts it.
                                    eva.score += RootEvalute(vboard, x, y);
                                }
                                // Strict comparisons keep the first square found on ties, in
                                // x-then-y order.
                                if (eva.score < minEva.score )
                                {
                                    minEva = eva;
                                }
                                if (eva.score > maxEva.score)
                                {
                                    maxEva = eva;
                                }
                                // Restore the unmoved position before trying the next square.
                                vboard = virtualBoard.Clone();
                            }
                        }
                    }
                    // Maximise on this player's turns and minimise on the opponent's.
                    if (color == this.pieceType)
                    {
                        return maxEva;
                    }
                    else
                    {
                        return minEva;
                    }
                }
            }
        }

        private int Opposite(int pieceType)
        {
            // Any value other than BLACK_PIECE maps to BLACK_PIECE.
            if (pieceType == Board.BLACK_PIECE)
            {
                return Board.WHITE_PIECE;
            }
            else
            {
                return Board.BLACK_PIECE;
            }
        }
    }
}
