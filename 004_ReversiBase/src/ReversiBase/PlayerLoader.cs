/*
 * Builds a player-choice dialog from every concrete Player subclass in the running program and in
 * each .dll in its folder. AddPlayers records each type in playerTypes and adds the same label to
 * both combo boxes, so a combo index is also an index into playerTypes. On OK, each chosen entry
 * becomes a fresh instance, initialised with the shared board, its piece colour and the event
 * receiver, and is written into the caller's players array. Cancel leaves that array as it was.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace ReversiBase
{
  /// <summary>
  /// プレイヤーの選択。プログラム自身とそのフォルダの DLL にあるプレイヤーから選びます。
  /// </summary>
  public class PlayerLoader : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.ComboBox cmbPlayer1;
    private System.Windows.Forms.ComboBox cmbPlayer2;
    private System.Windows.Forms.Button OK;
    private System.Windows.Forms.Button Cancel;
    private ReversiPlayer.Player[] players;
    private Board board;
    private object eventReceiver;
    /// <summary>
    /// Parallel to both combo boxes' Items: entry i is the type listed at index i.
    /// </summary>
    private ArrayList playerTypes = new ArrayList();

    public PlayerLoader(ReversiPlayer.Player[] players, Board board, object eventReceiver, Setting setting)
    {
      InitializeComponent();
      this.players = players;
      this.board = board;
      this.eventReceiver = eventReceiver;

      Assembly program = Assembly.GetExecutingAssembly();
      // The program's own assembly is scanned first, so its players are listed before those of any
      // .dll.
      AddPlayers(program);
      foreach (String file in Directory.GetFiles(Path.GetDirectoryName(program.Location), "*.dll"))
      {
        AddPlayers(Assembly.LoadFrom(file));
      }
    }

    #region Windows フォーム デザイナで生成されたコード

    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.cmbPlayer1 = new System.Windows.Forms.ComboBox();
      this.cmbPlayer2 = new System.Windows.Forms.ComboBox();
      this.OK = new System.Windows.Forms.Button();
      this.Cancel = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(16, 19);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(24, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "黒";
      // 
      // cmbPlayer1
      // 
      this.cmbPlayer1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbPlayer1.Location = new System.Drawing.Point(40, 16);
      this.cmbPlayer1.Name = "cmbPlayer1";
      this.cmbPlayer1.Size = new System.Drawing.Size(224, 20);
      this.cmbPlayer1.TabIndex = 1;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(16, 51);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(24, 16);
      this.label2.TabIndex = 2;
      this.label2.Text = "白";
      // 
      // cmbPlayer2
      // 
      this.cmbPlayer2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbPlayer2.Location = new System.Drawing.Point(40, 48);
      this.cmbPlayer2.Name = "cmbPlayer2";
      this.cmbPlayer2.Size = new System.Drawing.Size(224, 20);
      this.cmbPlayer2.TabIndex = 3;
      // 
      // OK
      // 
      this.OK.Location = new System.Drawing.Point(112, 88);
      this.OK.Name = "OK";
      this.OK.Size = new System.Drawing.Size(72, 24);
      this.OK.TabIndex = 4;
      this.OK.Text = "OK";
      this.OK.Click += new System.EventHandler(this.OK_Click);
      // 
      // Cancel
      // 
      this.Cancel.Location = new System.Drawing.Point(192, 88);
      this.Cancel.Name = "Cancel";
      this.Cancel.Size = new System.Drawing.Size(72, 24);
      this.Cancel.TabIndex = 5;
      this.Cancel.Text = "キャンセル";
      this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
      // 
      // PlayerLoader
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(280, 128);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.Cancel,
                                                                  this.OK,
                                                                  this.cmbPlayer2,
                                                                  this.label2,
                                                                  this.cmbPlayer1,
                                                                  this.label1});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "PlayerLoader";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "プレイヤーの選択";
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// アセンブリにある Player の具象クラスを、名前とファイル名で一覧に加えます。
    /// </summary>
    private void AddPlayers(Assembly assembly)
    {
      foreach (Type type in assembly.GetTypes())
      {
        // Abstract classes are skipped because Activator.CreateInstance cannot create them.
        if (!type.IsSubclassOf(typeof(ReversiPlayer.Player)) || type.IsAbstract)
          continue;
        // This instance exists only to read its name attribute and is not kept; the type needs a
        // public parameterless constructor.
        ReversiPlayer.Player player = (ReversiPlayer.Player)Activator.CreateInstance(type);
        // The label is the name followed by the file, for example "SampleCom3 (ReversiBase.exe)"
        // for the built-in player.
        String text = player.GetAttribute(typeof(ReversiPlayer.NameAttribute)) + " (" + Path.GetFileName(assembly.Location) + ")";
        playerTypes.Add(type);
        cmbPlayer1.Items.Add(text);
        cmbPlayer2.Items.Add(text);
      }
    }

    /// <summary>
    /// 選ばれた席に新しいプレイヤーを置きます。選ばれていない席は null のままです。
    /// </summary>
    private void SetPlayer(int seat, System.Windows.Forms.ComboBox combo, int pieceType)
    {
      // Nothing chosen (index -1) leaves players[seat] as it was.
      if (combo.SelectedIndex < 0)
        return;
      // A new instance for each seat, so choosing the same entry for both seats still gives two
      // separate players.
      players[seat] = (ReversiPlayer.Player)Activator.CreateInstance((Type)playerTypes[combo.SelectedIndex]);
      players[seat].Init(board, pieceType, eventReceiver);
    }

    private void OK_Click(object sender, System.EventArgs e)
    {
      // Seat 0 plays black and seat 1 plays white.
      SetPlayer(0, cmbPlayer1, Board.BLACK_PIECE);
      SetPlayer(1, cmbPlayer2, Board.WHITE_PIECE);
      Close();
    }

    private void Cancel_Click(object sender, System.EventArgs e)
    {
      Close();
    }
  }
}
