/*
 * Compares a numeric binding value with Cutoff, choosing less-than, greater-than or equal by the
 * string parameter, and returns the bool result rather than a Visibility.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace DaldeLor.WPF.Converters
{
    public sealed class GreaterLessThanOrEqualIntToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Defaults to zero and can be set from markup through Cutoff.
        /// </summary>
        private int cutoff = 0;

        public int Cutoff
        {
            get { return this.cutoff; }
            set { this.cutoff = value; }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return DependencyProperty.UnsetValue;

            try
            {
                int number = System.Convert.ToInt32(value);
                // With Cutoff 5, value "3" and parameter "LessThan", ToInt32 gives 3 and the
                // result is true; an unknown parameter falls through to UnsetValue.
                switch ((string)parameter)
                {
                    case "LessThan":
                        return number < this.Cutoff;
                    case "GreaterThan":
                        return number > this.Cutoff;
                    case "Equal":
                        return number == this.Cutoff;
                    default:
                        break;
                }
            }
            catch
            {
                // A value ToInt32 cannot convert, or a non-string parameter failing the cast, ends
                // here.
                return DependencyProperty.UnsetValue;
            }

            return DependencyProperty.UnsetValue;
        }


        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
