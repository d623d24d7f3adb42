/*
 * Shows a fixed, read-only list of the % tokens that naming rules accept, in a dialog whose only
 * button closes it.
 */
using System;
using System.Windows.Forms;

namespace Picmv2
{
	// 命名法の説明
	public class namingHelpForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBox_help;
		private System.Windows.Forms.Button button_close;

		public namingHelpForm()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.textBox_help = new System.Windows.Forms.TextBox();
			this.button_close = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// textBox_help
			//
			this.textBox_help.Location = new System.Drawing.Point( 12, 12 );
			this.textBox_help.Multiline = true;
			this.textBox_help.Name = "textBox_help";
			this.textBox_help.ReadOnly = true;
			this.textBox_help.Size = new System.Drawing.Size( 268, 170 );
			this.textBox_help.TabIndex = 1;
			this.textBox_help.Text = "%Y\t4桁の年号\r\n%y\t2桁の年号\r\n%m\t月\r\n%d\t日\r\n%H\t時\r\n%M\t分\r\n%S\t秒\r\n"
				+ "%w\t曜日 (Mon など 3 文字)\r\n%o\t元のファイル名 (拡張子を除く)\r\n";
			//
			// button_close
			//
			this.button_close.Location = new System.Drawing.Point( 205, 190 );
			this.button_close.Name = "button_close";
			this.button_close.Size = new System.Drawing.Size( 75, 23 );
			this.button_close.TabIndex = 0;
			this.button_close.Text = "閉じる";
			this.button_close.UseVisualStyleBackColor = true;
			this.button_close.Click += new System.EventHandler( this.button_close_Click );
			//
			// namingHelpForm
			//
			this.ClientSize = new System.Drawing.Size( 292, 225 );
			this.Controls.Add( this.textBox_help );
			this.Controls.Add( this.button_close );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "namingHelpForm";
			this.Text = "命名法";
			this.ResumeLayout( false );
			this.PerformLayout();
		}

		private void button_close_Click( object sender, System.EventArgs e )
		{
			Close();
		}
	}
}
