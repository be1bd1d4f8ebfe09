/*
 * Edits a timing group in a WPF control whose DataContext is the control itself, so XAML binds to
 * the group and to the selected row through the two dependency properties. The wave-count combo
 * box sets how many items the group's list holds: it appends new items that default to the radar
 * wave library, or trims items from the end. Changing an item's wave config type refills that
 * item's wave list from one of four libraries and selects the first wave. At construction, range
 * tooltips for the text boxes are built from a validation XML file, which must be loaded before
 * ControlUIState reads it. Valideted reports data-grid row errors in a message box.
 */
using Designer;
using SimDb_Timing;
using SqlDB_Wave;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using Util;
using System.Windows.Forms.Integration;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Contexts;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using SimLogic;
using Service.IOUtil;
using Radar;

namespace SimUI
{
    /// <summary>
    /// UCTimingGroup.xaml 的交互逻辑
    /// </summary>
    public partial class UCTimingGroup : UserControl, IUiOperation<ParamTimingGroup>
    {
        /// <summary>
        /// The group being edited; GetDataFromUI returns it, and the wave-count and search-mode
        /// handlers read and change it.
        /// </summary>
        public ParamTimingGroup ParamUpdateProperties
        {
            get { return (ParamTimingGroup)GetValue(ParamUpdatePropertiesProperty); }
            set { SetValue(ParamUpdatePropertiesProperty, value); }
        }

        public static readonly DependencyProperty ParamUpdatePropertiesProperty = DependencyProperty.Register(
            "ParamUpdateProperties",
            typeof(ParamTimingGroup),
            typeof(UCTimingGroup),
            new PropertyMetadata(new ParamTimingGroup()));

        /// <summary>
        /// The row item the wave-type handlers act on; they return early when it is null.
        /// </summary>
        public ParamTimingDataItem ParamSelectedProperty
        {
            get { return (ParamTimingDataItem)GetValue(ParamSelectedPropertyProperty); }
            set { SetValue(ParamSelectedPropertyProperty, value); }
        }

        public static readonly DependencyProperty ParamSelectedPropertyProperty = DependencyProperty.Register(
            "ParamSelectedProperty",
            typeof(ParamTimingDataItem),
            typeof(UCTimingGroup),
            new PropertyMetadata(new ParamTimingDataItem()));

        DataValidator dataValidator = new DataValidator();
        /// <summary>
        /// Goes one folder above the application base directory; the trailing backslash lets file
        /// names be appended directly.
        /// </summary>
        string validateFolder = AppDomain.CurrentDomain.BaseDirectory + @"\..\ConfigFiles\DataValidateFiles\";
        ParamTimingGroup param = new ParamTimingGroup();

        Guid radarId = Guid.Empty;

        public UCTimingGroup()
        {
            // Must run first so GridControl and dgConfigList exist before ControlUIState walks
            // them.
            InitializeComponent();

            // The validator has to be loaded before ControlUIState, which looks up each text box
            // by its Name.
            dataValidator.InitialArray(new List<string> { validateFolder + "训练方案参数.xml" });
            ControlUIState();
            InitialEvent();

            // Setting the control as its own binding source lets XAML paths name
            // ParamUpdateProperties and ParamSelectedProperty directly.
            DataContext = this;
        }

        private void dgConfigList_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // GetIndex is zero-based, so headers read 1, 2, 3 and so on.
            e.Row.Header = e.Row.GetIndex() + 1;
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            // Brings the list length in line with the combo's starting value once the grid has
            // loaded.
            SetWaveCountOption();
        }

        /// <summary>
        /// Only direct TextBox children of GridControl are visited, and only the first matching
        /// validation element is used.
        /// </summary>
        public void ControlUIState()
        {
            foreach (UIElement item in GridControl.Children)
            {
                if (item is TextBox)
                {
                    List<DataValidateElement> dataValidate = dataValidator.SearchElement(((TextBox)item).Name, 0);

                    ParamValid paramValid = new ParamValid();
                    if (dataValidate.Count > 0)
                    {
                        // Exclusive bounds are pulled in by one step: with Min 0, Max 10, Step 0.5
                        // and both bounds exclusive, the tooltip shows [0.5,9.5] with step 0.5.
                        paramValid.Maximum = (decimal)(dataValidate[0].IncludeMax ? dataValidate[0].Max : dataValidate[0].Max - dataValidate[0].Step);
                        paramValid.Minimum = (decimal)(dataValidate[0].IncludeMin ? dataValidate[0].Min : dataValidate[0].Min + dataValidate[0].Step);
                        paramValid.Increment = (decimal)dataValidate[0].Step;
                        paramValid.DecimalPlaces = dataValidator.GetDecimalPlaces(dataValidate[0].Step);

                        ((TextBox)item).ToolTip = string.Format("范围:[{0},{1}] 步进:{2}",
                            paramValid.Minimum, paramValid.Maximum, paramValid.Increment);
                    }
                }
            }
        }

        //基础信息
        public ParamTimingGroup GetDataFromUI()
        {
            // Returns the bound instance itself, so later edits in the grid show up in what the
            // caller holds.
            return ParamUpdateProperties;
        }
        public void SetDataToUI(ParamTimingGroup paramSet)
        {
        }

        public void InitialEvent()
        {
        }


        #region IUiOperation <ParamTimingGroup> 成员

