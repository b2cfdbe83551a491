/*
 * Reads a printer's physical offset (unprintable left and top edge) with GDI GetDeviceCaps and
 * converts it from device pixels to inches, negated. The device context comes from a print page's
 * Graphics or from CreateDC on a named printer. E.g. 100 pixels at 600 dpi gives about -0.1667.
 */
using System;
using System.Runtime.InteropServices;

namespace Norvavo.Superbill.Windows.Tasks.Controllers
{
	using System.Drawing.Printing;

	public class PrinterInfo
	{
		[DllImport("gdi32.dll")]
		private static extern IntPtr CreateDC(string lpszDriver,
			 string lpszDevice,
			 string lpszOutput,
			 IntPtr lpInitData);
		[DllImport("gdi32.dll")]
		private static extern bool DeleteDC(IntPtr hdc);

		[DllImport("gdi32.dll")]
		private static extern int GetDeviceCaps(IntPtr hdc, int capindex);

		private const int PHYSICALOFFSETX = 112;
		private const int PHYSICALOFFSETY = 113;

		/// <summary>
		/// The Graphics cannot be drawn on while its HDC is held, so the handle is released before
		/// the result is built.
		/// </summary>
		public static PrintingOffset GetPrintersHardMargins(PrintPageEventArgs e)
		{
			IntPtr hDC = e.Graphics.GetHdc();
			int leftMargin = GetDeviceCaps(hDC, PHYSICALOFFSETX);
			int topMargin = GetDeviceCaps(hDC, PHYSICALOFFSETY);

			e.Graphics.ReleaseHdc(hDC);

			return new PrintingOffset(
			leftMargin * 100.0f / e.Graphics.DpiX / -100.0f,
			topMargin * 100.0f / e.Graphics.DpiY / -100.0f);
		}
		/// <summary>
		/// A non-positive reported resolution falls back to 600 dpi. The DC created for the printer
		/// is deleted after both offsets are read.
		/// </summary>
		public static PrintingOffset GetPrintersHardMargins(PrinterDescription p)
		{
			IntPtr hDC = CreateDC(null, p.PrinterSettings.PrinterName, null, IntPtr.Zero);
			int dpiX = p.PrinterSettings.DefaultPageSettings.PrinterResolution.X > 0 ? p.PrinterSettings.DefaultPageSettings.PrinterResolution.X : 600;
			int dpiY = p.PrinterSettings.DefaultPageSettings.PrinterResolution.Y > 0 ? p.PrinterSettings.DefaultPageSettings.PrinterResolution.Y : 600;

			int leftMargin = GetDeviceCaps(hDC, PHYSICALOFFSETX);
			int topMargin = GetDeviceCaps(hDC, PHYSICALOFFSETY);

			DeleteDC(hDC);

			return new PrintingOffset(
			leftMargin * 100.0f / dpiX / -100.0f,
			topMargin * 100.0f / dpiY / -100.0f);
		}
	}

	public class PrintingOffset
	{
		#region "Public Properties"

		private double _left = 0;
		public double Left
		{
			get { return _left; }
			set { _left = value; }
		}

		private double _top = 0;
		public double Top
		{
			get { return _top; }
			set { _top = value; }
		}

		#endregion

		public PrintingOffset()
		{ }

		public PrintingOffset(double left, double top)
		{
			_left = left;
			_top = top;
		}
	}
}
