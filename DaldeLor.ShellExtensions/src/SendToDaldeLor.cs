/*
 * Adds an entry to the shell's Send To menu that hands the chosen files to the application. On
 * drop it writes their paths into a temporary XML list and starts the installed executable with
 * that list's path. The COM registration functions register the extension with its icon and remove
 * it again.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LogicNP.EZShellExtensions;
using System.Collections.Generic;
using System.Text;
using System.IO;
using DaldeLor.Helper;

namespace DaldeLor.ShellExtensions
{
	[ComVisible(true), Guid("287B0096-F27F-4F1D-89A9-B628C3AD1CC7")]

	[SendToDescription("DaldeLor")]

	public class SendToDaldeLor : SendToExtension
	{
		public SendToDaldeLor()
		{
		}

		/// <summary>
		/// Zero files refuse the drop; one or more offer a copy.
		/// </summary>
		protected override DragDropEffects OnDragEnter(DragDropEventArgs e)
		{
			if (base.Files.Length < 1)
				return DragDropEffects.None;
			else
				return DragDropEffects.Copy;
		}

		protected override DragDropEffects OnDragDrop(DragDropEventArgs e)
		{
			try
			{
				string executable = Utility.GetExecutablePath();
				string conversionListPath = System.IO.Path.Combine(Utility.GetTempLocalApplicationPath(),
											System.IO.Path.GetRandomFileName() + ".mpl");

				// Quoting keeps a list path that contains spaces as a single argument.
				StringBuilder arguments = new StringBuilder(" -f \"" + conversionListPath + "\"");

				// Save files to XML
				List<string> files = new List<string>();
				foreach (string path in base.Files)
					files.Add(path);

				// The list has to exist before the process starts, since the process is only given
				// its path.
				Utility.ToConvertSaveFilesToXML(files, conversionListPath);

				// Start process
				Utility.StartProcess(executable, arguments.ToString());

			}
			catch (Exception ex)
			{
				MessageBox.Show("There was an error trying to open DaldeLor: " + ex.Message);
			}

			return DragDropEffects.None;
		}

		[ComRegisterFunction]
		public static void Register(Type t)
		{
			RegisterExtension(typeof(SendToDaldeLor));

			RegisterDefaultIcon(typeof(SendToDaldeLor), Utility.GetApplicationIcon(), 0);
		}

		[ComUnregisterFunction]
		public static void UnRegister(Type t)
		{
			UnRegisterExtension(typeof(SendToDaldeLor));
		}
	}
}
