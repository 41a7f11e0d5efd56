/*
 * Chooses a move by a fixed four-ply minimax search over cloned boards. readMoves tries every
 * legal square, recurses with the colours swapped, and keeps the highest score on this player's
 * turns and the lowest on the opponent's. Leaves are scored by EvaluteBoard plus CornerEvalute,
 * from this player's side. Finished games score near ±7000, and RootEvalute adjusts only first
 * moves.
 */
using ReversiBase;

namespace ReversiPlayer
{
	/// <summary>
	/// SampleCom sample アルゴリズム。
	/// ある最良手を求めているだけのプレーヤ
	/// 先読み４手固定
	/// </summary>
	[NameAttribute("SampleCom2")]
	[AuthorAttribute("Example Team")]
	[EmailAttribute("team@mail.example")]
	public class SampleCom2 : Player
	{
		// Playerの中のメソッドを書き換え
		public override MathPoint Thinking(Board virtualBoard)
		{
			// Depth 4 counts plies: this player, the opponent, this player, the opponent, then the
			// leaf evaluation.
			Evaluation e = readMoves(4, virtualBoard, pieceType, true);
			return e.point;
		}
		
		// 試合での制限時間
		// サンプルでは使用しません
		public override void ThinkingTime(int time)
		{
			//何もしない
		}

		/// <summary>
		/// An own piece next to empty squares costs one per such square, and an opposing one gains
		/// one each. So an own piece with three empty neighbours subtracts 3, and fewer exposed own
		/// pieces score higher.
		/// </summary>
		private Evaluation EvaluteBoard(Board b, int color)
		{
			Evaluation re = new Evaluation();
			for (int i = 1; i <= 8; i++)
				for (int j = 1; j <= 8; j++)
					if (b.GetMathState(new MathPoint(i, j)) == Board.NONE_PIECE)//空
						for (int v = -1; v <= 1; v++)
							for (int h = -1; h <= 1; h++)
								if (v != 0 || h != 0)
								{
									if (b.GetMathState(new MathPoint(i + v, j + h)) == color)//自分の駒を引く
									re.score -= 1;
									if (b.GetMathState(new MathPoint(i + v, j + h)) == Opposite(color))//相手の駒を足す
									re.score += 1;
								}

			/* 隅を取る事を重視する */
            re.score += CornerEvalute(b, color);

			return re;
		}

		/// <summary>
		/// Only the square just played counts: a corner adds 150 while the board holds fewer than
		/// 55 pieces.
		/// </summary>
		private int RootEvalute(Board board, int x, int y)
		{
			int result = 0;
			// 終盤ではない場合
			if (board.PieceCount(Board.WHITE_PIECE) + board.PieceCount(Board.BLACK_PIECE) < 55)
			{
				//相手が取って欲しくない場所
				if (x == 1 && y == 1) result += 150;
				if (x == 8 && y == 1) result += 150;
				if (x == 1 && y == 8) result += 150;
				if (x == 8 && y == 8) result += 150;
			}
			return result;
		}

