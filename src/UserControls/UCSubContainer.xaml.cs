/*
 * Lays out the simulator's parameter and status area: two channel configuration panels, two
 * channel status displays and a radar scan view hosted in wfmRadar. It owns the ParamSimRadar that
 * LoadParam fills from XML, that SetDataToUI spreads to the channel panels and the DataContext,
 * and that UCSimControl reads through PParamRadarSignal when it starts a run. Live data arrives
 * through RtUpdate, which shows status only for selected channels and draws radar targets only in
 * remote mode or when local radar updating is enabled. Timing changes arrive separately through
 * UIEvents. Methods that other threads may call go through Dispatcher.Invoke when they are off the
 * UI thread.
 */
using System;

using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Service.IOUtil;
using SimEntity;
using SimLogic;

using Designer;
using Radar;

namespace SimUI
{
    /// <summary>
    /// UCSubContainer.xaml 的交互逻辑
    /// </summary>
    public partial class UCSubContainer : UserControl, IUiOperation<SimEntity.ParamSimRadar>
    {
        /// <summary>
        /// Returns the current parameter object; LoadParam and SetDataToUI replace it, so a caller
        /// holding an earlier reference keeps the old object.
        /// </summary>
        public SimEntity.ParamSimRadar PParamRadarSignal
        {
            get { return param; }
            private set { param = value; }
        }

        /// <summary>
        /// One configuration panel and one status display per channel, each given its channel id
        /// when it is constructed.
        /// </summary>
        private UCChnItem ucRadarSub1 = new UCChnItem(EnumChannelID.Channle1);
        private UCChnItem ucRadarSub2 = new UCChnItem(EnumChannelID.Channle2);
        private UCChnShow ucStatusData1 = new UCChnShow(EnumChannelID.Channle1);
        private UCChnShow ucStatusData2 = new UCChnShow(EnumChannelID.Channle2);
        private UCRadar ucRadarScan = new UCRadar();

        DataValidator dataValidator = new DataValidator();
        /// <summary>
        /// Built from the application's base directory, going one folder up and then into
        /// ConfigFiles\DataValidateFiles.
        /// </summary>
        string validateFolder = AppDomain.CurrentDomain.BaseDirectory + "\\..\\ConfigFiles\\DataValidateFiles\\";


        private SimEntity.ParamSimRadar param = new SimEntity.ParamSimRadar();

        public UCSubContainer()
        {
            InitializeComponent();
            // The validator is loaded with a single rule file from validateFolder before the UI is
            // built.
            dataValidator.InitialArray(new List<string> { validateFolder + "面目标参数.xml" });
            InitialUI();
            InitialEvent();
        }

        #region IUiOperation

        /// <summary>
        /// 初始化界面控件
        /// </summary>
        void InitialUI()
        {
            //通道一
            ucRadarSub1.Name = "ucRadarSub1";
            gridConfigCh1.Children.Add(ucRadarSub1);
            ucRadarSub1.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            ucRadarSub1.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            //通道二
            ucRadarSub2.Name = "ucRadarSub2";
            gridConfigCh2.Children.Add(ucRadarSub2);
            ucRadarSub2.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            ucRadarSub2.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;


            //通道一运行数据
            ucStatusData1.Name = "ucStatusData1";
            gridStatusCh1.Children.Add(ucStatusData1);
            ucStatusData1.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            ucStatusData1.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            //通道二运行数据
            ucStatusData2.Name = "ucStatusData2";
            gridStatusCh2.Children.Add(ucStatusData2);
            ucStatusData2.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            ucStatusData2.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            //雷达扫描
            wfmRadar.Child = ucRadarScan;
            // ucRadarScan takes System.Drawing colors and is placed as wfmRadar's Child rather
            // than in a WPF grid; Refresh redraws it with these colors and the range set here.
            ucRadarScan.CustomLineColor = System.Drawing.Color.FromArgb(255, 0, 237, 221);
            ucRadarScan.CustomFontColor = System.Drawing.Color.FromArgb(255, 0, 237, 221);
            ucRadarScan.MaxDetectionRange = 15000;
            ucRadarScan.CustomIsDrawGenZong = true;
            ucRadarScan.Refresh();
        }

        private void gridMain_Loaded(object sender, RoutedEventArgs e)
        {
       
        }

