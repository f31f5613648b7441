/*
 * Declares the Win32 user32 interop a window uses: layout-matched structures, show-window and
 * message constants, hit-test codes, and imports for monitor info, menus, client rectangles and
 * client-to-screen conversion. Point and MonitorInfo are classes with sequential layout, so they
 * reach native code by reference without ref, while Rect is a struct passed with ref. The two
 * private imports are reached only through OrThrow wrappers that turn a failed call into a
 * Win32Exception. LowWord and HighWord split a message parameter into its two 16-bit halves.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security;

namespace App.Core
{
	internal static class NativeMethods
	{
		/// <summary>
		/// A class rather than a struct, so ClientToScreen receives a pointer to it, and the
		/// [In][Out] there copies the converted coordinates back into the same instance.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public sealed class Point
		{
			public int X;

			public int Y;

			public Point()
			{
				this.X = (this.Y = 0);
			}

			public Point(int x, int y)
			{
				this.X = x;
				this.Y = y;
			}
		}

		public struct Rect
		{
			public int Left;

			public int Top;

			public int Right;

			public int Bottom;

			public Rect(int left, int top, int right, int bottom)
			{
				this.Left = left;
				this.Top = top;
				this.Right = right;
				this.Bottom = bottom;
			}
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
		public sealed class MonitorInfo
		{
			/// <summary>
			/// GetMonitorInfo reads this size field to tell which structure it was given, so it has
			/// to hold the marshalled size before the call.
			/// </summary>
			public int Size = Marshal.SizeOf(typeof(MonitorInfo));

			public Rect Monitor = default(Rect);

			public Rect WorkArea = default(Rect);

			public int Flags;
		}

		/// <summary>
		/// The fields are class references, so a default MinMaxInfo holds five nulls.
		/// </summary>
		public struct MinMaxInfo
		{
			public Point Reserved;

			public Point MaxSize;

			public Point MaxPosition;

			public Point MinTrackSize;

			public Point MaxTrackSize;
		}

		/// <summary>
		/// Values run 1 to 8 in declared order, so Right is 2, Top is 3 and BottomRight is 8.
		/// </summary>
		public enum SizingWindowSide
		{
			Left = 1,
			Right,
			Top,
			TopLeft,
			TopRight,
			Bottom,
			BottomLeft,
			BottomRight
		}

		/// <summary>
		/// Several names share a value: HTGROWBOX and HTSIZE are 4, HTREDUCE equals HTMINBUTTON,
		/// HTZOOM equals HTMAXBUTTON, and HTSIZEFIRST to HTSIZELAST bound the sizing-edge codes 10
		/// to 17.
		/// </summary>
		public enum HitTestResult
		{
			HTERROR = -2,
			HTTRANSPARENT = -1,
			HTNOWHERE = 0,
			HTCLIENT = 1,
			HTCAPTION = 2,
			HTSYSMENU = 3,
			HTGROWBOX = 4,
			HTSIZE = 4,
			HTMENU = 5,
			HTHSCROLL = 6,
			HTVSCROLL = 7,
			HTMINBUTTON = 8,
			HTMAXBUTTON = 9,
			HTLEFT = 10,
			HTRIGHT = 11,
			HTTOP = 12,
			HTTOPLEFT = 13,
			HTTOPRIGHT = 14,
			HTBOTTOM = 15,
			HTBOTTOMLEFT = 16,
			HTBOTTOMRIGHT = 17,
			HTBORDER = 18,
			HTREDUCE = 8,
			HTZOOM = 9,
			HTSIZEFIRST = 10,
			HTSIZELAST = 17,
			HTOBJECT = 19,
			HTCLOSE = 20,
			HTHELP = 21
		}

		public const int SwHide = 0;

		public const int SwShowNormal = 1;

		public const int SwShowMinimized = 2;

		public const int SwShowMaximized = 3;

		public const int SwShowNoActivate = 4;

		public const int SwForceMinimize = 11;

		public const int SwMinimize = 6;

		public const int SwRestore = 9;

		/// <summary>
		/// Same value as SwShowMaximized.
		/// </summary>
		public const int SwMaximize = 3;

		public const int WmSizing = 532;

		public const int WmNcHitTest = 132;

		public const int WmGetMinMaxInfo = 36;

		public const int MonitorDefaultToNearest = 2;

		public const int SwShow = 5;

		public const int WmWindowPosChanged = 71;

		[DllImport("user32.dll", EntryPoint="ShowWindowAsync")]
		public static extern int ShowWindowAsync(IntPtr hWnd, int nCmdShow);
		[DllImport("user32.dll", EntryPoint="MonitorFromWindow")]
		public static extern IntPtr MonitorFromWindow(IntPtr hWnd, int flags);
		[DllImport("user32.dll", EntryPoint="GetMonitorInfo")]
		public static extern bool GetMonitorInfo(IntPtr hMonitor, MonitorInfo info);
		[DllImport("user32.dll", EntryPoint="GetSystemMenu")]
		public static extern IntPtr GetSystemMenu(IntPtr hWnd, bool revert);
		[DllImport("user32.dll", EntryPoint="SetMenu")]
		public static extern bool SetMenu(IntPtr hWnd, IntPtr hMenu);
		[DllImport("user32.dll", EntryPoint="GetClientRect", CharSet=CharSet.Auto, SetLastError=true, ExactSpelling=true)]
		private static extern bool GetClientRect(HandleRef hWnd, [In][Out] ref Rect rect);
		[DllImport("user32.dll", EntryPoint="ClientToScreen", CharSet=CharSet.Auto, SetLastError=true, ExactSpelling=true), SuppressUnmanagedCodeSecurity, SecurityCritical]
		private static extern int ClientToScreen(HandleRef hWnd, [In][Out] Point point);
		/// <summary>
		/// Keeps only the low 16 bits, so the result is in 0 to 65535; for 0x00C80064 it returns
		/// 100.
		/// </summary>
		public static int LowWord(IntPtr value)
		{
			return (int)(value.ToInt64() & 65535L);
		}

		/// <summary>
		/// Shifts down 16 bits and masks, so 0x00C80064 gives 200; bits above 31 are dropped.
		/// </summary>
		public static int HighWord(IntPtr value)
		{
			return (int)(value.ToInt64() >> 16 & 65535L);
		}

		[SecurityCritical]
		public static object PtrToStructure(IntPtr ptr, Type structureType)
		{
			return Marshal.PtrToStructure(ptr, structureType);
		}

		[SecurityCritical, SecurityTreatAsSafe]
		public static void GetClientRectOrThrow(HandleRef hWnd, [In][Out] ref Rect rect)
		{
			// The parameterless Win32Exception takes its code from the last Win32 error, which the
			// SetLastError=true on the import preserves for it.
			if (!GetClientRect(hWnd, ref rect))
			{
				throw new System.ComponentModel.Win32Exception();
			}
		}

		[SecurityCritical]
		public static void ClientToScreenOrThrow(HandleRef hWnd, [In][Out] Point point)
		{
			// This import returns an int, and zero marks failure.
			if (ClientToScreen(hWnd, point) == 0)
			{
				throw new System.ComponentModel.Win32Exception();
			}
		}
	}
}
