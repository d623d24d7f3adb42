/*
 * Reads and writes INI-style settings by rereading the file's lines on every call. Reads take the
 * first matching key=value line under headers matching the section, ignoring case; a write edits
 * the line list in memory, then rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Picmv2 {
	// Windows API の GetPrivateProfileInt, GetPrivateProfileString, WritePrivateProfileString と
	// 同じ働きを、INI ファイルを直接読み書きして行う。
	class IniFileHandler {

		private static string[] ReadLines( string lpFileName )
		{
			if( !File.Exists( lpFileName ) ) {
				// A missing file reads as having no lines, so gets return their defaults and a
				// write creates the file.
				return new string[0];
			}
			return File.ReadAllLines( lpFileName, Encoding.Default );
		}

		// [セクション] 行ならその名前、そうでなければ null
		private static string SectionName( string line )
		{
			string s = line.Trim();
			if( s.StartsWith( "[" ) && s.EndsWith( "]" ) ) {
				return s.Substring( 1, s.Length - 2 ).Trim();
			}
			return null;
		}

		// キー=値 の行でキーが一致すれば値、そうでなければ null
		private static string KeyValue( string line, string lpKeyName )
		{
			int eq = line.IndexOf( '=' );
			// eq > 0 rejects lines without '=' or with an empty key; both sides are trimmed and
			// compared ignoring case, so " Size = 3 " matches "size" and gives "3".
			if( eq > 0 && string.Compare( line.Substring( 0, eq ).Trim(), lpKeyName, true ) == 0 ) {
				return line.Substring( eq + 1 ).Trim();
			}
			return null;
		}

		private static string GetValue( string lpAppName, string lpKeyName, string lpFileName )
		{
			bool inSection = false;
			foreach( string line in ReadLines( lpFileName ) ) {
				string section = SectionName( line );
				if( section != null ) {
					inSection = string.Compare( section, lpAppName, true ) == 0;
				} else if( inSection ) {
					string value = KeyValue( line, lpKeyName );
					if( value != null ) {
						return value;
					}
				}
			}
			return null;
		}

		public static uint GetPrivateProfileInt( string lpAppName, string lpKeyName, uint nDefault, string lpFileName )
		{
			uint n;
			string value = GetValue( lpAppName, lpKeyName, lpFileName );
			// Text that is not an unsigned integer, such as "-1" or "abc", also falls back to
			// nDefault.
			if( value == null || !uint.TryParse( value, out n ) ) {
				return nDefault;
			}
			return n;
		}

		public static uint GetPrivateProfileString( string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName )
		{
			string value = GetValue( lpAppName, lpKeyName, lpFileName );
			if( value == null ) {
				value = lpDefault;
			}
			// The result keeps at most nSize - 1 characters: with nSize 4, "abcdef" becomes "abc"
			// and 3 is returned.
			if( value.Length > nSize - 1 ) {
				value = value.Substring( 0, (int)nSize - 1 );
			}
			lpReturnedString.Length = 0;
			lpReturnedString.Append( value );
			return (uint)value.Length;
		}

		public static bool WritePrivateProfileString( string lpAppName, string lpKeyName, string lpString, string lpFileName )
		{
			List<string> lines = new List<string>( ReadLines( lpFileName ) );
			string entry = lpKeyName + "=" + lpString;
			int sectionLine = -1;
			int insertAt = lines.Count;
			for( int i = 0; i < lines.Count; i++ ) {
				string section = SectionName( lines[i] );
				if( section != null ) {
					// Stop at the header after the matched section, so only its first occurrence
					// is changed.
					if( sectionLine >= 0 ) {
						break;
					}
					if( string.Compare( section, lpAppName, true ) == 0 ) {
						sectionLine = i;
						insertAt = i + 1;
					}
				} else if( sectionLine >= 0 ) {
					if( KeyValue( lines[i], lpKeyName ) != null ) {
						lines[i] = entry;
						insertAt = -1;
						break;
					}
					// Blank lines do not move the insert point, so a new entry lands after the
					// last non-blank line, ahead of trailing blank lines.
					if( lines[i].Trim() != "" ) {
						insertAt = i + 1;
					}
				}
			}
			if( sectionLine < 0 ) {
				lines.Add( "[" + lpAppName + "]" );
				insertAt = lines.Count;
			}
			if( insertAt >= 0 ) {
				lines.Insert( insertAt, entry );
			}
			try {
				File.WriteAllLines( lpFileName, lines.ToArray(), Encoding.Default );
			} catch( IOException ) {
				return false;
			} catch( UnauthorizedAccessException ) {
				return false;
			}
			return true;
		}
	}	// IniFileHandler
}	// namespace Picmv2
