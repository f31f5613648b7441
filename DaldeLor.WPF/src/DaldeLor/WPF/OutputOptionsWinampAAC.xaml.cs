/*
 * Shows and stores the Winamp AAC output mode through three radio buttons. Loaded ticks the button
 * for the stored AppSettings value, and SaveSettings reads the buttons back and persists the
 * choice.
 */
using System.Windows;
using System.Windows.Controls;
using DaldeLor.Helper;

namespace DaldeLor.WPF
{
    /// <summary>
    /// The Winamp AAC encoder's output choice, kept in AppSettings.
    /// </summary>
    public sealed partial class OutputOptionsWinampAAC : UserControl
    {
        public OutputOptionsWinampAAC()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            switch (Utility.GetApplicationSettings().WinampAACOutput)
            {
                case WinampAACOutput.VBR_AAC:
                    radioButtonVBR_AAC.IsChecked = true;
                    break;
                case WinampAACOutput.CBR_aac:
                    radioButtonCBR_aac.IsChecked = true;
                    break;
                // Any stored value other than VBR_AAC and CBR_aac, ABR_m4aHalfD included, ticks
                // the ABR button.
                default:
                    radioButtonABR_m4aHalfD.IsChecked = true;
                    break;
            }
        }

        public void SaveSettings()
        {
            AppSettings applicationSettings = Utility.GetApplicationSettings();
            // IsChecked is a nullable bool, so == true counts null as unchecked. With neither of
            // the first two ticked the ABR mode is saved, matching the fallback in Loaded.
            if (radioButtonVBR_AAC.IsChecked == true)
                applicationSettings.WinampAACOutput = WinampAACOutput.VBR_AAC;
            else if (radioButtonCBR_aac.IsChecked == true)
                applicationSettings.WinampAACOutput = WinampAACOutput.CBR_aac;
            else
                applicationSettings.WinampAACOutput = WinampAACOutput.ABR_m4aHalfD;
            applicationSettings.SaveAppSettings();
        }
    }
}
