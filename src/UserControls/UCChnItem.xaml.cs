/*
 * Edits one channel's ParamSimRadarItem: the constructor stores the channel id before InitialUI,
 * because radio group names and the title are built from it, and SetDataToUI binds the parameter
 * object as DataContext after refreshing its timing group list from the timing database. Whenever
 * the control becomes visible, the timing database is reported updated, or the timing combo
 * selection changes, UpdateCurTimingDb reloads the selected group with its wave data and the
 * result is published through UIEvents.OnShowTimingChanged together with this channel's id. The
 * open and close buttons toggle IsChnSelected and the status lamp, and parameters are persisted
 * with SerializeHelper.
 */
using Service.IOUtil;
using SimDb_Timing;
using SimEntity;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using Xceed.Wpf.Toolkit;
using Designer;
using SqlDB_Wave;

namespace SimUI
{
    /// <summary>
    /// UCChnItem.xaml 的交互逻辑
    /// </summary>
    public partial class UCChnItem : UserControl, IUiOperation<ParamSimRadarItem>
    {
        /// <summary>
        /// Loaded in the constructor with a single rule file taken from validateFolder.
        /// </summary>
        DataValidator dataValidator = new DataValidator();
        /// <summary>
        /// Resolved one level above the application base directory, and ends with a backslash so
        /// file names can be appended directly.
        /// </summary>
        string validateFolder = AppDomain.CurrentDomain.BaseDirectory + "\\..\\ConfigFiles\\DataValidateFiles\\";//目标参数验证路径

