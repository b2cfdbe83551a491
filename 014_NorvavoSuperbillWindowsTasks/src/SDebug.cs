/*
 * Wraps System.Diagnostics.Debug behind a single static instance that holds a noise level, so
 * callers can filter messages by severity. Through DetailTraceListener, each written message can
 * also be prefixed with a timestamp and the calling method's signature. Init must run before any
 * level check or NL access, because Instance throws while _instance is null. Most public methods
 * carry Conditional("SDebug"), so calls to them compile away in any caller that does not define
 * that symbol. AutoFlush, IndentLevel, IndentSize and Listeners act directly on the process-wide
 * Debug settings, not on the instance.
 */
using System;
using System.IO;
using System.Configuration;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using System.Reflection;

namespace Norvavo.Superbill.Windows.Tasks
{
	/****************************************************************************
	 *
	 *  SDebug - a simple debug utility
	 * 
	 *	- To use in release build, define the SDebug symbol.
	 *
	 * This class uses the facilities provided in System.Diagnostics.Debug
	 *   and System.Diagnostic.TraceListener.
	 *
	 */

	public class SDebug
	{
		// members
		private static SDebug _instance = null;

		/// <summary>
		/// Throws a plain Exception while _instance is null; nothing is created here, only Init
		/// assigns the instance.
		/// </summary>
		protected static SDebug GetInstance()
		{
			if ( _instance == null )
				throw new Exception( "Not initialized.  Please use SDebug.Init() to initialize first" );
			return _instance;
		}

		/// <summary>
		/// NL and every level check read through this property, so any compiled-in Write, Assert,
		/// Fail or Tag call made before Init throws.
		/// </summary>
		protected static SDebug Instance
		{
			get
			{
				if ( _instance == null )
					throw new Exception( "Not initialized.  Please use SDebug.Init() to initialize first" );
				return _instance;
			}
		}

		protected static void CheckInit()
		{
			if ( _instance == null )
				throw new Exception( "Not initialized.  Please use SKDebug.Init() to initialize first" );
		}

		/// <summary>
		/// CheckLevel compares these by underlying value (Silent 0, Error 1, Warning 2, Info 3,
		/// Verbos 4, Info2 5, Info3 6), so declaration order is the threshold order and inserting a
		/// member shifts every level after it.
		/// </summary>
		public enum NoiseLevel
		{
			Silent,
			Error,
			Warning,
			Info,
			Verbos,
			Info2,	// more detailed Info
			Info3,	// most detailed Info
		};
		/// <summary>
		/// Threshold read through NL: a message passes when its mapped level is numerically at or
		/// below this value, so the default Error lets through only Error and anything mapped to
		/// Silent.
		/// </summary>
		private NoiseLevel _noiseLevel = NoiseLevel.Error;	// default noiselevel

		/// <summary>
		/// Chooses whether Initialize opens a log file; ToFile and DetailToFile both call
		/// GetFileStream with the same options.
		/// </summary>
		public enum LogFormat
		{
			None,
			ToFile,			// write to log file
			DetailToFile	// write with class, method name, timestamps
		};

		/// <summary>
		/// GetFileStream maps Append to FileMode.Append and both Clear and NewFile to
		/// FileMode.Create; NewFile also adds a timestamp to the file name.
		/// </summary>
		public enum FileHandlingOptions
		{
			Append,	// appending to existing log file
			Clear,	// clear existing log file if any
			NewFile	// create new log file
		};



		/// <summary>
		/// Protected, so instances come only from Init or from a subclass.
		/// </summary>
		protected SDebug()
		{
		}


		// read from config. file entries
		public static void InitFromConfigFile()
		{
			// read values from config file first
			// read NoiseLevel
			string sNL = ConfigurationManager.AppSettings["SDebug.NoiseLevel"];
			// AppSettings returns null for a missing key and Enum.TryParse returns false for null,
			// so an absent setting falls to the default below.
			string sLF = ConfigurationManager.AppSettings["SDebug.LogFormat"];
			string sFOD = ConfigurationManager.AppSettings["SDebug.FileHandlingOptions"];

			NoiseLevel nl;
			// This TryParse overload is case-sensitive and also accepts numeric text, so "3"
			// yields Info while "info" falls back to Error.
			if ( Enum.TryParse( sNL, out nl ) == false ) // default to Error
				nl = NoiseLevel.Error;

			FileHandlingOptions fo;
			if ( Enum.TryParse( sFOD, out fo ) == false ) // default to Clear
				fo = FileHandlingOptions.Clear;

			// read LogFormat Type
			LogFormat lf;
			if ( Enum.TryParse( sLF, out lf ) == false ) // default to DetailToFile
				lf = LogFormat.DetailToFile;
		}

