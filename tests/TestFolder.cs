/*
 * Runs each test in its own temporary folder set as the current directory, which is why parallel
 * tests are turned off. Restores the old folder and deletes the temporary one on Dispose. Start,
 * Call, Get and Set reach PicmvForm's non-public members by reflection, Import runs listing and
 * copying as the execute button does, and WriteJpeg builds test JPEGs with a hand-made EXIF block.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Picmv2;

[assembly: Xunit.CollectionBehavior( DisableTestParallelization = true )]

namespace Picmv2.Tests
{
	// 各テストを専用の一時フォルダ (カレントフォルダ) で動かす。PicmvForm の private メンバは
	// フォーム自身のイベントと同じように reflection で呼ぶ。
	class TestFolder : IDisposable
	{
		public string Folder;
		public PicmvForm Form;
		/// <summary>
		/// Restored in Dispose before the temporary folder is deleted.
		/// </summary>
		private string oldFolder;

		public TestFolder()
		{
			oldFolder = Directory.GetCurrentDirectory();
			Folder = Path.Combine( Path.GetTempPath(), "picmv2_" + Path.GetRandomFileName() );
			Directory.CreateDirectory( Folder );
			Directory.SetCurrentDirectory( Folder );
		}

		// Program.Main と同じくフォームを作り、Load を起こす。
		public PicmvForm Start()
		{
			// A second Start closes and disposes the previous form, so settings are read afresh.
			if( Form != null ) {
				Close();
			}
			Form = new PicmvForm();
			// OnLoad is protected on Form, so it is invoked by reflection to raise Load without
			// showing a window.
			typeof( Form ).GetMethod( "OnLoad", BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( Form, new object[] { EventArgs.Empty } );
			return Form;
		}

		public object Call( string name, params object[] args )
		{
			// Only non-public instance methods declared on PicmvForm are searched; for any other
			// name GetMethod returns null and this throws NullReferenceException.
			return typeof( PicmvForm ).GetMethod( name, BindingFlags.NonPublic | BindingFlags.Instance ).Invoke( Form, args );
		}

		public T Get<T>( string name )
		{
			// The field value is cast to T, so T must match the field's type.
			return (T)typeof( PicmvForm ).GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).GetValue( Form );
		}

		public void Set( string name, object value )
		{
			typeof( PicmvForm ).GetField( name, BindingFlags.NonPublic | BindingFlags.Instance ).SetValue( Form, value );
		}

		public string Log
		{
			get { return Get<TextBox>( "textBox_log" ).Text; }
		}

		// button_Click_Execute と同じく Exif.ListUp で集めて DoCopy でコピーする。
		public int Import( params string[] dirs )
		{
			Exif exif = new Exif();
			Label label = Get<Label>( "label_digitalCounter" );
			// The extensions are split on commas as typed, and the counter label is passed by ref
			// as ListUp requires.
			exif.ListUp( dirs, Get<TextBox>( "textBox_extensions" ).Text.Split( ',' ), ref label );
			return (int)Call( "DoCopy", exif );
		}

		private void Close()
		{
			// Runs the form's own closing handler before disposing it.
			Call( "PicmvForm_FormClosed", null, null );
			System.Threading.Thread.Sleep( 100 );
			Form.Dispose();
			Form = null;
		}

		public void Dispose()
		{
			if( Form != null ) {
				Close();
			}
			Directory.SetCurrentDirectory( oldFolder );
			// An IOException while deleting leaves the folder behind rather than failing the test.
			try {
				Directory.Delete( Folder, true );
			} catch( IOException ) {
			}
		}

		// EXIF ヘッダ付きの JPEG を作る。date が null なら EXIF なし。
		// inExifIfd なら日時を Exif IFD の DateTimeOriginal に、そうでなければ IFD0 の DateTime に置く。
		public static void WriteJpeg( string path, int width, int height, Color mark, string date, bool motorola, bool inExifIfd, int orientation )
		{
			byte[] jpeg;
			using( Bitmap bm = new Bitmap( width, height ) ) {
				using( Graphics g = Graphics.FromImage( bm ) ) {
					g.Clear( Color.White );
					// The mark fills the top-left quarter block, 16 by 12 for a 64 by 48 image,
					// which the rotation tests locate.
					g.FillRectangle( new SolidBrush( mark ), 0, 0, width / 4, height / 4 );
				}
				MemoryStream ms = new MemoryStream();
				bm.Save( ms, ImageFormat.Jpeg );
				jpeg = ms.ToArray();
			}
			Directory.CreateDirectory( Path.GetDirectoryName( path ) );
			if( date == null ) {
				File.WriteAllBytes( path, jpeg );
				return;
			}
			List<byte> tiff = new List<byte>();
			// Writes the low n bytes of v, high byte first when motorola, else low byte first;
			// put(42, 2) gives 00 2A or 2A 00.
			Action<int, int> put = ( v, n ) => {
				for( int i = 0; i < n; i++ ) {
					int shift = motorola ? (n - 1 - i) * 8 : i * 8;
					tiff.Add( (byte)(v >> shift) );
				}
			};
			// A 12-byte IFD entry; a SHORT (type 3) value fills the first 2 bytes of the 4-byte
			// value field and is padded with zeros.
			Action<int, int, int, int> entry = ( tag, type, count, value ) => {
				put( tag, 2 ); put( type, 2 ); put( count, 4 );
				if( type == 3 ) { put( value, 2 ); put( 0, 2 ); } else { put( value, 4 ); }
			};
			// 8 header bytes, a 2-byte count, two 12-byte entries and a 4-byte next offset make
			// 38; offsets count from the start of the TIFF header.
			int after = 8 + 2 + 12 * 2 + 4;	// IFD0 の後ろ
			tiff.AddRange( Encoding.ASCII.GetBytes( motorola ? "MM" : "II" ) );
			put( 42, 2 ); put( 8, 4 );
			// IFD0 holds two entries: Orientation, then either the Exif IFD pointer or DateTime.
			put( 2, 2 );
			entry( 0x0112, 3, 1, orientation );
			if( inExifIfd ) {
				// The Exif IFD sits at 38 and takes 2 + 12 + 4 = 18 bytes, so its date string
				// starts at 56.
				entry( 0x8769, 4, 1, after );
				// IFD0 has no next IFD; the later put(0, 4) ends whichever IFD was written last.
				put( 0, 4 );
				put( 1, 2 );
				entry( 0x9003, 2, 20, after + 18 );
			} else {
				entry( 0x0132, 2, 20, after );
			}
			put( 0, 4 );
			// A date such as 2024:01:15 10:30:00 is 19 characters, plus the NUL makes the count of
			// 20.
			tiff.AddRange( Encoding.ASCII.GetBytes( date + "\0" ) );

			List<byte> file = new List<byte> { 0xFF, 0xD8, 0xFF, 0xE1 };
			// The APP1 length always counts its own 2 bytes, the 6-byte Exif header and the TIFF
			// block, written high byte first.
			int len = 2 + 6 + tiff.Count;
			file.Add( (byte)(len >> 8) ); file.Add( (byte)len );
			file.AddRange( Encoding.ASCII.GetBytes( "Exif\0\0" ) );
			file.AddRange( tiff );
			// Starts at 2 to drop the encoded JPEG's own SOI, since the file already begins with
			// one.
			for( int i = 2; i < jpeg.Length; i++ ) {
				file.Add( jpeg[i] );
			}
			File.WriteAllBytes( path, file.ToArray() );
		}
	}
}
