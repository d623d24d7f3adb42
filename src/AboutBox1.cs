using System;
using System.Windows.Forms;

namespace Picmv2
{
	// Picmv.NET について
	public class AboutBox1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label_product;
		private System.Windows.Forms.Label label_version;
		private System.Windows.Forms.Label label_copyright;
		private System.Windows.Forms.Button button_ok;

		public AboutBox1()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The version text is read from the executing assembly at construction, so it follows the
		/// assembly version.
		/// </summary>
		private void InitializeComponent()
		{
			this.label_product = new System.Windows.Forms.Label();
			this.label_version = new System.Windows.Forms.Label();
			this.label_copyright = new System.Windows.Forms.Label();
			this.button_ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			// label_product
			//
			this.label_product.AutoSize = true;
			this.label_product.Location = new System.Drawing.Point( 12, 12 );
			this.label_product.Name = "label_product";
			this.label_product.Text = "Picmv.NET";
			//
			// label_version
			//
			this.label_version.AutoSize = true;
			this.label_version.Location = new System.Drawing.Point( 12, 36 );
			this.label_version.Name = "label_version";
			this.label_version.Text = "バージョン " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
			//
			// label_copyright
			//
			this.label_copyright.AutoSize = true;
			this.label_copyright.Location = new System.Drawing.Point( 12, 60 );
			this.label_copyright.Name = "label_copyright";
			this.label_copyright.Text = "copyright (c) Sample Author 2005,2006";
			//
			// button_ok
			//
			this.button_ok.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.button_ok.Location = new System.Drawing.Point( 205, 90 );
			this.button_ok.Name = "button_ok";
			this.button_ok.Size = new System.Drawing.Size( 75, 23 );
			this.button_ok.TabIndex = 0;
			this.button_ok.Text = "OK";
			this.button_ok.UseVisualStyleBackColor = true;
			//
			// AboutBox1
			//
			this.AcceptButton = this.button_ok;
			this.ClientSize = new System.Drawing.Size( 292, 125 );
			this.Controls.Add( this.label_product );
			this.Controls.Add( this.label_version );
			this.Controls.Add( this.label_copyright );
			this.Controls.Add( this.button_ok );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox1";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Picmv.NET について";
			this.ResumeLayout( false );
			this.PerformLayout();
		}
	}
}