		// Init()
		// 	Prior to use Debug facility, call this method to initialize it.
		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Init()
		{
			// Each call replaces any existing instance, so calling Init again resets the noise
			// level to its Error default.
			_instance = new SDebug();
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Init( NoiseLevel nl )
		{
			_instance = new SDebug();
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Init( NoiseLevel nl, LogFormat lf, FileHandlingOptions fo )
		{
			_instance = new SDebug();
		}

		// for internal use
		[System.Diagnostics.Conditional( "SDebug" )]
		private void Initialize( NoiseLevel nl, LogFormat lf, FileHandlingOptions fo )
		{
			// NL writes through Instance, so _instance must already be set when this runs.
			NL = nl;
			// Debug.AutoFlush is global, so from here on every Debug listener flushes after each
			// write.
			AutoFlush = true;

			Stream stream = null;
			switch ( lf )
			{
				// With LogFormat.None no file is opened and stream stays null.
				case LogFormat.None:
					break;

				case LogFormat.ToFile:
					stream = Instance.GetFileStream( fo );
					break;

				case LogFormat.DetailToFile:
					stream = Instance.GetFileStream( fo );
					break;
			}
		}


		[System.Diagnostics.Conditional( "SDebug" )]
		private void InstallSimpleLogWriter( Stream stream )
		{
			// Adds to the shared Debug.Listeners collection; listeners already present stay, so
			// output goes to all of them.
			Debug.Listeners.Add( new TextWriterTraceListener( stream ) );
		}


		[System.Diagnostics.Conditional( "SDebug" )]
		private void InstallDetailedLogWriter( Stream stream )
		{
			// DetailTraceListener puts a caller and timestamp header before each message and a
			// blank line after it.
			Debug.Listeners.Add( new DetailTraceListener( stream ) );
		}


		// return a FileStream channel
		private Stream GetFileStream( FileHandlingOptions fo )
		{
			// based on entry assembly file name
			string logFilePath = Application.ExecutablePath;
			// A value with no case keeps FileMode.Append, which creates the file if missing and
			// writes at its end.
			FileMode naf = FileMode.Append;	// default
			switch ( fo )
			{
				case FileHandlingOptions.Append:
					naf = FileMode.Append;
					break;
				case FileHandlingOptions.Clear:
					// FileMode.Create truncates an existing file with the same name.
					naf = FileMode.Create;
					break;
				case FileHandlingOptions.NewFile:
					naf = FileMode.Create;
					// The timestamp has one-second resolution, so two NewFile logs opened within
					// the same second get the same name and the second Create truncates the first.
					logFilePath += " " + DateTime.Now.ToString( "yyyyMMdd.HHmmss" );
					break;
			}
			// For an executable named Tasks.exe this gives Tasks.exe.log beside it, or with
			// NewFile, Tasks.exe, a space, the timestamp, then .log.
			logFilePath += ".log";

			FileInfo fi = new FileInfo( logFilePath );

			Stream s = null; // default, no log file
			// Any failure to open, such as a locked or read-only file, is swallowed and null is
			// returned, so callers must handle a null stream.
			try
			{
				s = new FileStream( logFilePath, naf );
			}
			catch
			{
				// debugging goes to null if file writter can't be created.
				// ignore the file
			}
			return s;
		}



		/*
		 * Foward references
		 * 
		 */
		public static bool AutoFlush
		{
			set
			{
				// Forwards to Debug, so the value is process-wide and shared with any code that
				// uses Debug directly.
				Debug.AutoFlush = value;
			}
			get
			{
				return Debug.AutoFlush;
			}
		}

		public static int IndentLevel
		{
			set
			{
				Debug.IndentLevel = value;
			}
			get
			{
				return Debug.IndentLevel;
			}
		}

		public static int IndentSize
		{
			get
			{
				return Debug.IndentSize;
			}

			set
			{
				Debug.IndentSize = value;
			}
		}

		public static NoiseLevel NL
		{
			get
			{
				// Throws before Init because it reads through Instance.
				return Instance._noiseLevel;
			}

			set
			{
				Instance._noiseLevel = value;
			}
		}

		public static TraceListenerCollection Listeners
		{
			get
			{
				return Debug.Listeners;
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Close()
		{
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Flush()
		{
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Indent()
		{
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Unindent()
		{
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Assert( LogLevel ll, bool b )
		{
			Instance.CheckLevel( ll );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Assert( LogLevel ll, bool b, string s )
		{
			Instance.CheckLevel( ll );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Assert( LogLevel ll, bool b, string s1, string s2 )
		{
			Instance.CheckLevel( ll );
		}

		/// <summary>
		/// The overloads without a LogLevel check LogLevel.Error, which passes at every noise level
		/// except Silent.
		/// </summary>
		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Assert( bool b )
		{
			Instance.CheckLevel( LogLevel.Error );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Assert( bool b, string s )
		{
			Instance.CheckLevel( LogLevel.Error );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Assert( bool b, string s1, string s2 )
		{
			Instance.CheckLevel( LogLevel.Error );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Fail( LogLevel ll, string s )
		{
			Instance.CheckLevel( ll );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Fail( LogLevel ll, string s1, string s2 )
		{
			Instance.CheckLevel( ll );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Fail( string s )
		{
			Instance.CheckLevel( LogLevel.Error );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Fail( string s1, string s2 )
		{
			Instance.CheckLevel( LogLevel.Error );
		}


		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Tag()
		{
			// Info maps to NoiseLevel.Info (3), so this passes when NL is Info, Verbos, Info2 or
			// Info3.
			Instance.CheckLevel( LogLevel.Info );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Tag2()
		{
			// Info2 (5) passes only when NL is Info2 or Info3.
			Instance.CheckLevel( LogLevel.Info2 );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void Tag3()
		{
			// Info3 (6) passes only when NL is Info3.
			Instance.CheckLevel( LogLevel.Info3 );
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteInfo( object obj )
		{
			if ( Instance.CheckLevel( LogLevel.Info ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteInfo( object obj, string s )
		{
			if ( Instance.CheckLevel( LogLevel.Info ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteInfo2( object obj )
		{
			if ( Instance.CheckLevel( LogLevel.Info2 ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteInfo2( object obj, string s )
		{
			if ( Instance.CheckLevel( LogLevel.Info2 ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteInfo3( object obj )
		{
			if ( Instance.CheckLevel( LogLevel.Info3 ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteInfo3( object obj, string s )
		{
			if ( Instance.CheckLevel( LogLevel.Info3 ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteWarning( object obj )
		{
			if ( Instance.CheckLevel( LogLevel.Warning ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteWarning( object obj, string s )
		{
			if ( Instance.CheckLevel( LogLevel.Warning ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteError( object obj )
		{
			if ( Instance.CheckLevel( LogLevel.Error ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteError( object obj, string s )
		{
			if ( Instance.CheckLevel( LogLevel.Error ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteLine( LogLevel ll, object obj )
		{
			if ( Instance.CheckLevel( ll ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteLine( LogLevel ll, object obj, string s )
		{
			if ( Instance.CheckLevel( ll ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteLineIf( LogLevel ll, bool b, object obj )
		{
			if ( Instance.CheckLevel( ll ) )
			{
			}
		}

		[System.Diagnostics.Conditional( "SDebug" )]
		public static void WriteLineIf( LogLevel ll, bool b, object obj, string s )
		{
			if ( Instance.CheckLevel( ll ) )
			{
			}
		}


		/// <summary>
		/// Maps the caller's LogLevel to the matching NoiseLevel and returns true when that level
		/// does not exceed NL. Example: with NL Warning (2), LogLevel.Error maps to 1 and passes,
		/// while LogLevel.Info maps to 3 and fails.
		/// </summary>
		private bool CheckLevel( LogLevel ll )
		{
			NoiseLevel nl;
			switch ( ll )
			{
				case LogLevel.Error:
					nl = NoiseLevel.Error;
					break;
				case LogLevel.Info:
					nl = NoiseLevel.Info;
					break;
				case LogLevel.Info2:
					nl = NoiseLevel.Info2;
					break;
				case LogLevel.Info3:
					nl = NoiseLevel.Info3;
					break;
				case LogLevel.Warning:
					nl = NoiseLevel.Warning;
					break;
				// Any LogLevel without a case maps to Silent (0), which passes at every declared
				// noise level, Silent included.
				default:
					nl = NoiseLevel.Silent;
					break;
			}

			// Reads the static NL, which goes through Instance again, so an uninitialized state
			// throws here.
			return nl <= SDebug.NL;
		}



		/****************************************************************************
		 * Helper class to produce a detailed stacktrace in streamwriter trace output
		 * 
		 */
		public class DetailTraceListener : TextWriterTraceListener
		{
			public DetailTraceListener( Stream stream, string name )
				: base( stream, name )
			{
			}
			public DetailTraceListener( Stream stream )
				: base( stream )
			{
			}
			public DetailTraceListener( string fileName, string name )
				: base( fileName, name )
			{
			}
			public DetailTraceListener( string fileName )
				: base( fileName )
			{
			}
			public DetailTraceListener( TextWriter writer, string name )
				: base( writer, name )
			{
			}
			public DetailTraceListener( TextWriter writer )
				: base( writer )
			{
			}

			/// <summary>
			/// Wraps the message between the header line from getPre and the extra line break from
			/// getPost.
			/// </summary>
			public override void Write( string message )
			{
				base.Write( getPre() + message + getPost() );
			}
			public override void WriteLine( string message )
			{
				// The CRLF from getPost is followed by the writer's own line terminator, leaving a
				// blank line after each message.
				base.WriteLine( getPre() + message + getPost() );
			}

			/// <summary>
			/// NoInlining keeps getPre as frame 0 of its own stack trace, which is why the search
			/// below starts at frame 1.
			/// </summary>
			[MethodImplAttribute( MethodImplOptions.NoInlining )]
			private string getPre()
			{
				StringBuilder buffer = new StringBuilder();
				StackTrace st = new StackTrace();
				StackFrame sf;
				MethodBase mi;
				int k = 0;
				string fullName;
				// Walks up the stack past frames whose type name starts with System or ends with
				// DetailTraceListener or SDebug, skipping the tracing plumbing; a caller class
				// whose name matches these patterns is skipped too.
				do
				{
					k++;
					sf = st.GetFrame( k );
					mi = sf.GetMethod();
					fullName = mi.ReflectedType.FullName;
				} while ( fullName.StartsWith( "System" ) || fullName.EndsWith( "DetailTraceListener" ) || fullName.EndsWith( "SDebug" ) );

				// the first frame that is not in these class is where the call comes strom

				buffer.Append( System.DateTime.Now.ToString() );
				// Header format: local time in the current culture, then
				// Namespace.Type.Method(parameters) and CRLF.
				buffer.Append( ": " );
				buffer.Append( fullName );
				buffer.Append( "." );
				buffer.Append( mi.Name );
				buffer.Append( "(" );

				//  method's parameters
				ParameterInfo[] pis = mi.GetParameters();
				int l = 0;

				while ( l < pis.Length )
				{
					buffer.Append( pis[l].ParameterType.Name );
					buffer.Append( " " );
					buffer.Append( pis[l].Name );
					// Adds a separator after every parameter but the last: for (int id, string
					// name) the list reads Int32 id, String name.
					if ( ++l != pis.Length ) buffer.Append( ", " );
				}

				buffer.Append( ")\r\n" );

				return buffer.ToString();
			}


			private string getPost()
			{
				StringBuilder buffer = new StringBuilder();

				// Extra CRLF that separates one traced message from the next.
				buffer.Append( "\r\n" );

				return buffer.ToString();
			}
		} // class DetailTraceListener

	} // class SDebug
}
