/*
 * A computer opponent that picks its move by a four-ply minimax search over cloned boards.
 * Thinking starts readMoves for its own colour; readMoves tries every legal square, recurses with
 * the other colour, and at depth zero scores the board with EvaluteBoard from this player's side.
 * EvaluteBoard combines a count around empty squares, the discs CountTrustPiece reports for each
 * colour and the corner terms from CornerEvalute, while RootEvalute adds a bonus to corner moves
 * at the top level only.
 */
using ReversiBase;

namespace ReversiPlayer {
    [Name("SampleCom3")]
    [Author("pellelix")]
    [Email("author@mail.example")]
    public class SampleCom3 : Player {
        public override MathPoint Thinking(Board virtualBoard) {
            // When a legal move exists at the top level, the returned point is the first-level
            // move that led to the best score for pieceType.
            Evaluation eval = readMoves(4, virtualBoard, pieceType, true);
            return eval.point;
        }

        public override void ThinkingTime(int time) {
        }

        /// <summary>
        /// Changes the board it is given, so callers pass a clone; visiting squares column by
        /// column, it lets the opposite colour place wherever PlacePiece allows and, with setPiece,
        /// fills any still-empty square with that colour, then returns how many discs of color
        /// remain.
        /// </summary>
        private int CountTrustPiece(Board b, int color, bool setPiece) {
            for (int x = 1; x <= 8; x++) {
                for (int y = 1; y <= 8; y++) {
                    b.PlacePiece(new MathPoint(x, y), Opposite(color));
                    if (setPiece) if (b.GetMathState(new MathPoint(x, y)) == Board.NONE_PIECE) b.SetMathState(new MathPoint(x, y), Opposite(color));
                }
            }
            return b.PieceCount(color);
        }
        private Evaluation EvaluteBoard(Board b, int color) {
            Evaluation eval = new Evaluation();
            int i, j, k, l;

            for (i = 1; i <= 8; i++) {
                for (j = 1; j <= 8; j++) {
                    // Each empty square subtracts one for every neighbouring disc of color and
                    // adds one for every opponent neighbour; for example, two own neighbours and
                    // one opponent neighbour give -2 + 1 = -1.
                    if (b.GetMathState(new MathPoint(i, j)) == Board.NONE_PIECE) { //そこが空白なら
                        for (k = -1; k <= 1; k++) {
                            for (l = -1; l <= 1; l++) {
                                if (k != 0 || l != 0) {
                                    if (b.GetMathState(new MathPoint(i + k, j + l)) == color) eval.score--;
                                    if (b.GetMathState(new MathPoint(i + k, j + l)) == Opposite(color)) eval.score++;
                                }
                            }
                        }
                    }
                }
            }
            // Each disc counted here weighs 3 points. Example: 4 for color and 1 for the opponent
            // gives 12 - 3 = 9.
            int trustPieces = CountTrustPiece(b.Clone(), color, true);
            eval.score += trustPieces * 3;
            trustPieces = CountTrustPiece(b.Clone(), Opposite(color), true);
            eval.score -= trustPieces * 3;
            eval.score += CornerEvalute(b, color);
            return eval;
        }
        private int RootEvalute(Board board, int x, int y) {
            int eval = 0;
            // The total is counted on the board with the root move already placed, so the 150
            // bonus applies while fewer than 55 discs are on it; at 55 or more a corner move gets
            // nothing extra.
            if (board.PieceCount(Board.WHITE_PIECE) + board.PieceCount(Board.BLACK_PIECE) < 55) { //序盤ならすみが取れたのはうれしいね
                if (x == 1 && y == 1) eval += 150;
                if (x == 8 && y == 1) eval += 150;
                if (x == 1 && y == 8) eval += 150;
                if (x == 8 && y == 8) eval += 150;
            }
            return eval;
        }
        private int CornerEvalute(Board board, int piece) {
            int eval = 0;

            //x・Ｃ打ちまがい
            if (board.GetMathState(new MathPoint(2, 2)) == Opposite(piece) && board.GetMathState(new MathPoint(1, 1)) == Board.NONE_PIECE) eval += 120;
            if (board.GetMathState(new MathPoint(7, 2)) == Opposite(piece) && board.GetMathState(new MathPoint(8, 1)) == Board.NONE_PIECE) eval += 120;
            if (board.GetMathState(new MathPoint(2, 7)) == Opposite(piece) && board.GetMathState(new MathPoint(1, 8)) == Board.NONE_PIECE) eval += 120;
            if (board.GetMathState(new MathPoint(7, 7)) == Opposite(piece) && board.GetMathState(new MathPoint(8, 8)) == Board.NONE_PIECE) eval += 120;
            if (board.GetMathState(new MathPoint(2, 2)) == piece && board.GetMathState(new MathPoint(1, 1)) == Board.NONE_PIECE) eval -= 120;
            if (board.GetMathState(new MathPoint(7, 2)) == piece && board.GetMathState(new MathPoint(8, 1)) == Board.NONE_PIECE) eval -= 120;
            if (board.GetMathState(new MathPoint(2, 7)) == piece && board.GetMathState(new MathPoint(1, 8)) == Board.NONE_PIECE) eval -= 120;
            if (board.GetMathState(new MathPoint(7, 7)) == piece && board.GetMathState(new MathPoint(8, 8)) == Board.NONE_PIECE) eval -= 120;

            //すみに石をおいているかどうか
            if (board.GetMathState(new MathPoint(1, 1)) == piece) eval += 200;
            if (board.GetMathState(new MathPoint(8, 1)) == piece) eval += 200;
            if (board.GetMathState(new MathPoint(1, 8)) == piece) eval += 200;
            if (board.GetMathState(new MathPoint(8, 8)) == piece) eval += 200;
            if (board.GetMathState(new MathPoint(1, 1)) == Opposite(piece)) eval -= 200;
            if (board.GetMathState(new MathPoint(8, 1)) == Opposite(piece)) eval -= 200;
            if (board.GetMathState(new MathPoint(1, 8)) == Opposite(piece)) eval -= 200;
            if (board.GetMathState(new MathPoint(8, 8)) == Opposite(piece)) eval -= 200;

            //すみに石をジワジワおこうとしているか
            if (board.CanPlacePiece(new MathPoint(1, 1), piece)) eval += 80;
            if (board.CanPlacePiece(new MathPoint(8, 1), piece)) eval += 80;
            if (board.CanPlacePiece(new MathPoint(1, 8), piece)) eval += 80;
            if (board.CanPlacePiece(new MathPoint(8, 8), piece)) eval += 80;
            if (board.CanPlacePiece(new MathPoint(1, 1), Opposite(piece))) eval -= 80;
            if (board.CanPlacePiece(new MathPoint(8, 1), Opposite(piece))) eval -= 80;
            if (board.CanPlacePiece(new MathPoint(1, 8), Opposite(piece))) eval -= 80;
            if (board.CanPlacePiece(new MathPoint(8, 8), Opposite(piece))) eval -= 80;

            return eval;
        }
        private Evaluation readMoves(int readMoves, Board virtualBoard, int color, bool root) { //最小値と最大値を得る
            Evaluation max = new Evaluation();
            max.score = -9999;
            Evaluation min = new Evaluation();
            min.score = 9999;
            Board b = virtualBoard.Clone();

            // Leaf boards are always scored from pieceType's side, whatever colour is to move,
            // which is what lets the max and min choice below compare them.
            if (readMoves == 0) return EvaluteBoard(b, pieceType);

            Evaluation eval = new Evaluation();
            // A pass still uses up one ply of depth when the other colour can move.
            if (b.CanPlaceCount(color) == 0) { //パスのときの処理
                if (b.CanPlaceCount(Opposite(color)) == 0) { //次の人もパスのとき
                    // A finished game scores 7000 plus pieceType's disc count on a win or draw,
                    // and -7000 plus that count on a loss, whichever colour is to move.
                    if (b.PieceCount(pieceType) >= b.PieceCount(Opposite(pieceType))) eval.score = 7000 + b.PieceCount(pieceType);
                    else eval.score = -7000 + b.PieceCount(pieceType); //終了
                } else eval = this.readMoves(readMoves - 1, b, Opposite(color), false); //交代
                return eval;
            }

            for (int x = 1; x <= 8; x++) { //通常時の処理
                for (int y = 1; y <= 8; y++) {
                    MathPoint mp = new MathPoint(x, y);
                    // PlacePiece both tests and plays the move on b, so b is recloned from
                    // virtualBoard after each try to undo it.
                    if (b.PlacePiece(mp, color)) {
                        eval = this.readMoves(readMoves - 1, b, Opposite(color), false);
                        // The point is overwritten with this level's move, so each level reports
                        // its own move rather than the deeper reply.
                        eval.point = mp;
                        if (root) eval.score += RootEvalute(b, x, y);
                        // Strict comparisons keep the first square found, in x-then-y order, when
                        // scores tie.
                        if (eval.score < min.score) min = eval;
                        if (eval.score > max.score) max = eval;
                        b = virtualBoard.Clone();
                    }
                }
            }

            // This player's turns take the highest score and the opponent's turns take the lowest.
            if (color == pieceType) return max;
            return min;
        }
        /// <summary>
        /// Any value other than BLACK_PIECE, including NONE_PIECE, maps to BLACK_PIECE.
        /// </summary>
        private int Opposite(int pieceType) {
            if (pieceType == Board.BLACK_PIECE) return Board.WHITE_PIECE;
            else return Board.BLACK_PIECE;
        }
    }
}
