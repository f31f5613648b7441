/*
 * Maps a ConversionStatuses value to a string name for a status image binding; a status with no
 * image, and anything that is not a ConversionStatuses, gives UnsetValue.
 */
namespace DaldeLor.WPF.Converters
{
    using System;
    using System.Windows.Data;
    using DaldeLor.Helper;

    public sealed class ConversionStatusToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return System.Windows.DependencyProperty.UnsetValue;
            if (value is ConversionStatuses)
            {
                ConversionStatuses status = (ConversionStatuses)value;
                switch (status)
                {
                    // A queued item shows no image, because UnsetValue makes the binding use its
                    // fallback.
                    case ConversionStatuses.Queued:
                        return System.Windows.DependencyProperty.UnsetValue;
                    case ConversionStatuses.Failed:
                        return "FailedConvert";
                    case ConversionStatuses.Converting:
                        return "ConvertingDots";
                    case ConversionStatuses.Completed:
                        return "SuccessfulConvert";
                    case ConversionStatuses.Cancelling:
                        // Any status value not listed in this switch leaves it and also returns
                        // UnsetValue below.
                        return "CancelledBlinkingDots";
                }
            }
            return System.Windows.DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // One-way only, so a TwoWay binding would throw here.
            throw new NotSupportedException();
        }

    }
}
