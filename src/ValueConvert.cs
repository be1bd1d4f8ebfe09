using SimEntity;
using System;
using System.Globalization;
using System.Windows.Data;

namespace SimUI
{
    public class ValueConvert
    {
    }

    /// <summary>
    /// Maps an EnumRefer value to a radio button's checked state, with ConverterParameter holding
    /// that button's enum integer as text.
    /// </summary>
    public class ReferConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            EnumRefer refer = (EnumRefer)value;
            // For example, a refer value whose integer is 1 with parameter "1" checks the button;
            // any other value unchecks it.
            return (int)refer == int.Parse(parameter.ToString());
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isChecked = (bool)value;
            // Only a checked button yields an enum value, which is parsed from its parameter.
            if (!isChecked) return null;
            else return (EnumRefer)int.Parse(parameter.ToString());
        }
    }
}
