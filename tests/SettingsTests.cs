/*
 * Checks that the settings page survives a save and a fresh start, and that the ini reader and
 * writer keep each key in its own section and rewrite lines in place.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace Picmv2.Tests
{
	public class SettingsTests
	{
		[Fact]
		public void SavedSettingsComeBackAtTheNextStart()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				// Each box gets its own name plus _%d, so a value read back under the wrong key
				// shows up as a mismatch.
				string[] texts = { "textBox_extensions", "textBox_manualDetect", "textBox_folder", "textBox_folderT", "textBox_file", "textBox_fileT", "textBox_SN" };
				foreach( string name in texts ) {
					t.Get<TextBox>( name ).Text = name + "_%d";
				}
				string[] checks = { "checkBox_DCIM", "checkBox_deleteOrg", "checkBox_eject", "checkBox_makeThumb", "checkBox_rotate" };
				foreach( string name in checks ) {
					// Every box is toggled from its default; the checks after the restart imply
					// that only checkBox_eject starts on.
					t.Get<CheckBox>( name ).Checked = !t.Get<CheckBox>( name ).Checked;
				}
				t.Get<RadioButton>( "radioButton_manualDetect" ).Checked = true;
				t.Get<NumericUpDown>( "numericUpDown_width" ).Value = 200;
				t.Get<NumericUpDown>( "numericUpDown_height" ).Value = 150;
				t.Get<NumericUpDown>( "numericUpDown_JPEGQ" ).Value = 75;
				t.Get<NumericUpDown>( "numericUpDown_SN" ).Value = 5;
				t.Get<ComboBox>( "comboBox_SN" ).SelectedIndex = 2;
				t.Get<ComboBox>( "comboBox_case" ).SelectedIndex = 2;
				t.Get<ComboBox>( "comboBox_thumbMethod" ).SelectedIndex = 1;
				// padColor has no control, so it is set straight on the field.
				t.Set( "padColor", Color.FromArgb( 10, 20, 30 ) );
				t.Call( "button_saveOption_Click", null, EventArgs.Empty );

				// Start closes the first form and loads a new one, which has to read back what the
				// save wrote.
				t.Start();
				foreach( string name in texts ) {
					Assert.Equal( name + "_%d", t.Get<TextBox>( name ).Text );
				}
				Assert.True( t.Get<CheckBox>( "checkBox_DCIM" ).Checked );
				Assert.True( t.Get<CheckBox>( "checkBox_deleteOrg" ).Checked );
				Assert.False( t.Get<CheckBox>( "checkBox_eject" ).Checked );
				Assert.True( t.Get<CheckBox>( "checkBox_makeThumb" ).Checked );
				Assert.True( t.Get<CheckBox>( "checkBox_rotate" ).Checked );
				Assert.True( t.Get<RadioButton>( "radioButton_manualDetect" ).Checked );
				Assert.False( t.Get<RadioButton>( "radioButton_autoDetect" ).Checked );
				Assert.Equal( 200, t.Get<NumericUpDown>( "numericUpDown_width" ).Value );
				Assert.Equal( 150, t.Get<NumericUpDown>( "numericUpDown_height" ).Value );
				Assert.Equal( 75, t.Get<NumericUpDown>( "numericUpDown_JPEGQ" ).Value );
				Assert.Equal( 5, t.Get<NumericUpDown>( "numericUpDown_SN" ).Value );
				Assert.Equal( 2, t.Get<ComboBox>( "comboBox_SN" ).SelectedIndex );
				Assert.Equal( 2, t.Get<ComboBox>( "comboBox_case" ).SelectedIndex );
				Assert.Equal( 1, t.Get<ComboBox>( "comboBox_thumbMethod" ).SelectedIndex );
				// ToArgb is compared because Color equality also looks at how a colour was made,
				// not only its value.
				Assert.Equal( Color.FromArgb( 10, 20, 30 ).ToArgb(), t.Get<Color>( "padColor" ).ToArgb() );
			}
		}

		[Fact]
		public void IniFileKeysAreTakenFromTheirOwnSectionAndReplacedInPlace()
		{
			using( TestFolder t = new TestFolder() ) {
				// The relative name resolves inside the test folder; [Other] also has width and
				// file, which must not leak into [Picmv2].
				File.WriteAllLines( "Picmv2.ini", new string[] { "[Other]", "width=1", "file=other", "", "[Picmv2]", "file=a long value", "case=2", "" } );
				StringBuilder sb = new StringBuilder( 1024 );

				// width is missing from [Picmv2], so the default 128 comes back, not the 1 from
				// [Other].
				Assert.Equal( 128u, IniFileHandler.GetPrivateProfileInt( "Picmv2", "width", 128, "Picmv2.ini" ) );
				Assert.Equal( 2u, IniFileHandler.GetPrivateProfileInt( "Picmv2", "case", 0, "Picmv2.ini" ) );
				IniFileHandler.GetPrivateProfileString( "Picmv2", "file", "x", sb, (uint)sb.Capacity, "Picmv2.ini" );
				// A value containing spaces comes back whole.
				Assert.Equal( "a long value", sb.ToString() );
				IniFileHandler.GetPrivateProfileString( "Picmv2", "fileT", "def", sb, (uint)sb.Capacity, "Picmv2.ini" );
				Assert.Equal( "def", sb.ToString() );

				Assert.True( IniFileHandler.WritePrivateProfileString( "Picmv2", "file", "b", "Picmv2.ini" ) );
				Assert.True( IniFileHandler.WritePrivateProfileString( "Picmv2", "JPEGQ", "80", "Picmv2.ini" ) );
				Assert.True( IniFileHandler.WritePrivateProfileString( "New", "eject", "1", "Picmv2.ini" ) );
				// file=b replaces its line in place, JPEGQ is added at the end of [Picmv2] before
				// its blank line, and [New] is added at the end of the file.
				Assert.Equal( new string[] { "[Other]", "width=1", "file=other", "", "[Picmv2]", "file=b", "case=2", "JPEGQ=80", "", "[New]", "eject=1" },
					File.ReadAllLines( "Picmv2.ini" ) );
			}
		}
	}
}
