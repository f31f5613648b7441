/*
 * Compares an enum value with a name given as the converter parameter, and turns a true flag back
 * into that enum member.
 */
using System;
using System.Windows.Data;

namespace DaldeLor.WPF.Converters
{
    public sealed class EnumMatchToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, 
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return false;

            string checkValue = value.ToString();
            string targetValue = parameter.ToString();
            // Case-insensitive, so value Failed with parameter "failed" gives true.
            return checkValue.Equals(targetValue, 
                StringComparison.InvariantCultureIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || parameter == null)
                return null;

            bool useValue = (bool)value;
            string targetValue = parameter.ToString();
            // Only true parses the parameter into targetType; false and null inputs return null,
            // and an unknown name makes Enum.Parse throw.
            if (useValue)
                return Enum.Parse(targetType, targetValue);

            return null;
        }

        #endregion
    }
}
