using System;
using System.IO;

namespace Picmv2 {
	// リムーバブルドライブ一つ分
	class DriveElement {
		public string	dir;	// そのドライブの DCIM フォルダ
		public bool		exist;	// メモリカードが入っている
	}

	// メモリカード (リムーバブルドライブ) の監視
	class Drive {
		public System.Collections.ArrayList RemovableDrives;	// list of DriveElement

		public void Init () {
			RemovableDrives = new System.Collections.ArrayList();
		}

		public void Watch () {
			RemovableDrives.Clear();
			foreach ( DriveInfo drv in DriveInfo.GetDrives() ){
				if ( drv.DriveType == DriveType.Removable ){
					DriveElement	elem = new DriveElement();
					elem.dir	= drv.Name + "DCIM";
					elem.exist	= drv.IsReady;
					RemovableDrives.Add(elem);
				}
			}
		}
	}	// Drive
}	// namespace Picmv2
