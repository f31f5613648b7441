/*
 * Turns a bool into a Visibility for bindings: true gives Visible, and false gives Collapsed
 * unless the parameter is the string "hide", which gives Hidden.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace DaldeLor.WPF.Converters
{
    public sealed class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or non-bool values yield UnsetValue so the binding falls back to its default.
            if (value == null)
                return DependencyProperty.UnsetValue;

            if (value is bool)
            {
                bool show = (bool)value;

                if (show) return Visibility.Visible;

                if (parameter != null)
                {
                    string strVal = parameter as string;
                    if (strVal == "collapse")
                        return Visibility.Collapsed;
                    if (strVal == "hide")
                        return Visibility.Hidden;
                }
                // Reached for false with no parameter, a non-string parameter, "collapse" or any
                // other string.
                return Visibility.Collapsed;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
