/*
 * Runs a two-player Reversi game in a Windows Forms window and hands each player's work to
 * DLLCaller. Reversi_Load creates the board and settings. New Game stops any running game and lets
 * PlayerLoader fill the two-entry players array. GameStart then resets the display and calls
 * playerTurn, which highlights the side to move, restarts the countdown and sends a THINK request.
 * Board clicks send PUT requests, and putPieceEvent refreshes the counts and picks the next side
 * through GetNextTurn. Once a second, the timer counts down the remaining seconds; at zero the
 * side to move forfeits. A null players array means no game is running, and every handler checks
 * for it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ReversiBase
{
  /// <summary>
  /// Reversi の概要の説明です。
  /// </summary>

  public class Reversi : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.MenuItem menuItem1;
    private System.Windows.Forms.MenuItem menuItem2;
    private System.Windows.Forms.MenuItem menuItem3;
    private System.Windows.Forms.MenuItem NewGame;
    private System.Windows.Forms.MenuItem Exit;
    private Board board;
    /// <summary>
    /// Index 0 is black and index 1 is white: players[0]'s name goes in txtName1 beside the 黒
    /// label, and EndGame counts BLACK_PIECE as count1.
    /// </summary>
    private ReversiPlayer.Player[] players;
    /// <summary>
    /// Index into players of the side to move; GetNextTurn returns 2 when neither side can move,
    /// and putPieceEvent then stops requesting turns.
    /// </summary>
    private int turn;
    private Setting setting;
    private System.Windows.Forms.Panel panel1;
    private System.Windows.Forms.ListBox History;
    private System.Windows.Forms.MenuItem menuItem6;
    private System.Windows.Forms.Timer ThinkingTimer;
    private System.Windows.Forms.Label txtName1;
    private System.Windows.Forms.Label txtCount1;
    private System.Windows.Forms.Label txtCount2;
    private System.Windows.Forms.Label txtName2;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label txtThinkingTimeout;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.MenuItem menuItem4;
    /// <summary>
    /// Set while GetNextTurn shows a pass message box, so that timer ticks arriving during the
    /// modal box do not lower the countdown.
    /// </summary>
    private bool passMessage = false;

    /// <summary>
    /// Pixel size of one square: eight squares span 240 pixels, so the last grid line at x = 240
    /// still falls inside the 241-pixel panel.
    /// </summary>
    private const int MATH_SIZE   = 30;

    public Reversi()
    {
      //
      // Windows フォーム デザイナ サポートに必要です。
      //
      InitializeComponent();
    }

    /// <summary>
    /// 使用されているリソースに後処理を実行します。
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      DLLCaller.DeleteInstance();
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Windows フォーム デザイナで生成されたコード

    /////// <summary>
    /////// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
    /////// コード エディタで変更しないでください。
    ////// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Reversi));
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.menuItem1 = new System.Windows.Forms.MenuItem();
      this.NewGame = new System.Windows.Forms.MenuItem();
      this.menuItem4 = new System.Windows.Forms.MenuItem();
      this.menuItem6 = new System.Windows.Forms.MenuItem();
      this.Exit = new System.Windows.Forms.MenuItem();
      this.menuItem2 = new System.Windows.Forms.MenuItem();
      this.menuItem3 = new System.Windows.Forms.MenuItem();
      this.panel1 = new System.Windows.Forms.Panel();
      this.History = new System.Windows.Forms.ListBox();
      this.ThinkingTimer = new System.Windows.Forms.Timer(this.components);
      this.txtName1 = new System.Windows.Forms.Label();
      this.txtCount1 = new System.Windows.Forms.Label();
      this.txtCount2 = new System.Windows.Forms.Label();
      this.txtName2 = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.label11 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.txtThinkingTimeout = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // mainMenu1
      // 
      this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                              this.menuItem1,
                                                                              this.menuItem2});
      // 
      // menuItem1
      // 
      this.menuItem1.Index = 0;
      this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                              this.NewGame,
                                                                              this.menuItem4,
                                                                              this.menuItem6,
                                                                              this.Exit});
      this.menuItem1.Text = "ゲーム";
      this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
      this.menuItem1.Popup += new System.EventHandler(this.Reversi_MenuStart);
      // 
      // NewGame
      // 
      this.NewGame.Index = 0;
      this.NewGame.Text = "新しいゲーム";
      this.NewGame.Click += new System.EventHandler(this.NewGameMenu_Click);
      // 
      // menuItem4
      // 
      this.menuItem4.Index = 1;
      this.menuItem4.Text = "設定";
      this.menuItem4.Click += new System.EventHandler(this.menuItem4_Click);
      // 
      // menuItem6
      // 
      this.menuItem6.Index = 2;
      this.menuItem6.Text = "-";
      // 
      // Exit
      // 
      this.Exit.Index = 3;
      this.Exit.Text = "終了";
      this.Exit.Click += new System.EventHandler(this.ExitMenu_Click);
      // 
      // menuItem2
      // 
      this.menuItem2.Index = 1;
      this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                              this.menuItem3});
      this.menuItem2.Text = "ヘルプ";
      // 
      // menuItem3
      // 
      this.menuItem3.Index = 0;
      this.menuItem3.Text = "バージョン";
      this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
      // 
      // panel1
      // 
      this.panel1.Location = new System.Drawing.Point(24, 16);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(241, 241);
      this.panel1.TabIndex = 2;
      this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
      this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
      // 
      // History
      // 
      this.History.ItemHeight = 12;
      this.History.Location = new System.Drawing.Point(280, 128);
      this.History.Name = "History";
      this.History.Size = new System.Drawing.Size(136, 136);
      this.History.TabIndex = 3;
      this.History.TabStop = false;
      this.History.MouseUp += new System.Windows.Forms.MouseEventHandler(this.History_MouseUp);
      this.History.SelectedIndexChanged += new System.EventHandler(this.History_SelectedIndexChanged);
      // 
      // ThinkingTimer
      // 
      this.ThinkingTimer.Interval = 1000;
      this.ThinkingTimer.Tick += new System.EventHandler(this.ThinkingTimer_Tick);
      // 
      // txtName1
      // 
      this.txtName1.BackColor = System.Drawing.SystemColors.Control;
      this.txtName1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtName1.Location = new System.Drawing.Point(296, 40);
      this.txtName1.Name = "txtName1";
      this.txtName1.Size = new System.Drawing.Size(96, 16);
      this.txtName1.TabIndex = 4;
      // 
      // txtCount1
      // 
      this.txtCount1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtCount1.Location = new System.Drawing.Point(392, 40);
      this.txtCount1.Name = "txtCount1";
      this.txtCount1.Size = new System.Drawing.Size(24, 16);
      this.txtCount1.TabIndex = 5;
      this.txtCount1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtCount2
      // 
      this.txtCount2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtCount2.Location = new System.Drawing.Point(392, 64);
      this.txtCount2.Name = "txtCount2";
      this.txtCount2.Size = new System.Drawing.Size(24, 16);
      this.txtCount2.TabIndex = 7;
      this.txtCount2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // txtName2
      // 
      this.txtName2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtName2.Location = new System.Drawing.Point(296, 64);
      this.txtName2.Name = "txtName2";
      this.txtName2.Size = new System.Drawing.Size(96, 16);
      this.txtName2.TabIndex = 6;
      // 
      // label10
      // 
      this.label10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.label10.Location = new System.Drawing.Point(280, 64);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(16, 16);
      this.label10.TabIndex = 9;
      this.label10.Text = "白";
      // 
      // label11
      // 
      this.label11.BackColor = System.Drawing.SystemColors.Control;
      this.label11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.label11.Location = new System.Drawing.Point(280, 40);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(16, 16);
      this.label11.TabIndex = 8;
      this.label11.Text = "黒";
      // 
      // label12
      // 
      this.label12.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.label12.Location = new System.Drawing.Point(280, 96);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(56, 16);
      this.label12.TabIndex = 10;
      this.label12.Text = "残り時間";
      // 
      // txtThinkingTimeout
      // 
      this.txtThinkingTimeout.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.txtThinkingTimeout.Location = new System.Drawing.Point(336, 96);
      this.txtThinkingTimeout.Name = "txtThinkingTimeout";
      this.txtThinkingTimeout.Size = new System.Drawing.Size(56, 16);
      this.txtThinkingTimeout.TabIndex = 11;
      this.txtThinkingTimeout.Text = "0";
      this.txtThinkingTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(296, 24);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(96, 16);
      this.label1.TabIndex = 12;
      this.label1.Text = "名前";
      this.label1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(392, 24);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(32, 16);
      this.label2.TabIndex = 13;
      this.label2.Text = "駒数";
      // 
      // label3
      // 
      this.label3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.label3.Location = new System.Drawing.Point(392, 96);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(24, 16);
      this.label3.TabIndex = 14;
      this.label3.Text = "秒";
      // 
      // Reversi
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(426, 283);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.label3,
                                                                  this.label2,
                                                                  this.label1,
                                                                  this.txtThinkingTimeout,
                                                                  this.label12,
                                                                  this.label10,
                                                                  this.label11,
                                                                  this.txtCount2,
                                                                  this.txtName2,
                                                                  this.txtCount1,
                                                                  this.txtName1,
                                                                  this.History,
                                                                  this.panel1});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Menu = this.mainMenu1;
      this.Name = "Reversi";
      this.Text = "AI リバーシ";
      this.Closing += new System.ComponentModel.CancelEventHandler(this.Reversi_Closing);
      this.Load += new System.EventHandler(this.Reversi_Load);
      this.MenuStart += new System.EventHandler(this.Reversi_MenuStart);
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// アプリケーションのメイン エントリ ポイントです。
    /// </summary>
    [STAThread]
    static void Main() 
    {
      Application.Run(new Reversi());
		}

    private void Reversi_Load(object sender, System.EventArgs e)
    {

      // コンポーネント初期化
      board = new Board(this);
      // Created here rather than in the constructor; panel1_Paint and playerTurn read both board
      // and setting.
      setting = new Setting();

      // タイマ間隔設定
      ThinkingTimer.Interval = 1000;
      txtThinkingTimeout.Text = setting.timeout.ToString();
    }

    private void ExitMenu_Click(object sender, System.EventArgs e)
    {
      Form.ActiveForm.Close();
    }

    /// <summary>
    /// 新しいゲームの開始
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void NewGameMenu_Click(object sender, System.EventArgs e)
    {
      // Stops the countdown and discards DLLCaller instances before the players array is replaced
      // by PlayerSelect.
      ThinkingTimer.Enabled = false;
      ThinkingTimer.Stop();
      DLLCaller.DeleteInstance();
      PlayerSelect(sender, e);
      // PlayerSelect sets players to null when the dialog left a seat empty, so no game starts.
      if (players == null || players[0] == null || players[1] == null)
        return;
      GameStart();
      return;
    }

    private void GameStart()
    {
      board.InitBoard();
      Refresh();
      this.History.Items.Clear();
      // A player that declares no Name attribute inherits Player's "untitled".
      this.txtName1.Text = players[0].GetAttribute(typeof(ReversiPlayer.NameAttribute));
      this.txtName2.Text = players[1].GetAttribute(typeof(ReversiPlayer.NameAttribute));
      // The opening counts are written directly here rather than read from the board.
      this.txtCount1.Text = "2";
      this.txtCount2.Text = "2";
      // Black, index 0, always moves first.
      this.turn = 0;
      playerTurn();
    }

    private void EndGame()
    {
      int count1 = board.PieceCount(Board.BLACK_PIECE);
      int count2 = board.PieceCount(Board.WHITE_PIECE);

      // The message starts with black's and then white's count, e.g. 40 and 24 give
      // "(40-24)黒の勝ち!!", and equal counts give a draw.
      String message = "(" + count1 + "-" + count2 + ")";

      if (count1 < count2)
      {
        message += "白の勝ち!!";
      }
      else if (count1 > count2)
      {
        message += "黒の勝ち!!";
      }
      else
      {
        message += "ドロー!!";
      }

      ThinkingTimer.Enabled = false;
      ThinkingTimer.Stop();
      
      // Cleared before the message box, so ticks and clicks that arrive while it is open return at
      // once.
      players = null;
      MessageBox.Show(message, "AI リバーシ",
        MessageBoxButtons.OK, MessageBoxIcon.Information,
        MessageBoxDefaultButton.Button1, 0);

      // 終了時にインスタンスを削除
      DLLCaller.DeleteInstance();
      
      txtName1.BackColor = Color.GhostWhite;
      txtName2.BackColor = Color.GhostWhite;

      label10.BackColor = Color.GhostWhite;
      label11.BackColor = Color.GhostWhite;

      txtCount1.BackColor = Color.GhostWhite;
      txtCount2.BackColor = Color.GhostWhite;
    }

    /// <summary>
    /// 次のターンの取得
    /// </summary>
    /// <returns>次のターンの値</returns>
    private int GetNextTurn()
    {
      // Checks whether the opponent must pass. If both sides must pass, the game ends. If only the
      // opponent must pass, the same side moves again: after black (turn 0) moves and white cannot
      // reply, "白 パス" is logged and 0 is returned.
      if (players[1 - this.turn].CheckPass())
      {
        if (players[this.turn].CheckPass())
        {
          EndGame();
          return 2;
        }
        else
        {
          passMessage = true;
          if (this.turn == 1)
          {
            AddHistory("黒 パス");
            if(setting.passConfirm) MessageBox.Show("黒 パス", "AI リバーシ",
              MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
          else
          {
            AddHistory("白 パス");
            if (setting.passConfirm) MessageBox.Show("白 パス", "AI リバーシ",
              MessageBoxButtons.OK, MessageBoxIcon.Information);
          }
          passMessage = false;
          return this.turn;
        }
      }
      else
      {
        return 1 - this.turn;
      }
    }

    /// <summary>
    /// 石を置いたときのイベント
    /// </summary>
    public void putPieceEvent()
    {
      txtCount1.Text = board.PieceCount(Board.BLACK_PIECE).ToString();
      txtCount2.Text = board.PieceCount(Board.WHITE_PIECE).ToString();
      Refresh();

      // Counts and redraw come first, so the board is current before the next player is asked to
      // move.
      turn = GetNextTurn();
      if (turn != 2)
      {
        playerTurn();
      }
    }

    /// <summary>
    /// playerターン
    /// </summary>
    private void playerTurn()
    {
      if (this.turn == 0)
      {
        txtName1.BackColor = Color.Blue;
        txtName2.BackColor = Color.GhostWhite;

        label11.BackColor = Color.Blue;
        label10.BackColor = Color.GhostWhite;

        txtCount1.BackColor = Color.Blue;
        txtCount2.BackColor = Color.GhostWhite;
      }
      if (this.turn == 1)
      {
        txtName1.BackColor = Color.GhostWhite;
        txtName2.BackColor = Color.Blue;

        label10.BackColor = Color.Blue;
        label11.BackColor = Color.GhostWhite;

        txtCount1.BackColor = Color.GhostWhite;
        txtCount2.BackColor = Color.Blue;
      }

      // Each turn gets the full timeout again; the label text itself holds the remaining seconds
      // that ThinkingTimer_Tick counts down.
      txtThinkingTimeout.Text = setting.timeout.ToString();
      ThinkingTimer.Start();
      ThinkingTimer.Enabled = true;
      Object[] thinkingParam = {this.players[turn], this.board};
      DLLCaller caller = DLLCaller.GetInstance(0);
      // THINK receives the current player and the board.
      caller.Call((int)DLLMethod.THINK, thinkingParam, new Object[2]);
    }

    /// <summary>
    /// 違反手イベント
    /// </summary>
    public void ViolationEvent()
    {
      ThinkingTimer.Enabled = false;
      ThinkingTimer.Stop();

      MessageBox.Show(players[turn].GetAttribute(typeof(ReversiPlayer.NameAttribute)) + "はルール違反です。", "AIリバーシ",
        MessageBoxButtons.OK, MessageBoxIcon.Warning,
        MessageBoxDefaultButton.Button1, 0);
      // The opponent of the side that broke the rules is declared the winner.
      GameOverWithError(players[1 - turn], players[turn]);
      players = null;
     }

    /// <summary>
    /// ボード描画
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      int width = MATH_SIZE;
      int height = MATH_SIZE;

      Brush diamond = Brushes.White;
      Brush black = Brushes.White;
      Brush white = Brushes.White;

      // Only boardColor values 1 to 3 change the background; any other value leaves it white.
      if (setting.boardColor == 1)
      {
        diamond = Brushes.Aquamarine;
      }
      if (setting.boardColor == 2)
      {
        diamond = Brushes.Green;
      }
      if (setting.boardColor == 3)
      {
        diamond = Brushes.Gray;
      }
      black = Brushes.Black;
      white = Brushes.White;

      // Draws through a Graphics object obtained from panel1 and disposes it at the end, not
      // through e.Graphics.
      Graphics gr = panel1.CreateGraphics();

      // The background is 8*30+3 = 243 pixels square, covering the grid lines and the panel's
      // edge.
      gr.FillRectangle(diamond, 0, 0, width*8+3, height*8+3);

      // Nine vertical lines at x = 0, 30, …, 240; the loop below draws the matching horizontal
      // lines.
      for (int i = 1; i <= 9; i++)
      {
        gr.DrawLine(Pens.Black, new Point((i - 1) * width, 0), new Point((i - 1) * width, height * 8));
      }
      for (int i = 1; i <= 9; i++)
      {
        gr.DrawLine(Pens.Black, new Point(0, (i - 1) * height), new Point(height * 8, (i - 1) * height));
      }

      // i is the column (x) and j is the row (y), the same mapping panel1_MouseDown uses. Each
      // piece is inset by one pixel, giving a 28-pixel disc.
      for (int i = 1; i <= 8; i++)
      {
        for (int j = 1; j <= 8; j++)
        {
          MathPoint point = new MathPoint(i, j);
          if (board.GetMathState(point) == Board.BLACK_PIECE)
          {
            gr.FillEllipse(black, (i - 1) * width + 1, (j - 1) * height + 1, width - 2, height - 2);
          }
          if (board.GetMathState(point) == Board.WHITE_PIECE)
          {
            gr.FillEllipse(white, (i - 1) * width + 1, (j - 1) * height + 1, width - 2, height - 2);
          }
        }
      }
      gr.Dispose();
    }

    private void panel1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (players == null)
      {
        return;
      }
      // Turns pixels into 1-based squares; for example, e.X = 95 gives 95/30 + 1 = 4. A click at x
      // = 240 gives 9 and is rejected below.
      int x = e.X / MATH_SIZE + 1;
      int y = e.Y / MATH_SIZE + 1;

      if (x < 1 | x > 8 | y < 1 | y > 8)
      {
        return;// 範囲外
      }

      DLLCaller caller = DLLCaller.GetInstance(1);
      // A click is dropped while IsThreadAlive reports true for this caller.
      if (caller.IsThreadAlive()) return;

      Object[] arg = {this.players[turn], x, y};

      caller.ResetThread();
      caller.Call((int)DLLMethod.PUT, arg, new Object[2]);
      return;
    }

    /// <summary>
    /// 履歴情報に追加
    /// </summary>
    /// <param name="txt"></param>
    public void AddHistory(String txt)
    {
      // Entries are numbered from 1, e.g. the third entry reads "3:白 パス"; selecting the newest
      // entry keeps it in view.
      History.Items.Add(History.Items.Count + 1 + ":" + txt);
      History.SelectedIndex = History.Items.Count - 1;
    }

    private void menuItem3_Click(object sender, System.EventArgs e)
    {
      About about = new About();
      about.Show();
    }

    private void Reversi_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // 終了時にインスタンスを削除
      DLLCaller.DeleteInstance();
    }

    /// <summary>
    /// プレイヤーの選択
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PlayerSelect(object sender, System.EventArgs e)
    {
      this.players = new ReversiPlayer.Player[2];
      PlayerLoader loader = new PlayerLoader(this.players, this.board, this, this.setting);
      loader.ShowDialog();
      if (players[0] == null || players[1] == null)
        this.players = null;
    }

    /// <summary>
    /// タイマイベント
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ThinkingTimer_Tick(object sender, System.EventArgs e)
    {
      if (players == null)
        return;

      // パスメッセージのとき
      if (passMessage) return;

      // The remaining time is read back from the label; with 30 shown, this tick displays 29.
      int timeout = int.Parse(txtThinkingTimeout.Text);
      timeout--;

      txtThinkingTimeout.Text = timeout.ToString();
      // Reaching zero forfeits the game for the side to move, the same way as a rule violation.
      if (timeout <= 0)
      {
        // タイムアウト
        ThinkingTimer.Enabled = false;
        ThinkingTimer.Stop();
        String playerName = players[turn].GetAttribute(typeof(ReversiPlayer.NameAttribute));
        MessageBox.Show(playerName + "はタイムオーバーです。", "AI リバーシ",
                                   MessageBoxButtons.OK, MessageBoxIcon.Information,
                                   MessageBoxDefaultButton.Button1, 0);
        GameOverWithError(players[1 - turn], players[turn]);
        players = null;
      }
      else
      {
        // Sends the player's remaining seconds with a TIMER request on every tick that does not
        // end the game.
        Object[] arguments = {this.players[turn], timeout, null};

        DLLCaller caller = DLLCaller.GetInstance(2);
        caller.ResetThread();
        caller.Call((int)DLLMethod.TIMER, arguments, new Object[2]);
      }
    }

    /// <summary>
    /// エラー終了処理
    /// </summary>
    private void GameOverWithError(ReversiPlayer.Player winner, ReversiPlayer.Player loser)
    {
      ThinkingTimer.Enabled = false;
      ThinkingTimer.Stop();
      // DLLCaller instances are deleted before the winner's message box appears.
      DLLCaller.DeleteInstance(); // インスタンス削除

      String winnerName = winner.GetAttribute(typeof(ReversiPlayer.NameAttribute));

      MessageBox.Show(winnerName + "の勝ちです。", "AI リバーシ",
        MessageBoxButtons.OK, MessageBoxIcon.Information,
        MessageBoxDefaultButton.Button1, 0);

      txtName1.BackColor = Color.GhostWhite;
      txtName2.BackColor = Color.GhostWhite;

      label10.BackColor = Color.GhostWhite;
      label11.BackColor = Color.GhostWhite;

      txtCount1.BackColor = Color.GhostWhite;
      txtCount2.BackColor = Color.GhostWhite;
    }
    /// <summary>
    /// 設定をクリックしたとき
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void menuItem4_Click(object sender, System.EventArgs e)
    {
      // Config receives setting by reference; afterwards the countdown label is refreshed with the
      // timeout, which may have changed.
      Config config = new Config(ref this.setting);
      config.ShowDialog();
      txtThinkingTimeout.Text = setting.timeout.ToString();
    }

    /// <summary>
    /// (現在未使用)
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void History_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      
    }

    private void History_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      
    }

    private void menuItem1_Click(object sender, System.EventArgs e)
    {
    
    }

    private void Reversi_MenuStart(object sender, System.EventArgs e)
    {
      // Settings can be changed only when no game is in progress, i.e. when players is null or has
      // an empty seat; this runs when the menu opens.
      if (players == null || players[0] == null || players[1] == null)
        menuItem4.Enabled = true;
      else
        menuItem4.Enabled = false;
    }
  }
}
