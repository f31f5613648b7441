/*
 * Static checks of the running Windows platform: whether the OS is 64-bit, and which release
 * family the reported OS version belongs to.
 */
using System;
using System.Reflection;

namespace DaldeLor.ShellExtensions
{
public class OSInfo
{
  /// <summary>
  /// Returns true when the ProgramFiles(x86) environment variable is set and non-empty, which
  /// 64-bit Windows defines; otherwise it falls back to scanning the loaded assemblies.
  /// </summary>
  public static Boolean Is64BitOS()
  {
    Boolean is64bitOS = false;

    if (!string.IsNullOrEmpty(
            Environment.GetEnvironmentVariable("ProgramFiles(x86)")))
    {
      is64bitOS = true;
    }

    if (!is64bitOS)
    {
        // Second check: a loaded assembly from the framework64 folder means this process itself is
        // 64-bit. A dynamic assembly has no location to read.
        foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
        {
            if (!asm.IsDynamic && asm.Location.ToLower().Contains("framework64"))
            {
                is64bitOS = true;
                break;
            }
        }
    }

    return is64bitOS;
  }
    #region OS Checks
    public static bool IsVista
    {
        get
        {
                return (
                    (Environment.OSVersion.Version.Major == 6) &&
                    (Environment.OSVersion.Version.Minor == 0)
                    );
        }
    }

    /// <summary>
    /// True for 6.1 and any later major version: 6.1 and 10.0 pass, 6.0 fails.
    /// </summary>
    public static bool Is7
    {
        get
        {
            return (
                Environment.OSVersion.Version.Major > 6 ||
                (Environment.OSVersion.Version.Major >= 6 &&
                Environment.OSVersion.Version.Minor >= 1));
        }
    }

    /// <summary>
    /// Matches any 5.x version.
    /// </summary>
    public static bool IsXP
    {
        get
        {
            return (Environment.OSVersion.Version.Major == 5);
        }
    }
    #endregion
}
}
