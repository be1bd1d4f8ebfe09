/*
 * Reports whether any row of a WPF DataGrid, or any element inside a row, currently has a
 * validation error, by searching each row's visual tree depth-first and stopping at the first
 * error found.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SimUI
{
    /// <summary>
    /// 界面校验助手
    /// </summary>
    public static class ValidationControls
    {
        /// <summary>
        /// 表格的行中是否存在校验错误
        /// </summary>
        public static bool GetDataGridRowsHasError(DataGrid dataGrid)
        {
            foreach (object item in dataGrid.Items)
            {
                // Only items with a generated row container are checked; with row virtualisation,
                // off-screen items give null and are skipped.
                if (dataGrid.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow row && HasError(row))
                {
                    return true;
                }
            }
            return false;
        }

        private static bool HasError(DependencyObject obj)
        {
            if (Validation.GetHasError(obj))
            {
                return true;
            }
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                if (HasError(VisualTreeHelper.GetChild(obj, i)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