        ///<sumarry>
        ///四隅をとる戦略
        ///</sumarry>
        private int CornerEvalute(Board board, int piece)
        {
            // Diagonal squares beside an empty corner count 120 against whoever holds them, held
            // corners count 200, and a corner the side can play next counts 80. For example,
            // owning (1,1) while the opponent can take (8,8) gives 200 - 80 = 120.
            int result = 0;
            //隅付近にあんまりおきたくないぶんにかんする処理
            if (board.GetMathState(new MathPoint(2, 2)) == Opposite(piece) && board.GetMathState(new MathPoint(1, 1)) == Board.NONE_PIECE)result += 120;
            if (board.GetMathState(new MathPoint(7, 2)) == Opposite(piece) && board.GetMathState(new MathPoint(8, 1)) == Board.NONE_PIECE)result += 120;
            if (board.GetMathState(new MathPoint(2, 7)) == Opposite(piece) && board.GetMathState(new MathPoint(1, 8)) == Board.NONE_PIECE)result += 120;
            if (board.GetMathState(new MathPoint(7, 7)) == Opposite(piece) && board.GetMathState(new MathPoint(8, 8)) == Board.NONE_PIECE)result += 120;

            if (board.GetMathState(new MathPoint(2, 2)) == piece && board.GetMathState(new MathPoint(1, 1)) == Board.NONE_PIECE)result -= 120;
            if (board.GetMathState(new MathPoint(7, 2)) == piece && board.GetMathState(new MathPoint(8, 1)) == Board.NONE_PIECE)result -= 120;
            if (board.GetMathState(new MathPoint(2, 7)) == piece && board.GetMathState(new MathPoint(1, 8)) == Board.NONE_PIECE)result -= 120;
            if (board.GetMathState(new MathPoint(7, 7)) == piece && board.GetMathState(new MathPoint(8, 8)) == Board.NONE_PIECE)result -= 120;

            //かどの処理
            if (board.GetMathState(new MathPoint(1, 1)) == piece)result += 200;
            if (board.GetMathState(new MathPoint(8, 1)) == piece)result += 200;
            if (board.GetMathState(new MathPoint(1, 8)) == piece)result += 200;
            if (board.GetMathState(new MathPoint(8, 8)) == piece)result += 200;

            if (board.GetMathState(new MathPoint(1, 1)) == Opposite(piece))result -= 200;
            if (board.GetMathState(new MathPoint(8, 1)) == Opposite(piece))result -= 200;
            if (board.GetMathState(new MathPoint(1, 8)) == Opposite(piece))result -= 200;
            if (board.GetMathState(new MathPoint(8, 8)) == Opposite(piece))result -= 200;

            //かど　おける時のボーナの処理
            if (board.CanPlacePiece(new MathPoint(1, 1), piece))result += 80;
            if (board.CanPlacePiece(new MathPoint(8, 1), piece))result += 80;
            if (board.CanPlacePiece(new MathPoint(1, 8), piece))result += 80;
            if (board.CanPlacePiece(new MathPoint(8, 8), piece))result += 80;

            if (board.CanPlacePiece(new MathPoint(1, 1), Opposite(piece)))result -= 80;
            if (board.CanPlacePiece(new MathPoint(8, 1), Opposite(piece)))result -= 80;
            if (board.CanPlacePiece(new MathPoint(1, 8), Opposite(piece)))result -= 80;
            if (board.CanPlacePiece(new MathPoint(8, 8), Opposite(piece)))result -= 80;

            return result;
        }

		private Evaluation readMoves(int readMoves, Board virtualBoard, int color, bool root)
		{
			Evaluation max = new Evaluation();
			// These start values lie beyond any score the evaluation produces, so the first legal
			// move sets both.
			max.score = -9999;
			Evaluation min = new Evaluation();
			min.score = 9999;
			// Works on a copy, because PlacePiece changes b and the caller's board must stay as it
			// was.
			Board b = virtualBoard.Clone();
			if (readMoves == 0)
			{
				// Leaves are scored for pieceType, not color, so every level compares values from
				// this player's side.
				return EvaluteBoard(b, pieceType);
			}
			else
			{
				Evaluation e = new Evaluation();
				// With no legal move, if the opponent has none either, the game is over and is
				// scored from piece counts. A tie takes the winning branch, and 40 to 24 gives
				// 7040. Otherwise the turn passes and depth still drops by one.
				if (b.CanPlaceCount(color) == 0)
				{
					// どちらも置けないゲーム終了
					if (b.CanPlaceCount(Opposite(color)) == 0)
						
						if (b.PieceCount(pieceType)>=b.PieceCount(Opposite(pieceType)))
							e.score = 7000+b.PieceCount(pieceType);// 勝ち
						else
							e.score =-7000+ b.PieceCount(pieceType);
						
						else
						e = this.readMoves(readMoves - 1, b, Opposite(color), false);
					return e;
				}
			 else
			{
				for (int i = 1; i <= 8; i++)
					for (int j = 1; j <= 8; j++)
					{
						MathPoint m = new MathPoint(i, j);
						if (b.PlacePiece(m, color) == true)
						{
							e = this.readMoves(readMoves - 1, b, Opposite(color), false);
							e.point = m;
							// The corner bonus is added only at the root, before the comparison,
							// so it steers the chosen move.
							if (root) e.score = e.score + RootEvalute(b, i, j);
							if (e.score < min.score) min = e;
							if (e.score > max.score) max = e;
							// Restores the unplayed position before the next square is tried.
							b = virtualBoard.Clone();
						}					
					}
				
				if (color == pieceType)return max;
				else return min;
			}
			}
		}

		/// <summary>
		/// Any value other than BLACK_PIECE, including NONE_PIECE for an empty square, maps to
		/// BLACK_PIECE.
		/// </summary>
		private int Opposite(int pieceType)
		{
			if (pieceType == Board.BLACK_PIECE)
				return Board.WHITE_PIECE;
			else
				return Board.BLACK_PIECE;
		}
	}

}
