/*
 * Gives list rows alternating backgrounds from each row's container index: even rows, counting
 * from zero, are Lavender and odd rows are White.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;

namespace DaldeLor.WPF.Converters
{
    public sealed class ListViewBackgroundConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            // The bound value must be the ListViewItem itself, and it must sit inside a ListView
            // for the index lookup to work.
            ListViewItem item = (ListViewItem)value;
            ListView listView = ItemsControl.ItemsControlFromItemContainer(item) as ListView;

            int index = listView.ItemContainerGenerator.IndexFromContainer(item);

            if (index % 2 == 0)
            {
                return Brushes.Lavender;
            }
            return Brushes.White;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
