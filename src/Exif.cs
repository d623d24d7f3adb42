/*
 * Builds a date-sorted list of photo entries from a set of folders. ListUp has GetAllFiles walk
 * each folder recursively for files with a matching extension and parses each one into an
 * ExifElement. When no shooting time is read or parsing throws, the file's last write time is used
 * instead. ListUp then sorts the shared list by date, and a label shows a running count meanwhile.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Picmv2 {
	class Exif {
		/// <summary>
		/// Replaced on each ListUp call; once ListUp returns it holds ExifElement entries in
		/// ascending date order.
		/// </summary>
		public System.Collections.ArrayList list;	// list of ExifElement

		public Exif () {
			list = new System.Collections.ArrayList();
		}

		/// <summary>
		/// The extension test ignores case, and ext entries come without the dot, so "jpg" matches
		/// "a.JPG". A folder whose files cannot be listed is skipped together with its subfolders.
		/// </summary>
		private static void	GetAllFiles_1dir(string folder, string[] ext, ref System.Collections.ArrayList files)
		{
			// check ext
			string[]	files1	;
			try {
				files1	= System.IO.Directory.GetFiles(folder, "*.*");
			} catch {
				return;
			}
			System.IO.FileInfo	fi		;
			string				ext1	;
			string				ext_cmp	;
			foreach (string file in files1 ){
				fi = new System.IO.FileInfo(file);
				ext1    = fi.Extension.ToUpper()	;
				foreach ( string ext_str in ext){
					ext_cmp = ("."+ext_str).ToUpper()	;
					if ( ext1 == ext_cmp ){
						files.Add(file);
						break;
					}
				}
			}
			// find in sub directory
			{
				string[]	dirs;
				dirs = System.IO.Directory.GetDirectories(folder);
				foreach ( string dir in dirs ){
					// コスモスデジカメの PREVIEW 対策
					if ( !dir.EndsWith("PREVIEW") ){
						GetAllFiles_1dir(dir, ext, ref files);
					}
				}
			}
			return ;
		}

		private static void GetAllFiles(
			string[]					folders	,
			string[]					ext		,
			ref System.Collections.ArrayList	files	) {
			foreach (string folder in folders ){
				GetAllFiles_1dir(folder, ext, ref files);
			}
			return ;
		}

		public bool ListUp (
			string[]		indirs		,
			string[]		extensions	,
			ref Label		label			) {
			System.Collections.ArrayList	files;
			files = new System.Collections.ArrayList();

			label.Text = "---";
			label.Invalidate();
			label.Update();

			GetAllFiles(indirs, extensions, ref files);
			
			list.Clear();
			int	cnt = 0;
			ExifElement	ex;
			foreach (string file in files){
				ex = new ExifElement();
				bool	swErr;
				swErr = false;
				try {
					ex.Parse(file);
				} catch {
					swErr = true;
				}
				if ( ex.bTimeOK == false ||
					swErr == true ){
					// ファイル更新日使用
					System.IO.FileInfo	fi	;
					fi = new FileInfo(file);
					ex.date = fi.LastWriteTime;
				}
				list.Add(ex);
				cnt ++;
				label.Text = cnt.ToString("000");
				label.Invalidate();
				label.Update();
			}
			System.Collections.IComparer comp;
			comp = new ExifElement();
			list.Sort(comp);
			
			return true;
		}	// ListUp

	}	// Exif
}	// namespace Picmv2
