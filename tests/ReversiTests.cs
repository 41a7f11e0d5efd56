/*
 * Drives the Reversi main window end to end under xUnit and checks Board rules and computer
 * players directly. Session sets a Windows Forms synchronization context, shows the form and polls
 * open windows on a 50 ms timer. Message boxes are recorded and closed, and every other newly
 * visible window is handed once to the current Answer action. Tests pump messages through Until,
 * which fails at a deadline instead of hanging. They reach Reversi's private fields and handlers
 * by reflection. Answer has to be set before the menu command whose dialog it should handle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ReversiPlayer;
using Xunit;

namespace ReversiBase.Tests
{
  /// <summary>
  /// A player that always answers a square it may not take.
  /// </summary>
  [Name("Cheat")]
  public class Cheat : Player
  {
    /// <summary>
    /// On the starting board, (1,1) closes no line, so this move is always refused.
    /// </summary>
    public override MathPoint Thinking(Board virtualBoard)
    {
      return new MathPoint(1, 1);
    }
  }

  /// <summary>
  /// The main window as the program runs it. A timer answers each window that opens once, outside
  /// the tick; a message box is closed and its text kept (msgbox_text is Mono's field for it).
  /// </summary>
  class Session : IDisposable
  {
    public readonly Reversi Form;
    public readonly List<string> Messages = new List<string>();
    /// <summary>
    /// The default answer just closes the window; tests that must fill in a dialog replace it
    /// before issuing the menu command.
    /// </summary>
    public Action<Form> Answer = f => f.Close();
    /// <summary>
    /// Ensures each window is answered once, even though a modal dialog stays open across several
    /// ticks until Answer closes it.
    /// </summary>
    private readonly HashSet<Form> answered = new HashSet<Form>();
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();

    public Session()
    {
      // Set before the form exists so DLLCaller.Call captures it and posts moves back to this
      // thread, where Until's DoEvents runs them.
      SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
      Form = new Reversi();
      Form.Show();
      timer.Interval = 50;
      timer.Tick += delegate
      {
        // Copied to an array because closing a form changes OpenForms during the loop.
        foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
        {
          // GetField returns null for every form except a message box, which sends other forms to
          // the Answer branch.
          FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
          if (text != null)
          {
            Messages.Add((string)text.GetValue(f));
            f.Close();
          }
          else if (f != Form && f.Visible && answered.Add(f))
            f.BeginInvoke(Answer, f);
        }
      };
      timer.Start();
    }

    public object this[string field]
    {
      // Reads any private instance field of the form by name; a misspelt name makes GetField
      // return null and this line throw NullReferenceException.
      get { return typeof(Reversi).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
    }

    public Board Board { get { return (Board)this["board"]; } }

    public Setting Setting { get { return (Setting)this["setting"]; } }

    public string Text(string control)
    {
      return ((Control)this[control]).Text;
    }

    public string[] History
    {
      get { return ((ListBox)this["History"]).Items.Cast<string>().ToArray(); }
    }

    /// <summary>
    /// ゲーム → 新しいゲーム, choosing the two players by their text in the dialog.
    /// </summary>
    public void NewGame(string black, string white, string button = "OK")
    {
      // Each SelectedItem must equal a listed label exactly; a null text, as one test passes,
      // leaves that seat unselected.
      Answer = f =>
      {
        ((ComboBox)f.Controls["cmbPlayer1"]).SelectedItem = black;
        ((ComboBox)f.Controls["cmbPlayer2"]).SelectedItem = white;
        ((Button)f.Controls[button]).PerformClick();
      };
      // Game menu, first item: the new-game dialog.
      Menu(0, 0);
    }

    public void Menu(int menu, int item)
    {
      Form.Menu.MenuItems[menu].MenuItems[item].PerformClick();
      // answered is never cleared, so after a session's first dialog only the count of open forms
      // keeps this wait going.
      Until(() => answered.Count > 0 && Application.OpenForms.Count == 1);
    }

    /// <summary>
    /// Seats the built-in player on both sides, without starting a game, and empties the board.
    /// </summary>
    public void SeatOnEmptyBoard()
    {
      Player[] players = new Player[2];
      for (int i = 0; i < 2; i++)
      {
        // The built-in computer from the program's own assembly; seat i gets piece type i + 1.
        players[i] = (Player)Activator.CreateInstance(typeof(Reversi).Assembly.GetType("ReversiPlayer.SampleCom3"));
        players[i].Init(Board, i + 1, Form);
      }
      // Replacing the private players array seats both computers without the new-game dialog, so
      // no turn is requested until the board changes.
      typeof(Reversi).GetField("players", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Form, players);
      // All 64 squares are set, including the four starting pieces.
      for (int x = 1; x <= 8; x++)
        for (int y = 1; y <= 8; y++)
          Board.SetMathState(new MathPoint(x, y), Board.NONE_PIECE);
    }

    /// <summary>
    /// A mouse press on square (x, y) of the board.
    /// </summary>
    public void Click(int x, int y)
    {
      // A square becomes a pixel 15 short of the next multiple of 30 on each axis, so (3, 4) is
      // sent as (75, 105).
      typeof(Reversi).GetMethod("panel1_MouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
        .Invoke(Form, new object[] { this["panel1"], new MouseEventArgs(MouseButtons.Left, 1, x * 30 - 15, y * 30 - 15, 0) });
    }

    /// <summary>
    /// Pumping with DoEvents is what lets the timer, posted moves and modal dialogs run while a
    /// test waits; the default limit is 60 seconds.
    /// </summary>
    public void Until(Func<bool> done, int seconds = 60)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (!done())
      {
        Assert.True(DateTime.Now < end, "timed out");
        Application.DoEvents();
        Thread.Sleep(5);
      }
    }

    public void Wait(int milliseconds)
    {
      DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
      // A fixed pause that still pumps messages, unlike Thread.Sleep alone.
      Until(() => DateTime.Now > end);
    }

    public void Dispose()
    {
      // The timer stops first so no tick answers windows while the form is closing.
      timer.Dispose();
      Form.Close();
    }
  }

  public class ReversiTests
  {
    /// <summary>
    /// Labels as PlayerLoader builds them: the player's name, then the file it was found in.
    /// </summary>
    const string Man = "untitled (002_ReversiPlayer.dll)";
    const string SampleCom2 = "SampleCom2 (005_ReversiPlayer.dll)";
    const string SampleCom3 = "SampleCom3 (001_ReversiPlayer.dll)";
    const string BuiltIn = "SampleCom3 (ReversiBase.exe)";

    [Fact]
    public void MainWindowShowsTheStartingBoardMenusAndLabels()
    {
      using (Session s = new Session())
      {
        Assert.Equal(new[] { "ゲーム", "ヘルプ" }, s.Form.Menu.MenuItems.Cast<MenuItem>().Select(m => m.Text));
        Assert.Equal(new[] { "名前", "駒数", "残り時間" }, new[] { "label1", "label2", "label12" }.Select(s.Text));
        // Starting position: white on (4,4) and black on (5,4), two pieces each.
        Assert.Equal(Board.WHITE_PIECE, s.Board.GetMathState(new MathPoint(4, 4)));
        Assert.Equal(Board.BLACK_PIECE, s.Board.GetMathState(new MathPoint(5, 4)));
        Assert.Equal(2, s.Board.PieceCount(Board.BLACK_PIECE));
        Assert.Equal(2, s.Board.PieceCount(Board.WHITE_PIECE));
      }
    }

    [Fact]
    public void NewGameListsEveryPlayerAndSeatsTheChosenTwo()
    {
      using (Session s = new Session())
      {
        string[] listed = null;
        s.Answer = f =>
        {
          listed = ((ComboBox)f.Controls["cmbPlayer1"]).Items.Cast<string>().ToArray();
          f.Close();
        };
        s.Menu(0, 0);
        // All four known labels must be in the list; further entries are allowed.
        Assert.Subset(new HashSet<string>(listed), new HashSet<string> { Man, SampleCom2, SampleCom3, BuiltIn });

        s.NewGame(Man, Man);
        Assert.Equal(new[] { "untitled", "untitled" }, new[] { s.Text("txtName1"), s.Text("txtName2") });
        Player[] players = (Player[])s["players"];
        // Choosing the same entry twice still gives two separate instances.
        Assert.NotSame(players[0], players[1]);
        Assert.Equal(new[] { Board.BLACK_PIECE, Board.WHITE_PIECE }, players.Select(p => p.pieceType));
        Assert.Equal(new[] { "Example Team", "team@mail.example" }, new[] { typeof(AuthorAttribute), typeof(EmailAttribute) }.Select(t => new SampleCom2().GetAttribute(t)));

        // 設定 is disabled while a game is in progress.
        MenuItem game = s.Form.Menu.MenuItems[0];
        // Raises the Game menu's Popup event, as opening the menu would, before checking item 1.
        typeof(MenuItem).GetMethod("OnPopup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(game, new object[] { EventArgs.Empty });
        Assert.False(game.MenuItems[1].Enabled);
      }
    }

    /// <summary>
    /// Cancel, or OK with white unselected, must start nothing: no players, no name and no history.
    /// </summary>
    [Theory]
    [InlineData("Cancel", SampleCom2)]
    [InlineData("OK", null)]
    public void NoGameStartsWithoutBothSeats(string button, string white)
    {
      using (Session s = new Session())
      {
        s.NewGame(SampleCom2, white, button);
        // A fixed wait, because there is no event to wait for when nothing happens.
        s.Wait(500);
        Assert.Null(s["players"]);
        Assert.Equal("", s.Text("txtName1"));
        Assert.Empty(s.History);
      }
    }

    [Fact]
    public void ComputersPlayAGameToItsResult()
    {
      using (Session s = new Session())
      {
        // With pass confirmation off, the result is the only message box.
        s.Setting.passConfirm = false;
        s.NewGame(SampleCom2, SampleCom3);
        // The form drops its players array when the game ends.
        s.Until(() => s["players"] == null);

        int black = s.Board.PieceCount(Board.BLACK_PIECE), white = s.Board.PieceCount(Board.WHITE_PIECE);
        // For example, 40 black against 24 white must give "(40-24)黒の勝ち!!".
        string result = black > white ? "黒の勝ち!!" : black < white ? "白の勝ち!!" : "ドロー!!";
        Assert.Equal(new[] { "(" + black + "-" + white + ")" + result }, s.Messages);
        Assert.Equal(new[] { black.ToString(), white.ToString() }, new[] { s.Text("txtCount1"), s.Text("txtCount2") });
        Assert.Equal("1:黒 (", s.History[0].Substring(0, 5));
        // Each move adds one piece to the four starting ones, so 64 pieces mean 60 move lines;
        // pass lines do not match the pattern.
        Assert.Equal(black + white - 4, s.History.Count(h => Regex.IsMatch(h, @"^\d+:[黒白] \([1-8],[1-8]\)$")));
        Assert.False(DLLCaller.GetInstance(0).IsThreadAlive());
      }
    }

    [Theory]
    [InlineData("ReversiBase.exe", "ReversiPlayer.SampleCom3")]
    [InlineData("001_ReversiPlayer.dll", "ReversiPlayer.SampleCom3")]
    [InlineData("005_ReversiPlayer.dll", "ReversiPlayer.SampleCom2")]
    public void AComputerDoesNotChooseAMoveThatEndsTheGameLost(string file, string type)
    {
      // Black's (1,2) takes both white pieces nearby and ends the game 6-9; (2,1) plays on.
      Board board = new Board();
      for (int x = 1; x <= 8; x++)
        for (int y = 1; y <= 8; y++)
          board.SetMathState(new MathPoint(x, y), x >= 6 && y >= 6 ? Board.WHITE_PIECE : Board.NONE_PIECE);
      foreach (int[] p in new[] { new[] { 3, 2 }, new[] { 2, 3 }, new[] { 1, 4 } })
        board.SetMathState(new MathPoint(p[0], p[1]), Board.BLACK_PIECE);
      board.SetMathState(new MathPoint(2, 2), Board.WHITE_PIECE);
      board.SetMathState(new MathPoint(1, 3), Board.WHITE_PIECE);

      string dir = System.IO.Path.GetDirectoryName(typeof(Reversi).Assembly.Location);
      // Each computer is loaded straight from its file and asked for a move on this board, without
      // the form or DLLCaller.
      Player player = (Player)Activator.CreateInstance(Assembly.LoadFrom(System.IO.Path.Combine(dir, file)).GetType(type));
      player.Init(board, Board.BLACK_PIECE, null);
      MathPoint move = player.Thinking(board);
      Assert.Equal(new[] { 2, 1 }, new[] { move.x, move.y });
    }

    [Fact]
    public void ManPlaysALegalClickAndIgnoresAnIllegalOne()
    {
      using (Session s = new Session())
      {
        s.NewGame(Man, BuiltIn);
        // (1,1) closes no line on the starting board, so the click changes nothing.
        s.Click(1, 1);
        s.Wait(500);
        Assert.Empty(s.History);
        Assert.Equal(2, s.Board.PieceCount(Board.BLACK_PIECE));

        // (3,4) closes the line through white (4,4) to black (5,4), so it is legal; the computer
        // then answers as white.
        s.Click(3, 4);
        s.Until(() => s.History.Length == 2);
        Assert.Equal("1:黒 (3,4)", s.History[0]);
        Assert.StartsWith("2:白 (", s.History[1]);
        // A slot-0 call is still running here; the check after the using block shows that it has
        // ended once the session is disposed.
        Assert.True(DLLCaller.GetInstance(0).IsThreadAlive());
      }
      Assert.False(DLLCaller.GetInstance(0).IsThreadAlive());
    }

    [Fact]
    public void APlayerOutOfTimeLoses()
    {
      using (Session s = new Session())
      {
        // With a 1-second limit, the human seat (black) runs out before any click.
        s.Setting.timeout = 1;
        s.NewGame(Man, BuiltIn);
        s.Until(() => s["players"] == null, 10);
        Assert.Equal(new[] { "untitledはタイムオーバーです。", "SampleCom3の勝ちです。" }, s.Messages);
      }
    }

    [Fact]
    public void APlayerThatAnswersAnIllegalMoveLoses()
    {
      using (Session s = new Session())
      {
        // Cheat's first move, (1,1), is refused when placed, which raises ViolationEvent and ends
        // the game.
        s.NewGame("Cheat (Reversi.Tests.dll)", SampleCom2);
        s.Until(() => s["players"] == null, 10);
        Assert.Equal(new[] { "Cheatはルール違反です。", "SampleCom2の勝ちです。" }, s.Messages);
        // A refused move leaves its square empty.
        Assert.Equal(Board.NONE_PIECE, s.Board.GetMathState(new MathPoint(1, 1)));
      }
    }

    [Fact]
    public void APassIsShownAndRecordedAndTheSameSideMovesAgainUntilNeitherCan()
    {
      using (Session s = new Session())
      {
        s.Setting.passConfirm = true;
        s.SeatOnEmptyBoard();
        s.Board.SetMathState(new MathPoint(1, 1), Board.BLACK_PIECE);
        s.Board.SetMathState(new MathPoint(2, 1), Board.WHITE_PIECE);
        s.Board.SetMathState(new MathPoint(1, 8), Board.BLACK_PIECE);
        s.Board.SetMathState(new MathPoint(2, 8), Board.WHITE_PIECE);

        // Black's move leaves white without one; black's only move then takes white's last piece.
        s.Board.PlacePiece(new MathPoint(3, 1), Board.BLACK_PIECE);
        s.Until(() => s["players"] == null, 20);
        // Passes are numbered like moves, so black's second move is number 3.
        Assert.Equal(new[] { "1:黒 (3,1)", "2:白 パス", "3:黒 (3,8)" }, s.History);
        // With pass confirmation on, the pass appears as a message box before the result.
        Assert.Equal(new[] { "白 パス", "(6-0)黒の勝ち!!" }, s.Messages);
      }
    }

    [Theory]
    [InlineData(1, 2, "(1-2)白の勝ち!!")]
    [InlineData(2, 2, "(2-2)ドロー!!")]
    public void AGameThatNeitherSideCanContinueEndsWithItsResult(int black, int white, string result)
    {
      using (Session s = new Session())
      {
        s.SeatOnEmptyBoard();
        for (int x = 1; x <= black; x++) s.Board.SetMathState(new MathPoint(x, 1), Board.BLACK_PIECE);
        for (int x = 1; x <= white; x++) s.Board.SetMathState(new MathPoint(x, 8), Board.WHITE_PIECE);
        // Black on row 1 and white on row 8 never touch, so neither side can move and this single
        // check ends the game.
        s.Form.putPieceEvent();
        Assert.Equal(new[] { result }, s.Messages);
        Assert.Null(s["players"]);
      }
    }

    [Fact]
    public void APieceFlipsEveryClosedLineAndIsRefusedWhereItClosesNone()
    {
      Board board = new Board();
      // The four legal first moves for black.
      Assert.Equal(4, board.CanPlaceCount(Board.BLACK_PIECE));
      Assert.False(board.PlacePiece(new MathPoint(4, 4), Board.BLACK_PIECE));
      Assert.False(board.PlacePiece(new MathPoint(1, 1), Board.BLACK_PIECE));
      // Column 0 lies outside the 1 to 8 board.
      Assert.False(board.CanPlacePiece(new MathPoint(0, 4), Board.BLACK_PIECE));

      board.SetMathState(new MathPoint(6, 6), Board.BLACK_PIECE);
      board.SetMathState(new MathPoint(2, 3), Board.WHITE_PIECE);
      board.SetMathState(new MathPoint(1, 3), Board.BLACK_PIECE);
      board.SetMathState(new MathPoint(4, 3), Board.WHITE_PIECE);
      // The clone is checked last to show that PlacePiece leaves a copy unchanged.
      Board before = board.Clone();
      Assert.True(board.PlacePiece(new MathPoint(3, 3), Board.BLACK_PIECE));

      // The diagonal and the line to the left close; the line to the right ends on an empty square.
      foreach (int[] p in new[] { new[] { 3, 3 }, new[] { 4, 4 }, new[] { 5, 5 }, new[] { 2, 3 } })
        Assert.Equal(Board.BLACK_PIECE, board.GetMathState(new MathPoint(p[0], p[1])));
      Assert.Equal(Board.WHITE_PIECE, board.GetMathState(new MathPoint(4, 3)));
      Assert.Equal(Board.WHITE_PIECE, before.GetMathState(new MathPoint(4, 4)));
    }

    [Fact]
    public void SettingsOpenAsTheyAreAndAreSavedAndAWrongPasswordIsRefused()
    {
      // saved holds the values read at the start and is written back in finally, so the test
      // restores whatever was stored.
      Setting saved = new Setting();
      try
      {
        decimal shown = 0;
        using (Session s = new Session())
        {
          s.Answer = f =>
          {
            NumericUpDown timeout = (NumericUpDown)f.Controls["numTimeout"];
            shown = timeout.Value;
            timeout.Value = 7;
            ((CheckBox)f.Controls["chkPassConfirm"]).Checked = !saved.passConfirm;
            ((ComboBox)f.Controls["cmbBoardColor"]).SelectedIndex = 2;
            // A wrong password shows a warning, recorded in Messages, before OK saves.
            f.Controls["txtPassword"].Text = "wrong";
            ((Button)f.Controls["Regist"]).PerformClick();
            ((Button)f.Controls["OK"]).PerformClick();
          };
          s.Menu(0, 1);
          Assert.Equal(new[] { "パスワードが違います。" }, s.Messages);
          // The main window shows the new timeout as soon as the dialog closes.
          Assert.Equal("7", s.Text("txtThinkingTimeout"));
        }
        // A new Setting reads the values back, so they must have been stored by OK.
        Setting read = new Setting();
        Assert.Equal(saved.timeout, shown);
        // registState is unchanged because registration was refused.
        Assert.Equal(new object[] { 7, !saved.passConfirm, 3, saved.registState },
          new object[] { read.timeout, read.passConfirm, read.boardColor, read.registState });
      }
      finally
      {
        saved.WriteRegistry();
      }
    }

    [Fact]
    public void VersionOpensTheVersionWindow()
    {
      using (Session s = new Session())
      {
        string[] texts = null;
        s.Answer = f =>
        {
          // The texts of both labels and the OK button.
          texts = f.Controls.Cast<Control>().Select(c => c.Text).ToArray();
          ((Button)f.Controls["OK"]).PerformClick();
        };
        // Help menu, first item: the version window.
        s.Menu(1, 0);
        Assert.Contains("AI リバーシ", texts);
        Assert.Contains("バージョン 1.2", texts);
      }
    }
  }
}
