/*
 * Edits a Setting in a dialog. The constructor copies its timeout, pass-confirm flag and board
 * colour into the controls. OK copies them back and calls WriteRegistry, while Cancel closes
 * without touching the Setting. The Register button passes the typed password to UserRegist and
 * reports the outcome in a message box, independent of OK or Cancel.
 */
using System.Windows.Forms;

namespace ReversiBase
{
  /// <summary>
  /// 設定とユーザー登録
  /// </summary>
  public class Config : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.NumericUpDown numTimeout;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox chkPassConfirm;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox cmbBoardColor;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox txtPassword;
    private System.Windows.Forms.Button Regist;
    private System.Windows.Forms.Button OK;
    private System.Windows.Forms.Button Cancel;
    private Setting setting;

    public Config(ref Setting setting)
    {
      InitializeComponent();
      this.setting = setting;

      // numTimeout only accepts 1 to 999, so a stored timeout outside that range makes this
      // assignment throw.
      numTimeout.Value = setting.timeout;
      chkPassConfirm.Checked = setting.passConfirm;
      // 盤の色は 1 から始まる
      cmbBoardColor.SelectedIndex = setting.boardColor - 1;
    }

    #region Windows フォーム デザイナで生成されたコード

    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.numTimeout = new System.Windows.Forms.NumericUpDown();
      this.label2 = new System.Windows.Forms.Label();
      this.chkPassConfirm = new System.Windows.Forms.CheckBox();
      this.label3 = new System.Windows.Forms.Label();
      this.cmbBoardColor = new System.Windows.Forms.ComboBox();
      this.label4 = new System.Windows.Forms.Label();
      this.txtPassword = new System.Windows.Forms.TextBox();
      this.Regist = new System.Windows.Forms.Button();
      this.OK = new System.Windows.Forms.Button();
      this.Cancel = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(16, 19);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(72, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "残り時間";
      // 
      // numTimeout
      // 
      this.numTimeout.Location = new System.Drawing.Point(88, 16);
      this.numTimeout.Maximum = new decimal(new int[] {999, 0, 0, 0});
      this.numTimeout.Minimum = new decimal(new int[] {1, 0, 0, 0});
      this.numTimeout.Name = "numTimeout";
      this.numTimeout.Size = new System.Drawing.Size(56, 19);
      this.numTimeout.TabIndex = 1;
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(152, 19);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(24, 16);
      this.label2.TabIndex = 2;
      this.label2.Text = "秒";
      // 
      // chkPassConfirm
      // 
      this.chkPassConfirm.Location = new System.Drawing.Point(16, 48);
      this.chkPassConfirm.Name = "chkPassConfirm";
      this.chkPassConfirm.Size = new System.Drawing.Size(200, 16);
      this.chkPassConfirm.TabIndex = 3;
      this.chkPassConfirm.Text = "パスを確認する";
      // 
      // label3
      // 
      this.label3.Location = new System.Drawing.Point(16, 80);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(72, 16);
      this.label3.TabIndex = 4;
      this.label3.Text = "盤の色";
      // 
      // cmbBoardColor
      // 
      this.cmbBoardColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.cmbBoardColor.Items.AddRange(new object[] {
                                                       "アクアマリン",
                                                       "緑",
                                                       "灰色"});
      this.cmbBoardColor.Location = new System.Drawing.Point(88, 77);
      this.cmbBoardColor.Name = "cmbBoardColor";
      this.cmbBoardColor.Size = new System.Drawing.Size(120, 20);
      this.cmbBoardColor.TabIndex = 5;
      // 
      // label4
      // 
      this.label4.Location = new System.Drawing.Point(16, 115);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(72, 16);
      this.label4.TabIndex = 6;
      this.label4.Text = "パスワード";
      // 
      // txtPassword
      // 
      this.txtPassword.Location = new System.Drawing.Point(88, 112);
      this.txtPassword.Name = "txtPassword";
      this.txtPassword.PasswordChar = '*';
      this.txtPassword.Size = new System.Drawing.Size(120, 19);
      this.txtPassword.TabIndex = 7;
      // 
      // Regist
      // 
      this.Regist.Location = new System.Drawing.Point(216, 110);
      this.Regist.Name = "Regist";
      this.Regist.Size = new System.Drawing.Size(56, 24);
      this.Regist.TabIndex = 8;
      this.Regist.Text = "登録";
      this.Regist.Click += new System.EventHandler(this.Regist_Click);
      // 
      // OK
      // 
      this.OK.Location = new System.Drawing.Point(120, 152);
      this.OK.Name = "OK";
      this.OK.Size = new System.Drawing.Size(72, 24);
      this.OK.TabIndex = 9;
      this.OK.Text = "OK";
      this.OK.Click += new System.EventHandler(this.OK_Click);
      // 
      // Cancel
      // 
      this.Cancel.Location = new System.Drawing.Point(200, 152);
      this.Cancel.Name = "Cancel";
      this.Cancel.Size = new System.Drawing.Size(72, 24);
      this.Cancel.TabIndex = 10;
      this.Cancel.Text = "キャンセル";
      this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
      // 
      // Config
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(288, 192);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.Cancel,
                                                                  this.OK,
                                                                  this.Regist,
                                                                  this.txtPassword,
                                                                  this.label4,
                                                                  this.cmbBoardColor,
                                                                  this.label3,
                                                                  this.chkPassConfirm,
                                                                  this.label2,
                                                                  this.numTimeout,
                                                                  this.label1});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "Config";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "設定";
      ((System.ComponentModel.ISupportInitialize)(this.numTimeout)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// ユーザー登録
    /// </summary>
    private void Regist_Click(object sender, System.EventArgs e)
    {
      // UserRegist alone decides the outcome; registering neither closes the dialog nor saves the
      // other fields.
      if (setting.UserRegist(txtPassword.Text))
      {
        MessageBox.Show("登録しました。", "AI リバーシ",
          MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      else
      {
        MessageBox.Show("パスワードが違います。", "AI リバーシ",
          MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    private void OK_Click(object sender, System.EventArgs e)
    {
      setting.timeout = (int)numTimeout.Value;
      setting.passConfirm = chkPassConfirm.Checked;
      // The reverse of the constructor's mapping: list index 0..2 becomes boardColor 1..3, so the
      // third entry (index 2) is saved as 3.
      setting.boardColor = cmbBoardColor.SelectedIndex + 1;
      // The registry is written only on OK; Cancel leaves both the Setting and the stored values
      // unchanged.
      setting.WriteRegistry();
      Close();
    }

    private void Cancel_Click(object sender, System.EventArgs e)
    {
      Close();
    }
  }
}
