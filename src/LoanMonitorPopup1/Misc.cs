using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Runtime.InteropServices;
using System.Text;

namespace LoanMonitorPopup1
{
	/// <summary>
	/// Exchange 1 utilities.
	/// </summary>
	internal class Misc
	{
		// For combo box action
		private const int WM_GETTEXTLENGTH = 0x000E;
		private const int EM_SETSEL = 0x00B1;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport("User32.dll")] public static extern int SendMessage( IntPtr hWnd, int wMsg, int wParam, string lParam );

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport("User32.dll")] public static extern int SendMessage( IntPtr hWnd, int wMsg, int wParam, int lParam );

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] public static extern IntPtr GetActiveWindow ( ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] public static extern IntPtr GetForegroundWindow ( ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] public static extern bool SetActiveWindow ( IntPtr hWnd ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] public static extern bool SetForegroundWindow ( IntPtr hWnd ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] public static extern bool ShowWindow ( IntPtr hWnd , int nCmdShow ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport("user32.dll" , SetLastError=true)] private static extern int GetWindowThreadProcessId( IntPtr hWnd , out int lpdwProcessId ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] public static extern IntPtr SetWindowPos ( IntPtr hWnd , IntPtr hWndInsertAfter , int X , int Y , int cx , int cy , int uFlags ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] private static extern bool GetWindowRect ( IntPtr hWnd , out RECT lpRect ) ;

		/// <summary>
		/// SetWindowPos flags.
		/// </summary>
		public const int SWP_NOSIZE = 0x0001 ;
		public const int SWP_NOZORDER = 0x0004 ;
		public const int SWP_NOOWNERZORDER = 0x0200 ;

		/// <summary>
		/// Dll
		/// </summary>
		[DllImport ( "user32.dll" )] public static extern bool GetComboBoxInfo ( IntPtr hWnd , ref COMBOBOXINFO pcbi ) ;

		/// <summary>
		/// Dll
		/// </summary>
		[StructLayout ( LayoutKind.Sequential )] public struct RECT
		{
			public int Left ;
			public int Top ;
			public int Right ;
			public int Bottom ;
		}

		/// <summary>
		/// Dll
		/// </summary>
		public enum COMBOBOXINFO_STATE
		{
			NONE = 0x00 ,
			STATE_SYSTEM_INVISIBLE = 0x00008000 ,
			STATE_SYSTEM_PRESSED = 0x00000008
		}

		/// <summary>
		/// Dll
		/// </summary>
		[StructLayout ( LayoutKind.Sequential )] public struct COMBOBOXINFO
		{
			public int cbSize ;
			public RECT rcItem ;
			public RECT rcButton ;
			public COMBOBOXINFO_STATE stateButton ;
			public IntPtr hwndCombo ;
			public IntPtr hwndItem ;
			public IntPtr hwndList ;
		}

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_FUNCTIONS = 0;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_USER_SETTINGS = 1;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_LENDER_SETTINGS = 3;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_DEMOGRAPHICS = 6;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_TEMPLATES = 9;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_LOANIMPORT = 16;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_TYPE0 = 0x0111;    // Menu Function Messages

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_TYPE1 = 1;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_TYPE2 = 2;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_TYPE16 = 16;

		/// <summary>
		/// Utility.
		/// </summary>
		public static int UTILITY_TYPE64 = 64;

		/// <summary>
		/// Trim spaces from start and end of input string.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string trim(
			string text)
		{
			// A null input yields an empty string rather than throwing, so callers can pass unset
			// fields directly.
			if ( text == null )
				return "";

			int i = 0 ;
			int j = text.Length ;
			// Every control character and space (code point 32 or below) counts as whitespace, not
			// only the space itself.
			while ( i < j && text[i] <= ' ' )
				i++ ;
			while ( i < j && text[j - 1] <= ' ' )
				j-- ;
			return text.Substring(i, j - i);
		}

		/// <summary>
		/// Squeeze spaces from string.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string squeezeSpaces(
			string text )
		{
			if ( text == null )
				return "" ;

			StringBuilder sb = new StringBuilder();

			// Control characters and everything from code 127 upward, including accented letters,
			// become a single space. Leading runs are dropped because nothing is appended while
			// the builder is empty, but one trailing space can remain.
			for ( int i = 0 ; i < text.Length ; i++ )
			{
				char c = text[i];
				if ( c <= ' ' || c >= 127 )
				{
					// Condense spaces
					if ( sb.Length > 0 && sb[sb.Length - 1] != ' ' )
						sb.Append(' ');
				}
				else
					sb.Append((char)c);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Keep only letters, numbers and '-', '_', '.' and space characters of 'string'.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string convertToLowercase(
			string text )
		{
			string newText = "" ;
			for ( int i = 0 ; i < text.Length ; i++ )
			{
				char charVal = text[i];
				// Despite the name, case is preserved; only the listed punctuation, ASCII digits
				// and ASCII letters survive. For example, "Ab-1!" becomes "Ab-1".
				if ( charVal == '-' || charVal == '_' || charVal == '.' || charVal == ' ' )
					newText += charVal ;
				else if ( ( charVal >= '0' && charVal <= '9' ) || ( charVal >= 'a' && charVal <= 'z' ) || ( charVal >= 'A' && charVal <= 'Z' ) )
					newText += charVal ;
			}

			return newText ;
		}

		/// <summary>
		/// Remove symbols from string leaving only letters and numbers.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string removeSymbols(
			string text )
		{
			StringBuilder sb = new StringBuilder();

			// Only ASCII digits and letters are kept. A null input throws here because there is no
			// null check.
			for ( int i = 0; i < text.Length ; i++)
			{
				char charVal = text[i];
				if ( ( charVal >= '0' && charVal <= '9' ) || ( charVal >= 'a' && charVal <= 'z' ) || ( charVal >= 'A' && charVal <= 'Z' ) )
					sb.Append(charVal);
			}

			return sb.ToString();
		}

		/// <summary>
		/// Write text to file.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="text"></param>
		public static void writeFile(
			string	path,
			string	text )
		{
			// FileMode.Create truncates an existing file. StreamWriter writes UTF-8 without a byte
			// order mark by default.
			using ( FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write) )
			{
				using ( StreamWriter sw = new StreamWriter(fs) )
				{
					sw.Write(text);
				}
			}
		}

		/// <summary>
		/// Write bytes to file.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="data"></param>
		public static void writeFile(
			string	path,
			byte[]	data )
		{
			using ( FileStream fs = new FileStream(path, FileMode.Create, FileAccess.Write) )
			{
				fs.Write(data, 0, data.Length);
			}
		}

		/// <summary>
		/// Append text to file.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="text"></param>
		public static void appendFile(
			string	path,
			string	text )
		{
			// FileShare.Read lets other readers open the file while the append is in progress, but
			// it does not let other writers in.
			using ( FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write, FileShare.Read) )
			{
				using ( StreamWriter sw = new StreamWriter(fs) )
				{
					sw.Write(text);
				}
			}
		}

		/// <summary>
		/// Read text from file.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string readFile(
			string path )
		{
			string text = null;
			// FileShare.ReadWrite allows the file to be read while another process still has it
			// open for writing, as a log file would be.
			using ( FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) )
			{
				using ( StreamReader sr = new StreamReader(fs) )
				{
					text = sr.ReadToEnd();
					sr.Close();
				}
			}

			return text;
		}

		/// <summary>
		/// Read bytes from file.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static byte[] readBytes(
			string path )
		{
			byte[] data = null;
			// getFileSize returns -1 on failure, and ReadBytes rejects a negative count. The cast
			// also truncates files over 2 GB.
			int length = (int)getFileSize(path);
			using ( FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite) )
			{
				using ( BinaryReader br = new BinaryReader(fs) )
				{
					data = br.ReadBytes(length);
					br.Close();
				}
			}

			return data;
		}

		/// <summary>
		/// Return folder of the application executable.
		/// </summary>
		/// <returns></returns>
		public static string getApplicationPath( )
		{
			return getPath(Application.ExecutablePath);
		}

		/// <summary>
		/// Return true if file exists.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static bool fileExists(
			string path )
		{
			return File.Exists(path);
		}

		/// <summary>
		/// Return file size or -1 on failure.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static long getFileSize(
			string path )
		{
			try
			{
				FileInfo fi = new FileInfo(path);
				return fi.Length;
			}
			catch
			{
				return -1;
			}
		}

		/// <summary>
		/// Return file name part of path.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string getFileName(
			string path )
		{
			// Only the backslash is treated as a separator, so forward-slash paths are returned
			// whole.
			int i = path.LastIndexOf('\\');
			if ( i >= 0 )
				return path.Substring(i + 1);
			else
				return path;
		}

		/// <summary>
		/// Return folder part of path including the trailing backslash.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string getPath(
			string path )
		{
			// When there is no backslash, the whole input is returned unchanged rather than an
			// empty folder.
			int i = path.LastIndexOf('\\');
			if ( i >= 0 )
				return path.Substring(0, i + 1);
			else
				return path;
		}

		/// <summary>
		/// Add trailing backslash to path.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string addBackslash(
			string path )
		{
			// An empty path becomes a lone backslash, which is a root-relative path.
			if ( path.Length < 1 )
				return "\\";
			else if ( path[path.Length - 1] != '\\' )
				return path + "\\";
			else
				return path;
		}

		/// <summary>
		/// Return lower case file extension without the dot.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string getExtension(
			string path )
		{
			// The last dot anywhere in the path is used, so a dotted folder name with an
			// extensionless file yields part of the folder name. Call this on the file name alone
			// to avoid that.
			int i = path.LastIndexOf('.');
			if ( i < 0 )
				return "";
			else
				return path.Substring(i + 1).ToLower();
		}

		/// <summary>
		/// Return file name without extension.
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public static string getFileTitle(
			string path )
		{
			string fileName = getFileName(path);
			string extension = getExtension(fileName);
			if ( extension.Length < 1 )
				return fileName;
			else
				return fileName.Substring(0, fileName.Length - extension.Length - 1);
		}

		/// <summary>
		/// Build a compact file name of limited length from path.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="maxLength"></param>
		/// <returns></returns>
		public static string makeFileName(
			string	path,
			int		maxLength )
		{
			// Capitalizing before removing spaces turns "loan summary.pdf" into "LoanSummary.pdf".
			// The truncation applies to the title only; the extension is appended after it.
			string name = capitalizeWords(getFileTitle(path));
			name = name.Replace(" ", "").Replace("\\", "").Replace("/", "").Replace("*", "").Replace("?", "");
			if ( name.Length > maxLength )
				name = name.Substring(0, maxLength);
			return name + "." + getExtension(path).ToLower();
		}

		/// <summary>
		/// Capitalize first letter of each word and lower case the rest.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string capitalizeWords(
			string text )
		{
			bool startOfWord = true;
			string newText = "";
			for ( int i = 0 ; i < text.Length ; i++ )
			{
				char c = text[i];
				if ( startOfWord )
				{
					// Leading blanks and underscores are dropped before a word starts. After that,
					// every blank is normalized to a single space per character, and consecutive
					// blanks collapse because of the startOfWord flag.
					if ( c > ' ' && c != '_' )
					{
						newText += c.ToString().ToUpper();
						startOfWord = false;
					}
				}
				else
				{
					if ( c <= ' ' )
					{
						newText += " ";
						startOfWord = true;
					}
					else if ( c == '_' )
					{
						newText += "_";
						startOfWord = true;
					}
					else
						newText += c.ToString().ToLower();
				}
			}

			return newText;
		}

		/// <summary>
		/// Encode string value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string encodeString(
			string		value )
		{
			string encodedString = "";
			if ( value != null )
			{
				for ( int i = 0 ; i < value.Length ; i++ )
				{
					char c = value[i];

					if ( c == ' ' )
					{
						encodedString += "+";
					}
					else
						if ( c == '*' )
					{
						encodedString += "*";
					}
						else if ( c <= ',' || c == '/' || c == ':' || c == ';' || c == '<' || c == '=' || c == '>' || c == '[' || c == '\\' || c == ']' || c == '^' || c == '\'' || c == ',' || c == '+' || c >= '{' )
					{
						// Characters above 255 take the four-digit form "%uXXXX", which decodeString
						// reads back.
						if ( c > 255 )
							encodedString += "%u" + ((int)c).ToString("X4");
						else
							encodedString += "%" + ((int)c).ToString("X").PadLeft(2, '0');
					}
					else
						encodedString += c;
				}
			}

			return encodedString;
		}

		/// <summary>
		/// Decode string value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string decodeString(
			string		value )
		{
			string decodedString = "";
			if ( value != null )
			{
				for ( int i = 0 ; i < value.Length ; i++ )
				{
					char c = value[i];

					// A '+' always decodes to a space. A literal plus survives the round trip only
					// because encodeString writes it as "%2B".
					if ( c == '+' )
						decodedString += " ";
					else if ( c == '%' )
					{
						// "%uXXXX" holds a character above 255.
						bool wide = ( i + 1 < value.Length && value[i + 1] == 'u' );
						try
						{
							// Incomplete or invalid escapes such as "%G1", or a '%' at the end of
							// the string, are dropped silently. The escape's characters after the
							// '%' are still skipped below.
							string hex = wide ? value.Substring(i + 2, 4) : value.Substring(i + 1, 2);
							int dec = Convert.ToInt32(hex, 16);
							char ascii = (char)dec;
							decodedString += ascii;
						}
						catch
						{
						} // Eat any exceptions.

						i += wide ? 5 : 2;
					}
					else
						decodedString += c;
				}
			}

			return decodedString;
		}

		/// <summary>
		/// Encode string value using HTML tags.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string encodeHTML(
			string value)
		{
			// The ampersand must be replaced first; otherwise the '&' in entities added later
			// would be escaped a second time.
			value = value.Replace("&", "&amp;");
			value = value.Replace("<", "&lt;");
			value = value.Replace(">", "&gt;");
			value = value.Replace("\"", "&quot;");
			// The apostrophe is written as "&#39" with no semicolon, and decodeXML matches exactly
			// that form.
			value = value.Replace("'", "&#39"); // The ";" (semicolon) is eaten somewhere along the line if it was added.
			return value;
		}

		/// <summary>
		/// Decode string value from HTML tags.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string decodeHTML(
			string value)
		{
			string decodedValue = decodeXML(value);
			// One pass reduces each pair of spaces to a single space, so "a    b" (four spaces)
			// becomes "a  b" with two still left.
			decodedValue = decodedValue.Replace("  ", " ");

			return decodedValue.Trim() ;
		}

		/// <summary>
		/// Decode XML value.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string decodeXML(
			string value)
		{
			// Non-breaking spaces are turned into ordinary spaces, so they are lost when later
			// cleanup trims or squeezes the text.
			string decodedValue = value.Replace("&nbsp;", " ");
			decodedValue = decodedValue.Replace("&#160;", " ");
			decodedValue = decodedValue.Replace("&lt;", "<");
			decodedValue = decodedValue.Replace("&gt;", ">");
			decodedValue = decodedValue.Replace("&copy;", "(c)");
			decodedValue = decodedValue.Replace("&quot;", "\"");
			decodedValue = decodedValue.Replace("&#39", "'");
			// "&amp;" is decoded last so that "&amp;lt;" produces the literal text "&lt;" rather
			// than "<".
			decodedValue = decodedValue.Replace("&amp;", "&");
			return decodedValue.Trim() ;
		}

		/// <summary>
		/// Get first word in string.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string firstWord(
			string text )
		{
			text = Misc.trim(text);
			int i = text.IndexOf(' ');

			if ( i < 0 )
				return text;
			else
				return text.Substring(0, i);
		}

		/// <summary>
		/// Get first word in string rejecting '-' and '/'.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static string nextName(
			string text )
		{
			string line = Misc.firstWord(text);
			// Cutting happens only when i > 0, so a word that starts with '-' or '/' is returned
			// whole. For example, "12/5" gives "12".
			int i = line.IndexOfAny(new char[] {'-','/'});
			if ( i > 0 )
			{
				line = line.Substring(0, i);
			}

			return line;
		}

		/// <summary>
		/// Check if string is all numeric and spaces.
		/// </summary>
		/// <param name="text"></param>
		/// <returns></returns>
		public static bool isAllNumericAndSpaces(
			string text )
		{
			bool isAllNumericAndSpaces = true;
			// An empty string counts as all numeric and returns true.
			for ( int i = 0 ; i < text.Length ; i++ )
			{
				char c = text[i];
				if ( c != ' ' && ( c < '0' || c > '9' ) )
				{
					isAllNumericAndSpaces = false;
					break;
				}
			}

			return isAllNumericAndSpaces;
		}

		/// <summary>
		/// Get resource manifest string.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static string getResource(
			string name)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			string assemblyName = assembly.FullName;
			// Resource names are prefixed with the assembly simple name, which is the text before
			// the first comma of FullName. This matches the default manifest naming only when the
			// root namespace equals the assembly name.
			int i = assemblyName.IndexOf(',');
			assemblyName = assemblyName.Substring(0, i);
			name = assemblyName + "." + name;
			return getManifestResource(name);
		}

		/// <summary>
		/// Get resource manifest string by its full name.
		/// </summary>
		/// <param name="fullName"></param>
		/// <returns></returns>
		public static string getManifestResource(
			string fullName)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			// GetManifestResourceStream returns null for an unknown name, and the StreamReader
			// constructor then throws ArgumentNullException.
			using( Stream stream = assembly.GetManifestResourceStream(fullName) )
			{
				using( StreamReader sr = new StreamReader(stream) )
				{
					return sr.ReadToEnd();
				}
			}
		}

		/// <summary>
		/// Return resource manifest stream.
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		public static Stream getResourceStream(
			string name)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			string assemblyName = assembly.FullName;
			int i = assemblyName.IndexOf(',');
			assemblyName = assemblyName.Substring(0, i);
			name = assemblyName + "." + name;
			return getManifestResourceStream(name);
		}

		/// <summary>
		/// Return resource manifest stream by its full name.
		/// </summary>
		/// <param name="fullName"></param>
		/// <returns></returns>
		public static Stream getManifestResourceStream(
			string fullName)
		{
			Assembly assembly = Assembly.GetExecutingAssembly();
			return assembly.GetManifestResourceStream(fullName);
		}

		/// <summary>
		/// Format values as a tab separated line.
		/// </summary>
		/// <param name="values"></param>
		/// <returns></returns>
		public static string formatTabbed(
			params object[] values)
		{
			string format = "";
			for ( int i = 0 ; i < values.Length ; i++ )
			{
				if ( format.Length > 0 )
					format += "\t";
				// The format builds placeholders such as "{0}\t{1}\t{2}", so braces inside values
				// are not interpreted as format items.
				format += "{" + i + "}";
			}

			return string.Format(format, values);
		}

		/// <summary>
		/// Display error alert.
		/// </summary>
		/// <param name="message"></param>
		public static void showErrorAlert(
			string message )
		{
			System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(message,"Error",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Warning);
		}

		/// <summary>
		/// Display success alert.
		/// </summary>
		/// <param name="message"></param>
		public static void showSuccessAlert(
			string message )
		{
			System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show(message,"Success",System.Windows.Forms.MessageBoxButtons.OK,System.Windows.Forms.MessageBoxIcon.Information);
		}

		/// <summary>
		/// Display info alert.
		/// </summary>
		/// <param name="message"></param>
		public static void showInfoAlert(
			string message )
		{
			System.Windows.Forms.MessageBox.Show(message, "Information", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
		}

		/// <summary>
		/// Display yes/no prompt.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public static System.Windows.Forms.DialogResult askYesNoQuestion(
			string message)
		{
			return System.Windows.Forms.MessageBox.Show(message,"Question",System.Windows.Forms.MessageBoxButtons.YesNo,System.Windows.Forms.MessageBoxIcon.Question);
		}

		/// <summary>
		/// Display yes/no/cancel.
		/// </summary>
		/// <param name="message"></param>
		/// <returns></returns>
		public static System.Windows.Forms.DialogResult askYesNoCancelQuestion(
			string message)
		{
			return System.Windows.Forms.MessageBox.Show(message,"Question",System.Windows.Forms.MessageBoxButtons.YesNoCancel,System.Windows.Forms.MessageBoxIcon.Question);
		}

		/// <summary>
		/// Determine if the foreground window belongs to this process.
		/// </summary>
		/// <returns></returns>
		public static bool isWindowAlive( )
		{
			IntPtr hWnd = GetForegroundWindow();
			// No foreground window, or one owned by another process, counts as not alive.
			if ( hWnd .Equals(IntPtr.Zero))
				return false;

			int currentProcessId = Process.GetCurrentProcess().Id;

			int reference = 0 ;
			// A return of 0 means the handle was invalid, so the window is treated as not owned by
			// this process.
			if ( 0 == GetWindowThreadProcessId( hWnd , out reference))
				return false ;

			return reference == currentProcessId ;

		}

		/// <summary>
		/// Return left edge of the window, or 0 when it cannot be read.
		/// </summary>
		/// <param name="hWnd"></param>
		/// <returns></returns>
		public static int GetPosX(
			IntPtr hWnd )
		{
			RECT rect;
			if ( !GetWindowRect( hWnd, out rect ) )
				return 0;

			return rect.Left;
		}

		/// <summary>
		/// Return left edge of the Encompass main window.
		/// </summary>
		/// <returns></returns>
		public static int GetPipelinePosX( )
		{
			return GetPosX(LoanMonitor.pipelineForm.Handle);
		}

		/// <summary>
		/// Return id of the process owning the window.
		/// </summary>
		/// <param name="hWnd"></param>
		/// <returns></returns>
		public static int getWindow(
			IntPtr hWnd )
		{
			int reference = 0;
			if ( 0 == GetWindowThreadProcessId( hWnd, out reference) )
				return 0;

			return reference;
		}

		/// <summary>
		/// Get current Process Id.
		/// </summary>
		/// <returns></returns>
		public static int getCurrentProcessId( )
		{
			int currentProcessId = Process.GetCurrentProcess().Id;
			return currentProcessId;
		}

		/// <summary>
		/// Select the text in the edit part of the combo box.
		/// </summary>
		/// <param name="combobox"></param>
		/// <returns></returns>
		public static bool hideDropDown( ComboBox combobox )
		{
			COMBOBOXINFO cbInfo = new COMBOBOXINFO() ;
			cbInfo.cbSize = Marshal.SizeOf ( cbInfo ) ;

			if ( GetComboBoxInfo ( combobox.Handle, ref cbInfo ) )
			{
				if (cbInfo.hwndItem != IntPtr.Zero)
				{
					// The caret is placed at the end of the edit text, since EM_SETSEL with start
					// equal to the length and end 0 collapses to that position. This deselects the
					// text rather than hiding the list.
					int res = SendMessage(cbInfo.hwndItem, WM_GETTEXTLENGTH, 0, 0);
					int res1 = SendMessage(cbInfo.hwndItem, EM_SETSEL, res, 0);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Set start of month.
		/// </summary>
		/// <param name="X_date"></param>
		/// <returns></returns>
		public static DateTime startOfMonth(DateTime X_date)
		{
			DateTime dmcMonth = new DateTime(X_date.Year, X_date.Month, 1);
			return dmcMonth;
		}

		/// <summary>
		/// Get start of week.
		/// </summary>
		/// <param name="X_date"></param>
		/// <returns></returns>
		public static DateTime startOfWeek(DateTime X_date)
		{
			DateTime dmcWeek = new DateTime(X_date.Year, X_date.Month, X_date.Day);
			// The time of day is dropped, and the loop walks back at most 6 days. A Monday input
			// returns itself.
			while (dmcWeek.DayOfWeek != DayOfWeek.Monday)
				dmcWeek = dmcWeek.AddDays(-1);
			return dmcWeek;
		}

		/// <summary>
		/// Get the previous work day.
		/// </summary>
		/// <param name="X_date"></param>
		/// <returns></returns>
		public static DateTime startOfWorkWeek(DateTime X_date)
		{
			DateTime dmcWeek = new DateTime(X_date.Year, X_date.Month, X_date.Day);
			// The loop always moves back at least one day and skips Saturday and Sunday. For
			// example, Monday goes to the previous Friday and Wednesday goes to Tuesday.
			do
			{
				dmcWeek = dmcWeek.AddDays(-1);
			} while (dmcWeek.DayOfWeek != DayOfWeek.Monday && dmcWeek.DayOfWeek != DayOfWeek.Tuesday && dmcWeek.DayOfWeek != DayOfWeek.Wednesday && dmcWeek.DayOfWeek != DayOfWeek.Thursday && dmcWeek.DayOfWeek != DayOfWeek.Friday);

			return dmcWeek;
		}

		/// <summary>
		/// Set required scheme.
		/// </summary>
		/// <param name="control"></param>
		public static void setRequiredScheme(
			TextBox control )
		{
			// Disabled controls keep whatever background color they already have. A filled field
			// is tinted light yellow and an empty one is white.
			if ( control.Enabled )
			{
				if ( control.Text.Length > 0 )
					control.BackColor = Color.FromArgb(0xFF, 0xFF, 0xDC);
				else
					control.BackColor = Color.White;
			}
		}

		/// <summary>
		/// Set required scheme.
		/// </summary>
		/// <param name="control"></param>
		public static void setRequiredComboBoxScheme(
			ComboBox control )
		{
			if ( control.Enabled )
			{
				if ( control.SelectedItem != null && control.SelectedItem.ToString().Length > 0 )
					control.BackColor = Color.FromArgb(0xFF, 0xFF, 0xDC);
				else
					control.BackColor = Color.White;
			}
		}

		/// <summary>
		/// Return combobox selected value.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public static string getSelectedComboBoxValue(
			ComboBox control )
		{
			if ( control.SelectedItem != null )
				return control.SelectedItem.ToString();
			else
				return "";
		}

		/// <summary>
		/// Select all list view items.
		/// </summary>
		/// <param name="listView"></param>
		public static void copyAllListViewToClipboard(
			ListView listView )
		{
			foreach (ListViewItem lvi in listView.Items)
				lvi.Selected = true;
		}

		/// <summary>
		/// Copy summary data to clipboard.
		/// </summary>
		/// <param name="listView"></param>
		/// <param name="selectedOnly"></param>
		public static void copyListViewToClipboard(
			ListView	listView,
			bool		selectedOnly )
		{
			StringBuilder sb = new StringBuilder();

			// A header row is written only when more than one item is selected, regardless of
			// selectedOnly.
			if ( listView.SelectedItems.Count > 1 )
			{
				string line = "";
				foreach ( ColumnHeader ch in listView.Columns)
				{
					if ( line.Length > 0 )
						line += "\t";
					line += ch.Text;
				}

				sb.Append(line + "\r\n");
			}

			foreach ( ListViewItem lvi in listView.Items )
			{
				bool add = true ;
				if ( selectedOnly && !lvi.Selected )
					add = false ;
				if ( add )
				{
					string line = "";
					foreach ( ListViewItem.ListViewSubItem lviSub in lvi.SubItems )
					{
						if ( line.Length > 0 )
							line += "\t";
						line += lviSub.Text;
					}

					line += "\r\n";
					sb.Append(line);
				}
			}
			copyToClipboard(sb.ToString(), 5);
		}

		/// <summary>
		/// Copy data to clipboard.
		/// </summary>
		/// <param name="text"></param>
		/// <param name="nLoops"></param>
		public static void copyToClipboard(
			string	text,
			int		nLoops )
		{
			bool found	= false;
			// The clipboard can be briefly locked by another process. Each failed attempt pumps
			// messages and waits 20 ms before retrying, so with nLoops of 0 nothing is copied and
			// the error alert is shown.
			for ( int i = 0 ; i < nLoops ; i++ )
			{
				try
				{
					// Clearing first means a later failure leaves the clipboard empty rather than
					// holding stale data; a clipboard held by another process is retried here too.
					Clipboard.Clear();
					Clipboard.SetText( text , TextDataFormat.Text ) ;
					found = true;
				}
				catch
				{
					Application.DoEvents();
					Application.DoEvents();
					Thread.Sleep(20);
				}

				if ( found )
					break;
			}

			if ( !found )
				showErrorAlert("Cannot copy data to clipboard.");
		}

		/// <summary>
		/// Select all for box.
		/// </summary>
		/// <param name="control"></param>
		public static void selectAll(
			TextBox control)
		{
			// Resetting the length before the start avoids a momentary selection that would run
			// past the text end.
			control.SelectionLength = 0;
			control.SelectionStart = 0;
			control.SelectionLength = control.TextLength;
		}

		/// <summary>
		/// Adjust number for KB mask.
		/// </summary>
		/// <param name="dtbox"></param>
		public static void adjustNumber(
			TextBox	dtbox)
		{
			try
			{
				// Currency parsing uses the current culture, so a thousands separator and a symbol
				// like "$1,234.50" are accepted. Unparseable input is reset to zero currency.
				decimal dec = decimal.Parse(dtbox.Text, NumberStyles.Currency);
				dtbox.Text = dec.ToString("c");
			}
			catch
			{
				dtbox.Text = ((decimal)0).ToString("c");
			}
		}

		/// <summary>
		/// Get HTM string from color.
		/// </summary>
		/// <param name="acolor"></param>
		/// <returns></returns>
		public static string GetHtmlStringFromColor(
			Color acolor)
		{
			string htm = "#";

			byte b;
			b = acolor.R;
			htm += b.ToString("X2");

			b = acolor.G;
			htm += b.ToString("X2");

			b = acolor.B;
			htm += b.ToString("X2");

			return htm;
		}

		/// <summary>
		/// Return true if string is valid port.
		/// </summary>
		/// <param name="tcpPort"></param>
		/// <returns></returns>
		public static bool isValidPort(
			string tcpPort)
		{
			try
			{
				int port = Convert.ToInt32(tcpPort);
				// Only non-privileged ports are accepted, up to 65535 itself.
				if (port > 1023 && port <= 65535)
					return true;
			}
			catch
			{
			}

			return false;
		}

		/// <summary>
		/// Return true is there is a specified match.
		/// </summary>
		/// <param name="townName"></param>
		/// <param name="statedName"></param>
		/// <param name="zipCode"></param>
		/// <returns></returns>
		public static bool isMatch(
			string townName,
			string statedName,
			string zipCode)
		{
			// The second name, when it is non-empty, takes precedence over the first. Comparison
			// then ignores case and any character that is not alphanumeric.
			string stateName = townName;
			if (!string.IsNullOrEmpty(statedName))
				stateName = statedName;

			string stateCode = getAlphanumericString(stateName);
			string zipTest = getAlphanumericString(zipCode);

			return string.Equals(stateCode, zipTest, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Return alphanumeric string.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string getAlphanumericString(
			string value)
		{
			if ( value == null )
				return "";

			string ret = "";
			for ( int i = 0 ; i < value.Length ; i++ )
			{
				char c = value[i];
				if ( c >= '0' && c <= '9' )
					ret += c;
				else if ( c >= 'a' && c <= 'z' )
					ret += c;
				else if ( c >= 'A' && c <= 'Z' )
					ret += c;
			}

			return ret.ToUpper();
		}

		/// <summary>
		/// Return true is there is a specified match.
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <param name="keepChars"></param>
		/// <returns></returns>
		public static bool isMatch2(
			string value1,
			string value2,
			string keepChars)
		{
			string first = getAlphanumericString2(value1, keepChars);
			string second = getAlphanumericString2(value2, keepChars);

			return string.Equals(first, second, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Return alphanumeric string.
		/// </summary>
		/// <param name="value"></param>
		/// <param name="tozKeep"></param>
		/// <returns></returns>
		private static string getAlphanumericString2(
			string value,
			string tozKeep)
		{
			if (value == null)
				return "";

			string ret = "";
			for (int i = 0; i < value.Length; i++)
			{
				char c = value[i];
				if (c >= '0' && c <= '9')
					ret += c;
				else if (c >= 'a' && c <= 'z')
					ret += c;
				else if (c >= 'A' && c <= 'Z')
					ret += c;
				else if (tozKeep.IndexOf(c) >= 0)
					ret += c;
			}

			return ret.ToUpper();
		}

		/// <summary>
		/// Get magnification factor from the control's DPI.
		/// </summary>
		/// <param name="control"></param>
		/// <returns></returns>
		public static double getMagFactor(
			Control control)
		{
			double ret = 1;
			try
			{
				Graphics graphics = control.CreateGraphics();
				try
				{
					// At 96 DPI this gives about 0.97, and at 144 DPI about 1.45. A failure to
					// create graphics leaves the factor at 1.
					ret = .0101 * (graphics.DpiX);
				}
				finally
				{
					graphics.Dispose();
				}
			}
			catch
			{
			}
			return ret;
		}

		/// <summary>
		/// Get magnification factor from the graphics DPI.
		/// </summary>
		/// <param name="graphics"></param>
		/// <returns></returns>
		public static double getMagFactor(
			Graphics graphics)
		{
			double ret = (.0101) * (graphics.DpiX);
			return ret;
		}

		/// <summary>
		/// Adjust ListViewItem color for odd rows.
		/// </summary>
		/// <param name="lvi"></param>
		/// <param name="rowCounter"></param>
		public static void setOddListViewColor(
			ListViewItem lvi,
			int	rowCounter)
		{
			// The tint is applied to even counters. Every subitem is set as well, so that subitems
			// which do not inherit the item's color are still covered.
			if (rowCounter % 2 == 0)
			{
				lvi.BackColor = Color.FromArgb(240, 240, 240);
				foreach (ListViewItem.ListViewSubItem sub in lvi.SubItems)
				{
					sub.BackColor = Color.FromArgb(240, 240, 240);
				}
			}
		}

		/// <summary>
		/// Resize right.
		/// </summary>
		/// <param name="listView"></param>
		public static void resizeRight(
			ListView	listView)
		{
			// An empty column collection throws here.
			ColumnHeader lastColumn = listView.Columns[ (listView.Columns.Count - 1) ] ;
			saveColumnWidth( lastColumn ) ;
		}

		/// <summary>
		/// Save column width.
		/// </summary>
		/// <param name="ch"></param>
		public static void saveColumnWidth(
			ColumnHeader ch)
		{
			if(ch == null || ch.ListView == null)
				return;

			int width = 0;     // sum of all the column's width but this one
			ListView lv = ch.ListView;

			if ( lv.Columns.Count > 1 )
			{
				for (int x = 0; x < lv.Columns.Count; x++)
				{
					ColumnHeader _ch = lv.Columns[x];
					// add up the widths
					if( !(_ch == ch) )
						width += _ch.Width;
				}
			}

			// The column is sized so that all columns together exactly fill the client width. The
			// result can be zero or negative when the other columns are already wider.
			ch.Width = lv.ClientSize.Width - width;
		}

		/// <summary>
		/// Lock width of columns.
		/// </summary>
		/// <param name="listView"></param>
		/// <param name="columns"></param>
		public static void lockColumnWidth(
			ListView listView,
			ColumnHeader[] columns)
		{
			List<ColumnHeader> locked = new List<ColumnHeader>();
			if ( columns != null )
				locked.AddRange(columns);

			int widthToUse = listView.ClientSize.Width;

			foreach ( ColumnHeader lockedColumn in locked)
			{
				widthToUse -= lockedColumn.Width;
			}

			if ( listView.Columns.Count > 0 )
			{
				// Fixed columns are subtracted first, and the remainder is split evenly among the
				// others. If every column is locked, the divisor is zero, and for doubles this
				// yields infinity, which is then cast to int.
				int twidth = (int)(1.0 * widthToUse / (listView.Columns.Count - locked.Count));

				List<ColumnHeader> regularColumns = new List<ColumnHeader>();
				for (int i = 0; i < listView.Columns.Count; i++)
				{
					ColumnHeader ch = listView.Columns[i];

					if ( locked.Contains(ch) )
						continue;

					regularColumns.Add(ch);
				}

				for (int i = 0; i < regularColumns.Count - 1; i++)
				{
					ColumnHeader ch = regularColumns[i];
					ch.Width = twidth;
				}

				// The last unlocked column absorbs any rounding remainder so the row fills the
				// client width exactly. Locking every column leaves this list empty, and indexing
				// it then throws.
				saveColumnWidth(regularColumns[regularColumns.Count - 1]);
			}

		}

		/// <summary>
		/// Return number only.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string getNumberOnly(
			string value)
		{
			string ret = "";
			foreach (char c in value)
			{
				if ( c >= '0' && c <= '9' )
					ret += c;
			}
			return ret;
		}

		/// <summary>
		/// Format number.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string formatNumber(
			string value)
		{
			value = getNumberOnly(value);
			// Ten digits are formatted as 3-3-4. Any extra leading digits become a prefix, so
			// "15551234567" gives "1-555-123-4567". Fewer than ten digits are returned
			// unseparated.
			if ( value.Length == 10)
				return value.Substring(0, 3) + "-" + value.Substring(3,3) + "-" + value.Substring(6);
			else if ( value.Length > 10 )
			{
				int prefixLength = value.Length - 10;
				return value.Substring(0, prefixLength) + "-" + value.Substring(prefixLength, 3) + "-" + value.Substring(prefixLength + 3, 3) + "-" + value.Substring(prefixLength + 6);
			}
			else
				return value;
		}

		/// <summary>
		/// Start a new line before each quoted value that follows a comma.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string csvToTab(
			string value)
		{
			// Line breaks that already precede a quoted field are removed first, so the final
			// replacement does not produce doubled breaks.
			return value.Replace(",\r\n\"", ",\"").Replace(",\r\"", ",\"").Replace(",\n\"", ",\"").Replace(",\"", ",\r\n\"");
		}

		/// <summary>
		/// Initialize string value to empty string if null.
		/// </summary>
		/// <param name="val"></param>
		public static void zInit(
			ref string val)
		{
			if ( val == null )
				val = "";
		}

		/// <summary>
		/// Remove a list from another list.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="items"></param>
		/// <param name="removeItems"></param>
		public static void RemoveItems<T>(
			List<T> items,
			List<T> removeItems)
		{
			foreach (T removeThing in removeItems)
			{
				bool removed = items.Remove(removeThing);
			}
		}

		/// <summary>
		/// Return current version.
		/// </summary>
		/// <returns></returns>
		public static string getVersion()
		{
			// Get the executing assembly's version number.
			var version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
			return version.ToString();
		}

		/// <summary>
		/// Return Y/N based on condition.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string YorN(
			bool value)
		{
			if (value)
				return "Y";
			else
				return "";
		}

		/// <summary>
		/// Display exception.
		/// </summary>
		/// <param name="e"></param>
		public static void showExceptionAlert(
			Exception e)
		{
			string message = e.Message;
			if ( e.InnerException != null )
			{
				// Only one level is unwrapped, and the inner message replaces the outer one.
				message = e.InnerException.Message;
			}

			showErrorAlert ("Error: " + message);
		}

		/// <summary>
		/// Format date.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string formatDate(
			string value)
		{
			try
			{
				// Parsing uses the current culture, and any failure, including null, gives an
				// empty string. The output is always ISO date order.
				DateTime date = Convert.ToDateTime(value);
				return date.ToString("yyyy-MM-dd");
			}
			catch
			{
			}

			return "";
		}

		/// <summary>
		/// Fixup string to allow CSV export.
		/// </summary>
		/// <param name="data"></param>
		/// <returns></returns>
		public static string csvDataForCopyPaste(
			string data)
		{
			// The ampersand is escaped first so that the entities added below are not escaped a
			// second time. All line break forms become ";crlf;" so that a value stays on one
			// pasted line.
			data = data.Replace("&", "&amp;");
			data = data.Replace("\r\n", ";crlf;");
			data = data.Replace("\r", ";crlf;");
			data = data.Replace("\n", ";crlf;");
			data = data.Replace(">", "&gt;");
			data = data.Replace("<", "&lt;");
			// An apostrophe is stored as "&#39", as encodeHTML writes it and decodeXML reads it,
			// while real double quotes are doubled in CSV style.
			data = data.Replace("'", "&#39");
			data = data.Replace("\"", "\"\"");

			if ( data.Contains(","))
			{
				data = "\"" + data + "\"";
			}

			return data;
		}
	}
}