        /// <summary>
        /// The setter is used only by SetDataToUI; LoadParam assigns the backing field directly.
        /// </summary>
        public ParamSimRadarItem PSimRadarItem
        {
            get { return param; }
            private set { param = value; }
        }
        ParamSimRadarItem param = new ParamSimRadarItem();
        EnumChannelID _chnId = EnumChannelID.None;
        /// <summary>
        /// Both lamp images are created once per control and swapped by SetChnStatus.
        /// </summary>
        BitmapImage bmpLightON = new BitmapImage(new Uri("pack://application:,,,/SimUI;Component/Resources/lightON.png"));
        BitmapImage bmpLightOFF = new BitmapImage(new Uri("pack://application:,,,/SimUI;Component/Resources/lightOFF.png"));
        public UCChnItem(EnumChannelID chnId)
        {
            InitializeComponent();
            _chnId = chnId;
            InitialUI();
            dataValidator.InitialArray(new List<string>() { validateFolder + "面目标参数.xml" });
            InitialEvent();
        }
        /// <summary>
        /// The "grpRefer" prefix plus the channel id keeps each channel's inner/outer radio buttons
        /// in their own group, because WPF radio buttons that share a GroupName are mutually
        /// exclusive across the window. The title shows the enum's integer value, so a channel
        /// whose value is 2 reads "通道2参数配置".
        /// </summary>
        private void InitialUI()
        {
            rdoInner.GroupName = "grpRefer" + _chnId.ToString();
            rdoOuter.GroupName = rdoInner.GroupName;
            tbInfoRight.Text = string.Format("通道{0}参数配置", Convert.ToInt32(_chnId));
        }
        bool isCycleShow = false;
        /// <summary>
        /// Null until a timing group is first loaded, and SetControlStatus does nothing while it is
        /// null.
        /// </summary>
        ParamTimingGroup pCurTiming = null;
        private void Grid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // NewValue is a boxed bool, and the reload runs only when the control turns visible,
            // not when it is hidden.
            if (Convert.ToBoolean(e.NewValue))
            {
                //填充并选择时序
                pCurTiming = UpdateCurTimingDb();
                UIEvents.Instance.OnShowTimingChanged(pCurTiming, _chnId);
            }
        }
        public void SetControlStatus(EnumNetMode eNetMode)
        {
            if (pCurTiming != null)
            {
                // The range group is shown only when the network mode is 自主模式 and the loaded group
                // searches OneWay; otherwise it is collapsed and takes no layout space.
                grpRangeInfo.Visibility = eNetMode == EnumNetMode.自主模式 && pCurTiming.ESearchMode == SimDb_Timing.EnumSearchMode.OneWay ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public void ControlUIState()
        {
            SetChnStatus();
        }

        #region IUiOperation
        public ParamSimRadarItem GetDataFromUI()
        {
            return param;
        }

        /// <summary>
        /// The order matters: the timing list is replaced before DataContext is set, so bindings
        /// see the fresh list, and the button state is refreshed last.
        /// </summary>
        public void SetDataToUI(ParamSimRadarItem paramSet)
        {
            PSimRadarItem = paramSet;
            //加载时序
            PSimRadarItem.PTimingDatas = new ObservableCollection<ParamTimingGroup>(DBTimingLibOperation.Dbo.GetAllTimingGroupsInfo());
            DataContext = PSimRadarItem;
            ControlUIState();
        }

        public void InitialEvent()
        {
            // Called once, from the constructor. The event is also raised by this control's own
            // timing dialog handler, so every channel instance reloads at that point, this one
            // included.
            UIEvents.Instance.TimingDBUpdated += (s, arg) =>
            {
                //填充并选择时序
                pCurTiming = UpdateCurTimingDb();
                UIEvents.Instance.OnShowTimingChanged(pCurTiming, _chnId);
            };
        }
        public void LoadParam(string filePath)
        {
            // When the file is absent, the current param (the defaults on first use) is pushed to
            // the UI unchanged.
            if (File.Exists(filePath))
            {
                object obj = SerializeHelper.Load(param.GetType(), filePath);
                if (obj != null)
                {
                    // The `as` cast yields null if the loaded object is of another type.
                    param = obj as ParamSimRadarItem;
                    SetDataToUI(param);
                }
                else throw new Exception(filePath + "文件不存在，历史参数加载失败，目前加载的为默认参数");
            }
            else
            {
                SetDataToUI(param);
            }
        }

        public void SaveParam(string filePath)
        {
            SerializeHelper.Save(param, filePath);
        }

        /// <summary>
        /// Always reports the data as valid.
        /// </summary>
        public bool Valideted()
        {
            return true;
        }
        #endregion

        private void btnOpenCh_Click(object sender, RoutedEventArgs e)
        {
            param.IsChnSelected = true;
            SetChnStatus();
        }

        private void btnCloseCh_Click(object sender, RoutedEventArgs e)
        {
            param.IsChnSelected = false;
            SetChnStatus();
        }
        private void SetChnStatus()
        {
            // Exactly one of the open and close buttons is enabled at any time.
            btnOpenCh.IsEnabled = !param.IsChnSelected;
            btnCloseCh.IsEnabled = param.IsChnSelected;
            imgChnStatus.Source = param.IsChnSelected ? bmpLightON : bmpLightOFF;
        }
        private void btnTimgingConfig_Click(object sender, RoutedEventArgs e)
        {
            WindowTimingWaveConfig window = new WindowTimingWaveConfig();
            window.ShowDialog();
            // The index is captured before the list is replaced, because replacing it can reset
            // the selection. If the list has shrunk, the index falls back to the first item: for
            // example, index 5 with only 3 groups becomes 0.
            int idx = cmbTimgingGroupName.SelectedIndex;
            PSimRadarItem.PTimingDatas = new ObservableCollection<ParamTimingGroup>(DBTimingLibOperation.Dbo.GetAllTimingGroupsInfo());
            if (idx >= PSimRadarItem.PTimingDatas.Count) idx = 0;
            cmbTimgingGroupName.SelectedIndex = idx;
            // Tells every subscribed channel control that the timing database changed.
            UIEvents.Instance.OnTimingDBUpdated();
        }
        private void cmbTimgingGroupName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //查询时序组详细信息
            pCurTiming = UpdateCurTimingDb();
            UIEvents.Instance.OnShowTimingChanged(pCurTiming, _chnId);
            // Reapplied here because pCurTiming has just changed, using the global network mode.
            SetControlStatus(ParamGlobal.ENetMode);
        }
        /// <summary>
        /// Fetches the group by param.TimingGroupId. For each timing entry, it fills
        /// _pCurSelectedWaveData from one of four wave databases chosen by WaveConfigType, keyed by
        /// WaveId. Entries of any other type keep their existing value.
        /// </summary>
        public ParamTimingGroup UpdateCurTimingDb()
        {
            ParamTimingGroup timingGroup = DBTimingLibOperation.Dbo.GetTimingGroupAllInfosById(param.TimingGroupId);
            foreach (var timingData in timingGroup.PTimingDataList)
            {
                switch (timingData.WaveConfigType)
                {
                    case EnumWaveConfigType.导航数据库:
                        timingData._pCurSelectedWaveData = DBDaoHangLibOperation.Dbo.GetWaveGroupDetailedInfoByWavegroupId(timingData.WaveId);
                        break;
                    case EnumWaveConfigType.雷达数据库:
                        timingData._pCurSelectedWaveData = DBWaveLibOperation.Dbo.GetWaveGroupsInfoByWavegroupId(timingData.WaveId);
                        break;
                    case EnumWaveConfigType.通信数据库:
                        timingData._pCurSelectedWaveData = DBTongXinLibOperation.Dbo.GetWaveGroupDetailedInfoByWavegroupId(timingData.WaveId);
                        break;
                    case EnumWaveConfigType.脉冲流数据库:
                        timingData._pCurSelectedWaveData = DBPulseFlowLibOperation.Dbo.GetWaveGroupDetailedInfoByWavegroupId(timingData.WaveId);
                        break;
                }

            }
            return timingGroup;
        }
    }
}
