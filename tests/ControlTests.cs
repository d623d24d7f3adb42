/*
 * Drives the main form as a user would, setting control properties or calling its private handlers
 * through TestFolder, then checks enabled states, the log, the pad swatch, the drive objects and
 * closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace Picmv2.Tests
{
	public class ControlTests
	{
		[Fact]
		public void RadioButtonsThumbnailBoxAndMethodEnableTheirControls()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				// Automatic detection is on at start, so its text box is enabled and the add
				// button is not; thumbnails start off, so the size boxes are disabled.
				Assert.True( t.Get<TextBox>( "textBox_autoDetect" ).Enabled );
				Assert.False( t.Get<Button>( "button_add" ).Enabled );
				Assert.False( t.Get<NumericUpDown>( "numericUpDown_width" ).Enabled );

				t.Get<RadioButton>( "radioButton_manualDetect" ).Checked = true;
				Assert.False( t.Get<TextBox>( "textBox_autoDetect" ).Enabled );
				Assert.True( t.Get<Button>( "button_add" ).Enabled );

				t.Get<CheckBox>( "checkBox_makeThumb" ).Checked = true;
				Assert.True( t.Get<NumericUpDown>( "numericUpDown_width" ).Enabled );
				Assert.False( t.Get<NumericUpDown>( "numericUpDown_height" ).Enabled );
				// Method 0 enables only the width box, method 1 only the height box.
				t.Get<ComboBox>( "comboBox_thumbMethod" ).SelectedIndex = 1;
				Assert.False( t.Get<NumericUpDown>( "numericUpDown_width" ).Enabled );
				Assert.True( t.Get<NumericUpDown>( "numericUpDown_height" ).Enabled );
			}
		}

		[Fact]
		public void EditingANamingRuleShowsASampleName()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				t.Get<TextBox>( "textBox_file" ).Text = "%Y_%o";
				// The sample comes from the current year and a sample file ABC001234.JPG: %o gives
				// the base name and the extension is kept.
				Assert.Contains( DateTime.Now.Year + "_ABC001234.JPG", t.Log );
			}
		}

		[Fact]
		public void ClearEmptiesTheInputFolderList()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				t.Call( "button_clear_Click", null, EventArgs.Empty );
				Assert.Equal( "", t.Get<TextBox>( "textBox_manualDetect" ).Text );
			}
		}

		[Fact]
		public void PadColourSwatchPaintsTheColour()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				t.Set( "padColor", Color.FromArgb( 10, 200, 30 ) );
				using( Bitmap bm = new Bitmap( 8, 8 ) )
				using( Graphics g = Graphics.FromImage( bm ) ) {
					t.Call( "pictureBox_padColor_Paint", null, new PaintEventArgs( g, new Rectangle( 0, 0, 8, 8 ) ) );
					// The centre pixel of the 8 by 8 bitmap must carry padColor after the handler
					// paints it.
					Assert.Equal( Color.FromArgb( 10, 200, 30 ).ToArgb(), bm.GetPixel( 4, 4 ).ToArgb() );
				}
			}
		}

		[Fact]
		public void PanelLoopDrivesTheDriveObjectsToTheirTargets()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				t.Get<RadioButton>( "radioButton_manualDetect" ).Checked = true;
				t.Get<TextBox>( "textBox_manualDetect" ).Text = "E:\\DCIM";
				// Index 4 is drive E, counting A as 0.
				PicmvForm.DriveObj e = t.Get<PicmvForm.RenderState>( "renderState" ).driveObj[4];
				Assert.True( e.bInsert );
				System.Threading.Thread.Sleep( 500 );
				// Nothing is called during the sleep, so the form's own loop must move the object
				// right of -3.
				Assert.True( e.pos.X > -3.0f );
			}
		}

		[Fact]
		public void ExitClosesTheMainWindow()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Form = new PicmvForm();
				t.Form.Show();
				t.Call( "exitToolStripMenuItem_Click", null, EventArgs.Empty );
				Assert.True( t.Form.IsDisposed );
			}
		}
	}
}
