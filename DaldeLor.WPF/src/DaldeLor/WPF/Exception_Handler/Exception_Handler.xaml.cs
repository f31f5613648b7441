/*
 * Shows an error window for an exception: the report text is built once at construction, and the
 * user can open it as a temp text file, send it by mail, or close the window with Cancel or
 * Escape.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DaldeLor.Helper;
using System.IO;
using System.Reflection;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Windows.Media;
using System.Text.RegularExpressions;

namespace DaldeLor.WPF.Exception_Handler
{
	/// <summary>
	/// Interaction logic for Exception_Handler.xaml
	/// </summary>
    public sealed partial class Exception_Handler : Window
	{
        private string errorMessage;

		public Exception_Handler(Exception ex, string methodNameIn, DateTime startupTime)
		{
			this.InitializeComponent();
            
            // Includes the exception, the method name and the startup time passed in, along with
            // the executing assembly.
            this.errorMessage = ExceptionHandlerUtility.GetExceptionInfo(ex, methodNameIn, startupTime, Assembly.GetExecutingAssembly());
		}

        private void btnViewErrorDetails_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A random name in the temp folder with a .txt extension means each view writes a
                // new file; write or open failures are caught and ignored.
                string savepath = Path.Combine(Path.GetTempPath(), Path.ChangeExtension(Path.GetRandomFileName(), "txt"));

                using (StreamWriter w = new StreamWriter(savepath))
                {
                    w.WriteLine(this.errorMessage);
                    w.Close();
                }

                Utility.StartProcessOnThread(savepath);

            }
            catch
            {                    

            }
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            var emailMatch = new Regex(@"^([0-9a-zA-Z]+[-._+&amp;])*[0-9a-zA-Z]+@([-0-9a-zA-Z]+[.])+[a-zA-Z]{2,6}$");
            var matchResult = emailMatch.Match(emailTextBox.Text);

            // The entered email goes first and the name text is appended at the end, before
            // sending.
            this.errorMessage = "Email: " + emailTextBox.Text + "\n" + this.errorMessage + "   " + nameTextBox.Text;

            // Disabling the button and hiding the email box keep the report from being edited or
            // sent again before the window closes.
            this.submitButton.IsEnabled =false;

            this.emailTextBox.Visibility = Visibility.Collapsed;

            this.statusTextBlock.Text = "Sending error report...";
            this.statusTextBlock.Foreground = Brushes.LightBlue;

            SendMail sm = new SendMail();

            // Text that matches the pattern is used as the recipient; otherwise the report goes to
            // a fixed address.
            if (matchResult.Success)
            {
                sm.SendMailMessage(emailTextBox.Text, this.errorMessage);
            }
            else
            {
                sm.SendMailMessage("bugreports@mail.example", this.errorMessage);
            }

            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void window_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }
	}
}
