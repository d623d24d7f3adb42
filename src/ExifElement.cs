/*
 * Reads the shooting time and orientation from a JPEG's Exif APP1 segment and orders entries by
 * that time. Parse loads the file from its start to the end of the APP1 segment into buf and sets
 * swMotorola from the TIFF byte-order mark. It then walks IFD0 and, if IFD0 links to one, the Exif
 * sub-IFD. read2 and read4 decode integers from buf in that byte order, so swMotorola must be set
 * before they are used.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace Picmv2 {



	class ExifElement : System.Collections.IComparer {
		public string	name;
		public DateTime date;
		public int		orientation;
		private bool	swMotorola;	//モトローラ方式
		private byte[]	buf;
		public bool		bTimeOK	;


		// constructor
		public ExifElement () {
			name		= "";
			date		= System.DateTime.Today;
			orientation	= 0	;
			swMotorola	= false;
			bTimeOK		= false;
		}


		// comparer
		public int Compare(object o1, object o2)
		{
			ExifElement	e1	, e2	;
			double		c	;
			e1	= (ExifElement)o1;
			e2	= (ExifElement)o2;
			// Compares in whole seconds, truncated: e1 at 10:00:05 and e2 at 10:00:00 give 5, so
			// e1 sorts after e2, and entries less than a second apart compare equal.
			c	= (e1.date-e2.date).TotalSeconds;
			return (int)c;
		}


		private int	read2(int idx)
		{
			int	v;
			if ( swMotorola ){
				v = (buf[idx]<<8) +
					buf[idx+1]		;
			} else {
				v = (buf[idx+1]<<8) +
					buf[idx]	;
			}
			return v;
		}

		private int	read4(int idx)
		{
			int	v;
			if ( swMotorola ){
				v = (buf[idx  ]<<24)	+
					(buf[idx+1]<<16)	+
					(buf[idx+2]<< 8)	+
					buf[idx+3];
			} else {
				v = (buf[idx+3]<<24)	+
					(buf[idx+2]<<16)	+
					(buf[idx+1]<< 8)	+
					buf[idx  ]	;
			}
			return v;			
		}

		private int	byte2num(byte b)
		{
			int	v;
			// Non-digit bytes count as 0, so a blank or space-filled date yields zeros that the
			// DateTime constructor rejects.
			v = b-'0';
			if ( v<0 ){
				v = 0;
			}
			if ( v>9 ){
				v = 0;
			}
			return v;
		}

		/// <summary>
		/// Expects the Exif "YYYY:MM:DD HH:MM:SS" layout and steps over the separators by position.
		/// A month or day of 0 makes the DateTime constructor throw, and the callers catch that.
		/// </summary>
		private DateTime readShotTime(int idx){
			// 4bytes year
			int		year, month, day, hour, minute, second;
			year  = byte2num(buf[idx  ])*1000 +
					byte2num(buf[idx+1])* 100 +
					byte2num(buf[idx+2])*  10 +
					byte2num(buf[idx+3])      ;
			month = byte2num(buf[idx+5])*10 +
				    byte2num(buf[idx+6]);
			day   = byte2num(buf[idx+8])*10 +
				    byte2num(buf[idx+9]);
			hour  = byte2num(buf[idx+11])*10 +
				    byte2num(buf[idx+12]);
			minute= byte2num(buf[idx+14])*10 +
				    byte2num(buf[idx+15]);
			second= byte2num(buf[idx+17])*10 +
				    byte2num(buf[idx+18]);

			return new DateTime(year,month,day,hour,minute,second);
		}


		// exif 解析
		// 撮影日時、回転方向を取り出す
		// exif を持たない場合は教えてくれない
		// exif-png にも対応していない
		public bool Parse(string name_in)
		{
			name	= name_in;
			bTimeOK	= false;
			FileStream	fs	;
			BinaryReader	br	;
			fs = new System.IO.FileStream(name, System.IO.FileMode.Open,
				System.IO.FileAccess.Read);
			br = new System.IO.BinaryReader(fs);
			byte[]	header;
			// jpeg ヘッダ部読み取り
			header = br.ReadBytes(16);
			if( header.GetLength(0) != 16){
				br.Close();
				fs.Close();
				return false;
			}
			// identify jpeg file
			if ( header[0] != 0xFF ||
				header[1] != 0xD8 ||
				header[2] != 0xFF ||
				header[3] != 0xE1   ){
				br.Close();
				fs.Close();
				return false;
			}
			if ( header[ 6] != 0x45 ||
				header[ 7] != 0x78 ||
				header[ 8] != 0x69 ||
				header[ 9] != 0x66 ||
				header[10] != 0x00 ||
				header[11] != 0x00 	){
				br.Close();
				fs.Close();
				return false;
			}
			int	i;
			int	exifsize;
			// ファイルサイズ
			exifsize = header[4]<<8	|
				header[5];
			exifsize += 4;
			if( exifsize < 32	){
				br.Close();
				fs.Close();
				return false;
			}
			fs.Seek ( 0, System.IO.SeekOrigin.Begin );
			buf = br.ReadBytes ( exifsize );
			// 読むのはここまで。解析で例外が出てもファイルを開いたままにしない
			br.Close();
			fs.Close();
			if ( buf.GetLength(0) != exifsize ){
				return false;
			}
			// モトローラ方式かインテル方式か?
			if ( buf[12] == 'I' &&
				buf[13] == 'I'		){
				swMotorola = false;
			} else if ( buf[12] == 'M' &&
				buf[13] == 'M'			){
				swMotorola = true;
			} else {
				return false;
			}
			// exif 解析
			int offset = 12;
			int	exifoffset	= 0;
			// Bytes 16 to 19 hold the offset of IFD0. Each entry is 12 bytes (tag, type, count and
			// a 4-byte value), and the loop step skips the value.
			int v	= read4(16);
			int	tag_num = read2(12 + v);
			int	buf_idx	= 12 + v + 2;
			int tag, type, cnt, exifoffset_link;
			for (i=0; i<tag_num; i++, buf_idx+=4){
				tag = read2(buf_idx);
				buf_idx += 2;
				type = read2(buf_idx);
				buf_idx += 2;
				cnt = read4(buf_idx);
				buf_idx += 4;
				switch (tag) {
					case 0x0132:	//日時
						exifoffset_link = read4(buf_idx);
						// Type 2 with count 20 is an ASCII date of 19 characters plus a
						// terminator, and the value field is then an offset to it.
						if( type == 0x0002 && cnt == 0x0014 ){
							bTimeOK = true;
							try {
								date = readShotTime( offset + exifoffset_link );
							} catch {
								bTimeOK = false;
							}
						} else {
							bTimeOK = false;
						}
						break;
					case 0x0112:	//方向
						// A SHORT value sits in the first two bytes of the value field.
						orientation = read2(buf_idx);
						break;
					case 0x8769:	// exif ifdtag
						exifoffset_link = read4(buf_idx);
						if( type == 0x0004 && cnt == 0x0001 ){
							exifoffset = exifoffset_link + offset;
						} else {
							exifoffset = 0;
						}
						break;
				}	//switch
			}	//for
			// exif ifd parse
			if( exifoffset != 0 ) {
				buf_idx = exifoffset	;
				int	exif_tag_num;
				int exif_tag, exif_type, exif_cnt, exif_val;
				exif_tag_num = read2(buf_idx);
				buf_idx += 2;
				for ( i=0 ; i<exif_tag_num ; i++) {
					exif_tag = read2(buf_idx);
					buf_idx += 2;
					exif_type = read2(buf_idx);
					buf_idx += 2;
					exif_cnt = read4(buf_idx);
					buf_idx += 4;
					switch ( exif_tag ) {
						case 0x9003:
							exif_val = read4(buf_idx);
							if ( exif_type == 0x0002 && exif_cnt == 0x0014 ){
								bTimeOK = true;
								try {
									date = readShotTime( offset + exif_val );
								} catch {
									bTimeOK = false;
								}
							} else {
								bTimeOK = false;
							}
							break;
					}	//switch
					buf_idx += 4;
				}	//for
			}



			return bTimeOK;
		}

	}	// ExifElement
}	// namespace Picmv2
