/*
 * Attaches a help string to any WPF element and binds the Help command for every FrameworkElement.
 * The command is enabled only where that string is set, and executing it passes the string to
 * Utility.StartProcessOnThread.
 */
using System.Windows;
using System.Windows.Input;

namespace App.Core
{
    internal static class HelpCommands
    {
        public static readonly DependencyProperty HelpStringProperty;
        static HelpCommands()
        {
            // The attached property's name comes from the string table, and it is registered in
            // the static constructor so it exists before any Get or Set call.
            HelpStringProperty = DependencyProperty.RegisterAttached(StringLookup.GetString(1), typeof(string), typeof(HelpCommands));
            // A class-level binding covers every FrameworkElement instance, so no element needs
            // its own binding.
            CommandManager.RegisterClassCommandBinding(typeof(FrameworkElement), new CommandBinding(ApplicationCommands.Help, new ExecutedRoutedEventHandler(OnHelpExecuted), new CanExecuteRoutedEventHandler(OnHelpCanExecute)));
        }

        private static void OnHelpCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            FrameworkElement frameworkElement = sender as FrameworkElement;
            // CanExecute otherwise stays false, so elements without a help string leave Help
            // disabled.
            if (GetHelpString(frameworkElement) != null)
            {
                e.CanExecute = true;
            }
        }

        private static void OnHelpExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DaldeLor.Helper.Utility.StartProcessOnThread(GetHelpString(sender as FrameworkElement));
        }

        public static string GetHelpString(DependencyObject element)
        {
            return (string)element.GetValue(HelpStringProperty);
        }

        public static void SetHelpString(DependencyObject element, string value)
        {
            element.SetValue(HelpStringProperty, value);
        }
    }
}
