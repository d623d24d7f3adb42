// Replacement for jpegrotw.exe, the outside program that PicmvForm.DoRotate starts as
// jpegrotw.exe ANGLE "FILE": it turns the JPEG clockwise by ANGLE (90, 180 or 270) with
// System.Drawing and saves it over the same file. Exit code 0 on success, 1 otherwise.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace jpegrotw
{
	internal static class Program
	{
		static int Main( string[] args )
		{
			RotateFlipType rotation;
			if( args.Length != 2 ) {
				return 1;
			}
			switch( args[0] ) {
			case "90":
				rotation = RotateFlipType.Rotate90FlipNone;
				break;
			case "180":
				rotation = RotateFlipType.Rotate180FlipNone;
				break;
			case "270":
				rotation = RotateFlipType.Rotate270FlipNone;
				break;
			default:
				return 1;
			}
			if( !File.Exists( args[1] ) ) {
				return 1;
			}
			// 元ファイルを上書きするので、先にメモリに読み込む。
			using( MemoryStream ms = new MemoryStream( File.ReadAllBytes( args[1] ) ) )
			using( Bitmap bm = new Bitmap( ms ) ) {
				bm.RotateFlip( rotation );
				bm.Save( args[1], ImageFormat.Jpeg );
			}
			return 0;
		}
	}
}
