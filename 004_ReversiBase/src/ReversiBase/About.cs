/*
 * Shows a fixed-size dialog with the program title and version text; the OK button's click handler
 * closes it, and the dialog keeps no other state.
 */
namespace ReversiBase
{
  /// <summary>
  /// バージョン情報
  /// </summary>
  public class About : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Button OK;

    public About()
    {
      InitializeComponent();
    }

    #region Windows フォーム デザイナで生成されたコード

    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.OK = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.Location = new System.Drawing.Point(16, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(160, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "AI リバーシ";
      // 
      // label2
      // 
      this.label2.Location = new System.Drawing.Point(16, 40);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(160, 16);
      this.label2.TabIndex = 1;
      this.label2.Text = "バージョン 1.2";
      // 
      // OK
      // 
      this.OK.Location = new System.Drawing.Point(64, 72);
      this.OK.Name = "OK";
      this.OK.Size = new System.Drawing.Size(64, 24);
      this.OK.TabIndex = 2;
      this.OK.Text = "OK";
      this.OK.Click += new System.EventHandler(this.OK_Click);
      // 
      // About
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
      this.ClientSize = new System.Drawing.Size(192, 108);
      this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                  this.OK,
                                                                  this.label2,
                                                                  this.label1});
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Name = "About";
      this.Text = "バージョン情報";
      this.ResumeLayout(false);
    }
    #endregion

    private void OK_Click(object sender, System.EventArgs e)
    {
      Close();
    }
  }
}
