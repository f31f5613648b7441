using System.Windows;

namespace DaldeLor.WPF
{
    /// <summary>
    /// The base window of DaldeLor's own dialogs, Options and Trial.
    /// </summary>
    public class WindowBase : Window
    {
    }
}
