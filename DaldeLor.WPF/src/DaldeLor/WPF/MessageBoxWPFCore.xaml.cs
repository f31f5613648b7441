/*
 * Builds DaldeLor's WPF message box. The constructor picks OK or Yes/No buttons, turns a system
 * icon into a WPF image and, for a non-negative timeout, starts a dispatcher timer. Whichever
 * comes first, a click or the tick, stops the timer, so the other cannot act on the box
 * afterwards.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace DaldeLor.WPF
{
    public enum MessageBoxButtonsWPF
    {
        OK,
        YesNo
    }

    public enum MessageBoxIconWPF
    {
        Information,
        Warning
    }

    /// <summary>
    /// DaldeLor's message box: OK or Yes gives true, No false. With a timeout in milliseconds (-1:
    /// never) it closes by itself and reports NullResult.
    /// </summary>
    public sealed partial class MessageBoxWPFCore : Window
    {
        private readonly DispatcherTimer timer = new DispatcherTimer();

        public MessageBoxWPFCore(string caption, string message, MessageBoxButtonsWPF buttons, MessageBoxIconWPF icon, double timeout)
        {
            InitializeComponent();
            Title = caption;
            messageText.Text = message;
            bool yesNo = buttons == MessageBoxButtonsWPF.YesNo;
            okButton.Visibility = yesNo ? Visibility.Collapsed : Visibility.Visible;
            yesButton.Visibility = noButton.Visibility = yesNo ? Visibility.Visible : Visibility.Collapsed;
            System.Drawing.Icon systemIcon = icon == MessageBoxIconWPF.Warning ? System.Drawing.SystemIcons.Warning : System.Drawing.SystemIcons.Information;
            // Converts the Win32 icon handle into a BitmapSource; the empty rect takes the whole
            // icon at its own size.
            iconImage.Source = Imaging.CreateBitmapSourceFromHIcon(systemIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // Any negative timeout, not only -1, leaves the timer off. A timeout of zero closes
            // the box on the first dispatcher tick.
            if (timeout >= 0)
            {
                timer.Interval = TimeSpan.FromMilliseconds(timeout);
                timer.Tick += timer_Tick;
                timer.Start();
            }
        }

        /// <summary>
        /// True when the box closed by itself at its timeout.
        /// </summary>
        public bool NullResult { get; private set; }

        private void timer_Tick(object sender, EventArgs e)
        {
            timer.Stop();
            // Set before Close so a caller checking it after ShowDialog returns sees it;
            // DialogResult is left unset on this path.
            NullResult = true;
            Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            // Setting DialogResult closes a window shown by ShowDialog, which then returns this
            // value.
            DialogResult = true;
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            timer.Stop();
            DialogResult = false;
        }
    }
}