        private void gridMain_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Convert.ToBoolean(e.NewValue))
            {

            }
        }

        /// <summary>
        /// 控制界面状态
        /// </summary>
        public void ControlUIState()
        {
        }

        public SimEntity.ParamSimRadar GetDataFromUI()
        {
            return null;
        }

        public void SetDataToUI(SimEntity.ParamSimRadar paramSet)
        {
            // Replaces param with the given object and pushes each channel's sub-object to its
            // panel; DataContext is set last, so bindings in this control read the new object.
            param = paramSet;
            ucRadarSub1.SetDataToUI(param.PCh1SimRadar);
            ucRadarSub2.SetDataToUI(param.PCh2SimRadar);
            this.DataContext = param;

        }

        public void InitialEvent()
        {
            // Routes timing updates by channel id; any other id is ignored.
            UIEvents.Instance.ShowTimingChanged += new UIEventHandlers.UIShowTimingChangedEventHandler((object s, UIEventHandlers.UIShowTimingChangedArgs arg) =>
            {
                if(arg.ChnId==EnumChannelID.Channle1)
                {
                    ucStatusData1.SetTotalDataShow(arg.PCurTiming);
                }
                else if(arg.ChnId==EnumChannelID.Channle2)
                {
                    ucStatusData2.SetTotalDataShow(arg.PCurTiming);
                }
               

            });

        }

        #endregion
        #region ISimConfigUI


        /// <summary>
        /// 加载参数
        /// </summary>
        /// <param name="filePath"></param>
        public void LoadParam(String filePath)
        {
            // Three outcomes: the file exists and deserializes, so param is replaced; the file
            // exists but Load returns null, so an exception is thrown and param is left unchanged;
            // the file is missing, so the current param is shown without error.
            if (System.IO.File.Exists(filePath))
            {
                object obj = SerializeHelper.Load(param.GetType(), filePath);

                if (obj != null)
                {
                    param = obj as SimEntity.ParamSimRadar;
                    SetDataToUI(param);
                }
                else
                {
                    throw new Exception(filePath + "文件不存在，历史参数加载失败，目前加载的为默认参数");
                }
            }
            else
            {
                SetDataToUI(param);
            }
      
        }
        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveParam(String filePath)
        {
            // Saves the current param object as it is; no values are read back from the panels
            // first.
            SerializeHelper.Save(param, filePath);
        }

        /// <summary>
        /// 参数校验
        /// </summary>
        /// <returns></returns>
        public bool Valideted()
        {
            return true;
        }

        public void StartOK()
        {
            // Clears targets left from an earlier run; UCSimControl.SetStartSuccessStatus calls
            // this once a start succeeds.
            Action action = () =>
            {
                ucRadarScan.ClearTargets();
            };


            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public void SetSgUpdateDefault()
        {
            Action action = () =>
            {
                ucStatusData1.SetDefaultShowStatus();
                ucStatusData2.SetDefaultShowStatus();
            };
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }
        public void RtUpdate(ParamRtUpdatedData pUpdatedData)
        {
            Action action = () =>
            {
                //根据通道选中状态显示对应的通道状态
                if (ucRadarSub1.PSimRadarItem.IsChnSelected)
                {
                    ucStatusData1.ShowStatus(pUpdatedData);
                }

                if (ucRadarSub2.PSimRadarItem.IsChnSelected)
                {
                    ucStatusData2.ShowStatus(pUpdatedData);
                }

                //绘制雷达扫描图：远控模式，或者本机本地计算
                if(SimEntity.ParamGlobal.ENetMode==EnumNetMode.远控模式||SimEntity.ParamGlobal.IsUpdateRadarLocal)
                {
                    // Only the first ScanTarCount entries become RadarTarget values, distance
                    // taken from range and degree from azimuth, and are drawn with the scan
                    // azimuth; UCSimControl has already limited that count to the entries it
                    // parsed.
                    List<RadarTarget> radarTargets = new List<RadarTarget>(); 
                    for (int i = 0; i < pUpdatedData.ScanTarCount; i++)
                    {
                        radarTargets.Add(new RadarTarget { Distance = pUpdatedData.PScanTarUpdate[i].Range, Degree = pUpdatedData.PScanTarUpdate[i].Az });
                    }

                    ucRadarScan.UpdateGraph(radarTargets, pUpdatedData.ScanRadarAz);
                }



            };


            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }

        #endregion
        /// <summary>
        /// Forwards the network mode to both channel panels; UCSimControl also stores it in
        /// ParamGlobal.ENetMode.
        /// </summary>
        public void SetControlStatus(EnumNetMode eNetMode)
        {
            ucRadarSub1.SetControlStatus(eNetMode);
            ucRadarSub2.SetControlStatus(eNetMode);
        }
    }
}
