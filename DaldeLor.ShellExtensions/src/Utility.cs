/*
 * Helpers for the shell extension: resolving per-user, machine-wide and install folders, writing
 * and reading the XML list of files to convert, and starting processes. Folder helpers create the
 * directories they return but ignore creation failures. The list format is a FileList root holding
 * File elements with a Path attribute. Loading also accepts a SongList of songURL elements with a
 * Filename attribute. Most helpers swallow errors and return false, an empty string or an empty
 * list instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml.Linq;
using DaldeLor.ShellExtensions;

namespace DaldeLor.Helper
{
    public static partial class Utility
    {
        /// <summary>
        /// Resolves to the Temp subfolder of GetApplicationPath, whose folder is created first;
        /// because creation failures are ignored, the returned folder may not exist.
        /// </summary>
        public static string GetTempLocalApplicationPath()
        {
            string path = System.IO.Path.Combine(GetApplicationPath(), "Temp");

            TryCreateDirectory(path);

            return path;
        }

        public static string GetApplicationPath()
        {
            string appLocation = System.Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            appLocation = System.IO.Path.Combine(appLocation, "TalvaBex");
            appLocation = System.IO.Path.Combine(appLocation, "DaldeLor3");

            TryCreateDirectory(appLocation);

            return appLocation;
        }

        /// <summary>
        /// Returns true only when the file existed and was deleted; a missing file or a failed
        /// delete gives false.
        /// </summary>
        public static bool TryDeleteFile(string path)
        {
            if (File.Exists(path))
            {
                try
                {
                    File.Delete(path);
                    return true;
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// Produces an XML declaration, a comment and one File element per path; an empty list
        /// writes an empty FileList. Save exceptions reach the caller.
        /// </summary>
        public static void ToConvertSaveFilesToXML(List<string> list, string path)
        {

            XDocument doc = new XDocument(new XDeclaration("1.0", "utf-8", "yes"),
                                                new XComment("DaldeLor v3 ToConvert List"),
                                                new XElement("FileList",
                                                    from s in list
                                                    select new XElement("File",
                                                        new XAttribute("Path", s))));

            doc.Save(path);
        }

        /// <summary>
        /// Any failure returns an empty list rather than a partial one, including a missing file,
        /// bad XML or a File element without a Path attribute.
        /// </summary>
        public static List<string> ToConvertLoadFilesFromXML(string path)
        {
            try
            {
                if (File.Exists(path))
                {

                    XElement root = XElement.Load(path);

                    var list = (from d in root.Elements("File")
                                select d.Attribute("Path").Value).ToList();

                    // The SongList fallback is used only when no File elements were found.
                    if (list.Count == 0 && root.Element("SongList") != null)
                    {
                        return (from d in root.Element("SongList").Elements("songURL")
                                select d.Attribute("Filename").Value).ToList();
                    }
                    else
                    {
                        return list;
                    }
                }
            }
            catch (Exception)
            {
            }

            return new List<string>();
        }

		internal static void StartProcess(string executable, string arguments)
		{
			try
			{
				ProcessStartInfo startProcessInfo = new ProcessStartInfo(executable, arguments);
				Process.Start(startProcessInfo);
			}
			catch (Exception exception)
			{
				MessageBox.Show("Error starting DaldeLor: " + exception.ToString());
			}
		}

		/// <summary>
		/// Runs the start on a background thread, so the caller does not wait and the thread does
		/// not keep the process alive; failures are dropped silently.
		/// </summary>
		internal static void StartProcessOnThread(string url)
		{
			try
			{
				System.Threading.Thread thread;

				thread = new System.Threading.Thread(StartProcessOnThreadStarter);
				thread.IsBackground = true;
				thread.Start(url);
			}
			catch (Exception)
			{
			}
		}

		private static void StartProcessOnThreadStarter(object o)
		{
			string url = o as string;

			try
			{
				Process.Start(url);
			}
			catch (Exception)
			{
			}
		}

        public static string GetApplicationIcon()
        {
            return System.IO.Path.Combine(GetCommonApplicationPath(),
                "daldelor3-icon.ico");
        }

        public static string GetCommonApplicationPath()
        {
            string appLocation = System.Environment.
                GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

            appLocation = System.IO.Path.Combine(appLocation, "TalvaBex");
            appLocation = System.IO.Path.Combine(appLocation, "DaldeLor3");

            TryCreateDirectory(appLocation);

            return appLocation;
        }

        public static void TryCreateDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                try
                {
                    Directory.CreateDirectory(path);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// With an empty install path, Path.Combine returns just the file name.
        /// </summary>
        internal static string GetExecutablePath()
        {
            return System.IO.Path.Combine(GetInstallPath(),
            "DaldeLor.WPF.exe");
        }

        /// <summary>
        /// Reads the install folder from HKLM, using the Wow6432Node view when the OS is 64-bit; a
        /// missing key yields the default Program Files folder.
        /// </summary>
        internal static string GetInstallPath()
        {
            string result = String.Empty;

            try
            {
                // The assertion lets registry access pass code access security checks; the finally
                // below reverts it, including on the early return.
                new System.Security.Permissions.RegistryPermission(System.Security.Permissions.PermissionState.Unrestricted).Assert();

                try
                {
                    Microsoft.Win32.RegistryKey rk = 
                    Microsoft.Win32.Registry.LocalMachine.OpenSubKey(OSInfo. 
                    Is64BitOS() ? "SOFTWARE\\Wow6432Node\\TalvaBex\\DaldeLor3" : "SOFTWARE\\TalvaBex\\DaldeLor3", false);
					
					if (rk != null)
					{
						try
						{ 
							// A missing Path value makes GetValue return null and ToString throw,
							// so Install_Dir is tried; if that also fails, the catch below leaves
							// the result empty.
							result = rk.GetValue("Path").ToString();
						}
						catch
						{
							result = rk.GetValue("Install_Dir").ToString();
						}
						finally
						{
							rk.Close();
						}
					}
					else
					{
						return OSInfo.Is64BitOS() ? "c:\\program files (x86)\\DaldeLor3" : "c:\\program files\\DaldeLor3";
					}
                }
                catch
                {
                }
                finally
                {
                    System.Security.CodeAccessPermission.RevertAssert();
                }
            }
            catch
            {
            }

            return result;
        }

    }
}
