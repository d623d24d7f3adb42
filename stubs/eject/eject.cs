// Stand-in for eject.exe, the outside program that PicmvForm.DoEject starts as eject.exe DRIVE
// to eject a memory card. Ejecting a card is a device's work and is not rebuilt here: this ejects
// nothing. It exits 1 (ejected) when DRIVE is one letter naming a removable drive, as
// DoEjectDrives checks before it calls DoEject, that is also ready; else 0.
using System.IO;

namespace eject
{
	internal static class Program
	{
		static int Main( string[] args )
		{
			if( args.Length != 1 || args[0].Length != 1 ) {
				return 0;
			}
			foreach( DriveInfo drv in DriveInfo.GetDrives() ) {
				if( drv.DriveType == DriveType.Removable && drv.IsReady
				 && drv.Name.Substring( 0, 1 ).ToUpper() == args[0].ToUpper() ) {
					return 1;
				}
			}
			return 0;
		}
	}
}
