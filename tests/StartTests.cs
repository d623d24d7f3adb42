/*
 * Checks what a fresh start shows, that a drive-watch tick picks no drive, that the naming help
 * lists each token, and how RenderState places drive objects.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Picmv2.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartShowsBannerAndDefaultSettings()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				Assert.StartsWith( "Picmv.NET copyright (c) Sample Author 2005,2006\r\n", t.Log );
				Assert.Equal( "JPG,MP4,AVI", t.Get<TextBox>( "textBox_extensions" ).Text );
				Assert.Equal( "%y%m%d_%H%M%S", t.Get<TextBox>( "textBox_file" ).Text );
				string pictures = Environment.GetFolderPath( Environment.SpecialFolder.MyPictures );
				// The default output folder is My Pictures with a %y%m subfolder.
				Assert.Equal( Path.Combine( pictures, "%y%m" ), t.Get<TextBox>( "textBox_folder" ).Text );
				Assert.Equal( 1, t.Get<ComboBox>( "comboBox_SN" ).SelectedIndex );
				Assert.True( t.Get<RadioButton>( "radioButton_autoDetect" ).Checked );
			}
		}

		[Fact]
		public void DriveWatchTakesNoFixedDriveForACard()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				t.Call( "timer_driveWatch_Tick", null, EventArgs.Empty );
				// The tick must leave the card box empty and no drive object inserted; this holds
				// where no removable card is present.
				Assert.Equal( "", t.Get<TextBox>( "textBox_autoDetect" ).Text );
				foreach( PicmvForm.DriveObj obj in t.Get<PicmvForm.RenderState>( "renderState" ).driveObj ) {
					Assert.False( obj.bInsert );
				}
			}
		}

		[Fact]
		public void NamingHelpLinkOpensHelpNamingEveryToken()
		{
			using( TestFolder t = new TestFolder() ) {
				t.Start();
				// Both handler arguments are null; the help form is found among the open forms and
				// closed before its text is checked.
				t.Call( "linkLabel1_LinkClicked", null, null );
				namingHelpForm help = null;
				foreach( Form f in Application.OpenForms ) {
					if( f is namingHelpForm ) {
						help = (namingHelpForm)f;
					}
				}
				Assert.NotNull( help );
				string text = "";
				foreach( Control c in help.Controls ) {
					text += c.Text;
				}
				help.Close();
				foreach( string token in new string[] { "%Y", "%y", "%m", "%d", "%H", "%M", "%S", "%w", "%o" } ) {
					Assert.Contains( token, text );
				}
			}
		}

		[Fact]
		public void DriveStateInsertsAndSendsOutDriveObjects()
		{
			PicmvForm.RenderState state = new PicmvForm.RenderState();
			// Indexes count from A at 0, so E is 4 and G is 6.
			state.SetDriveState( "E:\\DCIM,G:\\DCIM", false );
			for( int i = 0; i < 26; i++ ) {
				Assert.Equal( i == 4 || i == 6, state.driveObj[i].bInsert );
			}
			Assert.Equal( 1f, state.driveObj[4].tgtpos.Y );
			// The two inserted cards get Y targets of 1 and -1 at X 0.
			Assert.Equal( -1f, state.driveObj[6].tgtpos.Y );
			Assert.Equal( 0f, state.driveObj[6].tgtpos.X );

			state.SetDriveState( "G:\\DCIM", false );
			Assert.False( state.driveObj[4].bInsert );
			// A card that leaves the list is sent out to X -5 and Z -20, while G stays inserted at
			// X 0.
			Assert.Equal( -5f, state.driveObj[4].tgtpos.X );
			Assert.Equal( -20f, state.driveObj[4].tgtpos.Z );
			Assert.True( state.driveObj[6].bInsert );
			Assert.Equal( 0f, state.driveObj[6].tgtpos.X );
		}
	}
}
