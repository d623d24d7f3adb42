using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Picmv2.Tests
{
	public class ImportTests
	{
		/// <summary>
		/// Returns a started TestFolder that writes into out/%Y%m under the test folder; the caller
		/// owns it and must dispose it.
		/// </summary>
		private static TestFolder StartImport( string fileRule )
		{
			TestFolder t = new TestFolder();
			t.Start();
			t.Get<TextBox>( "textBox_folder" ).Text = Path.Combine( t.Folder, "out", "%Y%m" );
			t.Get<TextBox>( "textBox_file" ).Text = fileRule;
			return t;
		}

		[Fact]
		public void ImportPutsEachFileAtItsShotDateInDateOrder()
		{
			// The rule %y%m%d_%H%M%S turns a shot at 2024:01:15 10:30:00 into 240115_103000, and
			// the folder rule %Y%m puts it in 202401.
			using( TestFolder t = StartImport( "%y%m%d_%H%M%S" ) ) {
				// a.JPG keeps its date in the Exif IFD with Intel order, b.jpg sits in a subfolder
				// with the date in IFD0 in Motorola order, and c.jpg has no EXIF, so its last
				// write time is used.
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "a.JPG" ), 64, 48, Color.Red, "2024:02:20 08:00:00", false, true, 1 );
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "sub", "b.jpg" ), 64, 48, Color.Red, "2024:01:15 10:30:00", true, false, 1 );
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "c.jpg" ), 64, 48, Color.Red, null, false, false, 1 );
				File.SetLastWriteTime( Path.Combine( t.Folder, "in", "c.jpg" ), new DateTime( 2023, 12, 31, 23, 59, 58 ) );
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "PREVIEW", "p.jpg" ), 64, 48, Color.Red, "2024:03:01 00:00:00", false, true, 1 );
				File.WriteAllText( Path.Combine( t.Folder, "in", "note.txt" ), "x" );

				// Three copies means p.jpg under PREVIEW and note.txt, whose extension is not
				// listed, are left out.
				Assert.Equal( 3, t.Import( Path.Combine( t.Folder, "in" ) ) );

				string c = Path.Combine( t.Folder, "out", "202312", "231231_235958.jpg" );
				string b = Path.Combine( t.Folder, "out", "202401", "240115_103000.jpg" );
				// The extension keeps its case, .JPG for a and .jpg for b, under the default case
				// setting.
				string a = Path.Combine( t.Folder, "out", "202402", "240220_080000.JPG" );
				Assert.True( File.Exists( a ) && File.Exists( b ) && File.Exists( c ) );
				Assert.Equal( 3, Directory.GetFiles( Path.Combine( t.Folder, "out" ), "*", SearchOption.AllDirectories ).Length );
				// The source stays because deleting originals is off by default.
				Assert.True( File.Exists( Path.Combine( t.Folder, "in", "a.JPG" ) ) );
				string log = t.Log;
				// The log order c, b, a follows the shot dates, not the order the files were
				// listed in.
				Assert.True( log.IndexOf( "成功:" + c ) < log.IndexOf( "成功:" + b ) );
				Assert.True( log.IndexOf( "成功:" + b ) < log.IndexOf( "成功:" + a ) );
			}
		}

		[Fact]
		public void SerialNumberModesNameOrSkipClashes()
		{
			// For modes 0, 1 and 2, the name the clashing y.jpg gets; null means mode 2 skips it.
			string[] third = { "240115_103000-02.jpg", "240115_103000-01.jpg", null };
			for( int mode = 0; mode < 3; mode++ ) {
				using( TestFolder t = StartImport( "%y%m%d_%H%M%S" ) ) {
					t.Get<ComboBox>( "comboBox_SN" ).SelectedIndex = mode;
					// Separator "-" with 2 digits gives suffixes such as -01.
					t.Get<TextBox>( "textBox_SN" ).Text = "-";
					t.Get<NumericUpDown>( "numericUpDown_SN" ).Value = 2;
					TestFolder.WriteJpeg( Path.Combine( t.Folder, "in1", "x.jpg" ), 64, 48, Color.Red, "2024:01:15 10:30:00", false, true, 1 );
					TestFolder.WriteJpeg( Path.Combine( t.Folder, "in2", "y.jpg" ), 64, 48, Color.Blue, "2024:01:15 10:30:00", false, true, 1 );
					string outDir = Path.Combine( t.Folder, "out", "202401" );

					Assert.Equal( 1, t.Import( Path.Combine( t.Folder, "in1" ) ) );
					// Mode 0 numbers even the first copy; modes 1 and 2 leave it plain.
					Assert.True( File.Exists( Path.Combine( outDir, mode == 0 ? "240115_103000-01.jpg" : "240115_103000.jpg" ) ) );
					// Importing the same file again copies nothing and logs a skip.
					Assert.Equal( 0, t.Import( Path.Combine( t.Folder, "in1" ) ) );
					Assert.Contains( "スキップ:", t.Log );
					Assert.Equal( third[mode] == null ? 0 : 1, t.Import( Path.Combine( t.Folder, "in2" ) ) );
					Assert.Equal( third[mode] == null ? 1 : 2, Directory.GetFiles( outDir ).Length );
					if( third[mode] != null ) {
						Assert.True( File.Exists( Path.Combine( outDir, third[mode] ) ) );
					}
				}
			}
			// 2GB を超える同じ動画もスキップする
			using( TestFolder t = StartImport( "%o" ) ) {
				string[] movies = { Path.Combine( t.Folder, "in", "m.MP4" ), Path.Combine( t.Folder, "out", "202401", "m.MP4" ) };
				foreach( string movie in movies ) {
					Directory.CreateDirectory( Path.GetDirectoryName( movie ) );
					using( FileStream fs = File.Create( movie ) ) {
						// 2147483748 bytes is 100 past 2^31, so the same-file check has to compare
						// lengths beyond the int range; both files also share one write time.
						fs.SetLength( 2147483748 );
					}
					File.SetLastWriteTime( movie, new DateTime( 2024, 1, 15 ) );
				}

				Assert.Equal( 0, t.Import( Path.Combine( t.Folder, "in" ) ) );
				// The skip is logged with the destination path.
				Assert.Contains( "スキップ:" + movies[1], t.Log );
			}
		}

		[Fact]
		public void ThumbnailOfTheChosenWidthKeepsTheAspect()
		{
			using( TestFolder t = StartImport( "%o" ) ) {
				t.Get<CheckBox>( "checkBox_makeThumb" ).Checked = true;
				t.Get<ComboBox>( "comboBox_thumbMethod" ).SelectedIndex = 0;
				t.Get<NumericUpDown>( "numericUpDown_width" ).Value = 32;
				t.Get<TextBox>( "textBox_folderT" ).Text = Path.Combine( t.Folder, "thumb", "%Y" );
				// The shot date is a Monday, so %w gives Mon and %o gives x.
				t.Get<TextBox>( "textBox_fileT" ).Text = "t_%o_%w";
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "x.jpg" ), 64, 48, Color.Red, "2024:01:15 10:30:00", false, true, 1 );

				Assert.Equal( 1, t.Import( Path.Combine( t.Folder, "in" ) ) );
				Assert.True( File.Exists( Path.Combine( t.Folder, "out", "202401", "x.jpg" ) ) );
				using( Image thumb = Image.FromFile( Path.Combine( t.Folder, "thumb", "2024", "t_x_Mon.jpg" ) ) ) {
					Assert.Equal( 32, thumb.Width );
					// Method 0 fixes the width at 32, and 64 by 48 scales to 32 by 24, keeping
					// 4:3.
					Assert.Equal( 24, thumb.Height );
				}

				// 名前の衝突した別の写真のサムネイルはシリアルナンバ付きで作る
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in2", "x.jpg" ), 64, 48, Color.Blue, "2024:01:15 10:30:00", false, true, 1 );
				Assert.Equal( 1, t.Import( Path.Combine( t.Folder, "in2" ) ) );
				// With the default serial settings the clash adds _001.
				Assert.True( File.Exists( Path.Combine( t.Folder, "thumb", "2024", "t_x_Mon_001.jpg" ) ) );
			}
		}

		[Fact]
		public void StopCopiesNothing()
		{
			using( TestFolder t = StartImport( "%o" ) ) {
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "x.jpg" ), 64, 48, Color.Red, "2024:01:15 10:30:00", false, true, 1 );
				// Stop is pressed before the copy starts and is still honoured by DoCopy, which
				// copies nothing and creates no output folder.
				t.Call( "button_stop_Click", null, EventArgs.Empty );

				Assert.Equal( 0, t.Import( Path.Combine( t.Folder, "in" ) ) );
				Assert.Contains( "-- 中止 --", t.Log );
				Assert.False( Directory.Exists( Path.Combine( t.Folder, "out" ) ) );
			}
		}

		[Fact]
		public void OriginalsDeletedAndPicturesRotatedByOrientation()
		{
			using( TestFolder t = StartImport( "%o" ) ) {
				// The rotation tool is run from the current test folder, so its build output is
				// copied there.
				File.Copy( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "jpegrotw.exe" ), Path.Combine( t.Folder, "jpegrotw.exe" ) );
				t.Get<CheckBox>( "checkBox_deleteOrg" ).Checked = true;
				t.Get<CheckBox>( "checkBox_rotate" ).Checked = true;
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "r6.jpg" ), 64, 48, Color.Red, "2024:01:15 10:30:00", false, true, 6 );
				TestFolder.WriteJpeg( Path.Combine( t.Folder, "in", "r8.jpg" ), 64, 48, Color.Red, "2024:01:15 10:30:01", true, true, 8 );

				Assert.Equal( 2, t.Import( Path.Combine( t.Folder, "in" ) ) );
				Assert.Empty( Directory.GetFiles( Path.Combine( t.Folder, "in" ) ) );
				using( Bitmap r6 = new Bitmap( Path.Combine( t.Folder, "out", "202401", "r6.jpg" ) ) ) {
					// Orientation 6 turns the picture a quarter turn clockwise, so 64 by 48
					// becomes 48 by 64 and the red block at the top left moves to the top right,
					// near (44, 4).
					Assert.Equal( 48, r6.Width );
					Assert.Equal( 64, r6.Height );
					Assert.True( r6.GetPixel( 44, 4 ).R > 200 && r6.GetPixel( 44, 4 ).G < 80 );
					Assert.True( r6.GetPixel( 4, 4 ).G > 200 );
				}
				using( Bitmap r8 = new Bitmap( Path.Combine( t.Folder, "out", "202401", "r8.jpg" ) ) ) {
					Assert.Equal( 48, r8.Width );
					// Orientation 8 turns it the other way, so the block moves to the bottom left,
					// near (4, 60); this file also uses Motorola order.
					Assert.True( r8.GetPixel( 4, 60 ).R > 200 && r8.GetPixel( 4, 60 ).G < 80 );
				}
			}
		}
	}
}
