using System;
using System.Collections;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using App.Core;
using DaldeLor.Helper;
using DaldeLor.WPF.Properties;

namespace DaldeLor.WPF
{
    public static class UtilityWPF
    {
        /// <summary>
        /// The work that the CPU test times: a fixed number of floating point steps.
        /// </summary>
        private const int CPUTestSteps = 50000000;

        /// <summary>
        /// The application's main window, null when there is none.
        /// </summary>
        public static Window GetMainWindow()
        {
            return Application.Current != null ? Application.Current.MainWindow : null;
        }

        /// <summary>
        /// Brings the main window back to the front after a message box.
        /// </summary>
        public static void ActivateMainWindow()
        {
            Window mainWindow = GetMainWindow();
            if (mainWindow != null)
                mainWindow.Activate();
        }

        /// <summary>
        /// The window showing conversion progress, which owns the Trial dialog: in this part of the
        /// program the main window once it is shown, else null.
        /// </summary>
        public static Window GetProgressWindow()
        {
            Window mainWindow = GetMainWindow();
            return mainWindow != null && mainWindow.IsVisible ? mainWindow : null;
        }

        public static void SaveApplicationSettings(AppSettings settings)
        {
            settings.SaveAppSettings();
        }

        /// <summary>
        /// Fills the machine-dependent settings left empty: the output and move-to folders and the
        /// lists. The filename pattern defaults to Artist then Title; a list the user emptied is
        /// kept empty.
        /// </summary>
        public static void SetDefaultSettings()
        {
            string music = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            if (string.IsNullOrEmpty(Settings.Default.OutputFolder))
                Settings.Default.OutputFolder = music;
            if (string.IsNullOrEmpty(Settings.Default.MoveToFolder))
                Settings.Default.MoveToFolder = music;
            if (Settings.Default.ExcludedFiletypes == null)
                Settings.Default.ExcludedFiletypes = new ArrayList();
            if (Settings.Default.FilenameOutput == null)
                Settings.Default.FilenameOutput = new ArrayList { "Artist", "Title" };
            if (Settings.Default.ChooseWatchFolders == null)
                Settings.Default.ChooseWatchFolders = new ArrayList();
        }

        /// <summary>
        /// Sets the result of a window shown modally, which closes it; a window not shown modally
        /// is closed instead.
        /// </summary>
        public static void SetWindowDialogResult(Window window, bool result)
        {
            try
            {
                window.DialogResult = result;
            }
            catch (InvalidOperationException)
            {
                window.Close();
            }
        }

        /// <summary>
        /// The index of the list box item that holds the element, -1 if none does.
        /// </summary>
        public static int GetListBoxItemIndex(ListBox listBox, DependencyObject element)
        {
            DependencyObject container = ItemsControl.ContainerFromElement(listBox, element);
            return container == null ? -1 : listBox.ItemContainerGenerator.IndexFromContainer(container);
        }

        /// <summary>
        /// Times a fixed amount of work and stores the speed, in steps per microsecond, as
        /// CPUSpeed, with the processor it ran on. The button is disabled while the test runs.
        /// </summary>
        public static void TestCPUSpeed(Window owner, Button button, string title, string text, bool showResult, bool saveSettings)
        {
            button.IsEnabled = false;
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                Stopwatch watch = Stopwatch.StartNew();
                double value = 1.0;
                for (int i = 0; i < CPUTestSteps; i++)
                    value = value * 1.0000001 + 0.0000001;
                watch.Stop();
                GC.KeepAlive(value);
                Settings.Default.CPUSpeed = Math.Round(CPUTestSteps / Math.Max(1.0, watch.Elapsed.TotalMilliseconds * 1000.0), 1);
                Settings.Default.ProcessorInformation = Utility.GetProcessorDescription();
                if (saveSettings)
                    Settings.Default.Save();
            }
            finally
            {
                Mouse.OverrideCursor = null;
                button.IsEnabled = true;
            }
            if (showResult)
                MessageBoxes.ShowWithCaption(text + "CPU speed: " + Settings.Default.CPUSpeed + ", recommended conversion speed: " + Utility.GetRecommendedRealtimeConversionSpeed(Settings.Default.CPUSpeed) + "x", title);
        }
    }
}