        public void LoadParam(string filePath)
        {

        }

        public void SaveParam(string filePath)
        {

        }

        public bool Valideted()
        {
            //有效性检查
            bool bValid = !ValidationControls.GetDataGridRowsHasError(dgConfigList);
            // Any row in dgConfigList with a validation error fails the check; the user sees a
            // warning box and false is returned.
            if (!bValid)
            {
                LoggingService.LogToShow("该训练方案参数配置有误，请重新输入。", InformationType.Warning, InformationDisplayMode.MessageBox);
                return false;
            }
            return true;
        }

        #endregion


        //波位数量
        private void CmbWaveCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Skips the change while the combo shows no item, so the list is not resized from an
            // empty selection.
            if (Convert.ToString(CmbWaveCount.SelectionBoxItem) == string.Empty) return;

            SetWaveCountOption();
        }

        private void SetWaveCountOption()
        {
            int oldCount = ParamUpdateProperties.PTimingDataList.Count;
            // Example: with 2 items, choosing 5 appends three; choosing 1 after that removes four
            // from the end. A null SelectedValue converts to 0 and would clear the list.
            int newCount = Convert.ToInt32(CmbWaveCount.SelectedValue);
            if (oldCount < newCount)
            {
                for (int i = 0; i < newCount - oldCount; i++)
                {
                    ParamTimingDataItem addItem = new ParamTimingDataItem();
                    addItem.ID = Guid.NewGuid();
                    addItem.WaveConfigType = EnumWaveConfigType.雷达数据库;
                    // Each new item gets its own collection filled from the radar library; if the
                    // library is empty, WaveId keeps its default.
                    addItem.PWaveList = new ObservableCollection<ParamBaseWaveData>(DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo());//默认雷达数据库
                    if (addItem.PWaveList.Count > 0)
                    {
                        addItem.WaveId = addItem.PWaveList[0].ID;
                    }

                    ParamUpdateProperties.PTimingDataList.Add(addItem);
                }
            }
            else if (oldCount > newCount)
            {
                // Removing from the end keeps the indices of the remaining items valid and
                // preserves the earlier rows.
                for (int i = oldCount; i > newCount; i--)
                {
                    ParamUpdateProperties.PTimingDataList.RemoveAt(i - 1);
                }
            }
        }

        private void cmdRepeatInputType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ParamSelectedProperty == null ) return;

          
        }

        //训练方案类型选择
        private void cmdWaveConfigType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ParamSelectedProperty == null) return;

            // The list is reloaded for the new type and the first wave is picked; if that library
            // is empty, WaveId keeps its previous value.
            InitialWaveList();
            if (ParamSelectedProperty.PWaveList.Count > 0)
            {
                ParamSelectedProperty.WaveId = ParamSelectedProperty.PWaveList[0].ID;
            }

        }

        /// <summary>
        /// Clears and refills the existing collection instead of replacing it, so anything bound to
        /// PWaveList sees the new entries. ParamSelectedProperty must be non-null; types outside
        /// the four cases leave the list unchanged.
        /// </summary>
        public void InitialWaveList()
        {
            switch (ParamSelectedProperty.WaveConfigType)
            {
                case EnumWaveConfigType.雷达数据库:
                    ParamSelectedProperty.PWaveList.Clear();
                    foreach (ParamWaveGroup item in DBWaveLibOperation.Dbo.GetAllWaveGroupsInfo())
                    {
                        ParamSelectedProperty.PWaveList.Add(item);
                    }
                    break;
                case EnumWaveConfigType.通信数据库:
                    ParamSelectedProperty.PWaveList.Clear();
                    foreach (ParamTongXinWave item in DBTongXinLibOperation.Dbo.GetAllWaveGroupsSimpleInfo())
                    {
                        ParamSelectedProperty.PWaveList.Add(item);
                    }
                    break;
                case EnumWaveConfigType.导航数据库:
                    ParamSelectedProperty.PWaveList.Clear();
                    foreach (ParamDaoHangWave item in DBDaoHangLibOperation.Dbo.GetAllWaveGroupsSimpleInfo())
                    {
                        ParamSelectedProperty.PWaveList.Add(item);
                    }
                    break;
                case EnumWaveConfigType.脉冲流数据库:
                    ParamSelectedProperty.PWaveList.Clear();
                    foreach (ParamPulseFlowWave item in DBPulseFlowLibOperation.Dbo.GetAllWaveGroupsSimpleInfo())
                    {
                        ParamSelectedProperty.PWaveList.Add(item);
                    }
                    break;
                default:
                    break;

            }
        }

        private void CmbESearchMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Returns while dgColStopRange is not yet assigned, which can occur if the combo
            // raises the event during construction.
            if (dgColStopRange == null) return;

            // OneWay mode shows the start and stop range columns and hides the time columns; every
            // other mode does the reverse.
            bool isSearch = ParamUpdateProperties.ESearchMode == EnumSearchMode.OneWay;      //是搜索 则显示范围

            dgColStopRange.Visibility = isSearch ? Visibility.Visible : Visibility.Collapsed;
            dgColStartRange.Visibility = isSearch ? Visibility.Visible : Visibility.Collapsed;
            dgColStopTime.Visibility = isSearch ? Visibility.Collapsed : Visibility.Visible;
            dgColStartTime.Visibility = isSearch ? Visibility.Collapsed : Visibility.Visible;
        }
    }

}
