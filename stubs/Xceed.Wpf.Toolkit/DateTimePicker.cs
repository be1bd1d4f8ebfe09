// 替身：Xceed WPF 工具包的日期时间输入框。注册源未提供该工具包，这里只实现 SimUI 用到的成员：
// Value（可双向绑定）、Format、FormatString；文本框显示按格式化的值，失去焦点时解析输入。
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// This stub has only FullDateTime and Custom; the toolkit's DateTimeFormat also has values
    /// such as ShortDate, LongDate and ShortTime.
    /// </summary>
    public enum DateTimeFormat
    {
        FullDateTime,
        Custom
    }

    /// <summary>
    /// Unlike the toolkit control, which has spin buttons and a drop-down calendar, this stub is a
    /// plain TextBox, and a value the user types is only applied when focus is lost.
    /// </summary>
    public class DateTimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDisplayChanged));

        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register("Format", typeof(DateTimeFormat), typeof(DateTimePicker),
            new PropertyMetadata(DateTimeFormat.FullDateTime, OnDisplayChanged));

        public static readonly DependencyProperty FormatStringProperty = DependencyProperty.Register("FormatString", typeof(string), typeof(DateTimePicker),
            new PropertyMetadata(null, OnDisplayChanged));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public DateTimeFormat Format
        {
            get { return (DateTimeFormat)GetValue(FormatProperty); }
            set { SetValue(FormatProperty, value); }
        }

        public string FormatString
        {
            get { return (string)GetValue(FormatStringProperty); }
            set { SetValue(FormatStringProperty, value); }
        }

        private string DisplayFormat => Format == DateTimeFormat.Custom && !string.IsNullOrEmpty(FormatString) ? FormatString : "F";

        private static void OnDisplayChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DateTimePicker picker = (DateTimePicker)d;
            picker.Text = picker.Value?.ToString(picker.DisplayFormat) ?? string.Empty;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            if (string.IsNullOrWhiteSpace(Text))
            {
                Value = null;
            }
            else if (DateTime.TryParseExact(Text, DisplayFormat, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime value) || DateTime.TryParse(Text, out value))
            {
                Value = value;
            }
            OnDisplayChanged(this, default(DependencyPropertyChangedEventArgs));
        }
    }
}
