/*
 * A binding converter that shows an ADFAction as its index, a dot and space, then its
 * DisplayNameWithValue; it converts one way only, since ConvertBack gives null.
 */
using System;
using System.Windows.Data;
using NGSolutionGlobals;
using System.Globalization;

namespace NGConfigTabContent
{
    public class IndexConverter : IValueConverter
    {
        #region Converter Routines

        /// <summary>
        /// Example: Index 2 with DisplayNameWithValue "X" gives "2. X". A null value or a value
        /// that isn't an ADFAction gives null.
        /// </summary>
        public object Convert(object value, Type targetType,
                        object parameter, CultureInfo culture)
        {
            if(value != null)
            {
                ADFAction Act = value as ADFAction;
                if(Act == null)
                {
                    return null;
                }
                else
                {
                    return Act.Index.ToString() + ". " + Act.DisplayNameWithValue;
                }
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType,
                        object parameter, CultureInfo culture)
        {
            return null;
        }

        #endregion
    }
}
