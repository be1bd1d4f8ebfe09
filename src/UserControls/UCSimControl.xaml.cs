/*
 * Hosts the radar simulator's main panel. It embeds a UCSubContainer for the per-channel
 * parameters and displays, and it turns button clicks into operations queued on
 * QueuePerform.Instance, each tagged with simMode. The start paths wrap the container's current
 * ParamSimRadar in a ParamUIData and queue it with SimBegin. Status bytes from BLLEvents are
 * parsed into a ParamRtUpdatedData, then handed back to the container and the running-time label
 * on the UI thread. SetBindingOption and the button-state methods can be called from any thread:
 * each wraps its work in an action and runs it directly or through Dispatcher.Invoke, which blocks
 * the caller until the UI thread has run it.
 */
using Designer;
using SimEntity;
using SimLogic;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using Util;

namespace SimUI
{
    /// <summary>
    /// 雷达模拟器主界面
    /// </summary>
    public partial class UCSimControl : UserControl, Designer.IUiOperation<string>
    {
        /// <summary>
        /// Appended directly to the folder passed to LoadParam and SaveParam, so that folder string
        /// must already end with a path separator.
        /// </summary>
        private const string RSSavedName = "ucCommunicationRadar.xml"; //告警配置文件名字 用作保存

        /// <summary>
        /// Display text used only in the mode log messages of btnLocal_Click and btnRemote_Click.
        /// </summary>
        private const string DES_LOCAL_MODE = "本地模式";
        private const string DES_REMOTE_MODE = "远控模式";


        /// <summary>
        /// Holds the request last queued with SimBegin; each start builds a new object for it
        /// instead of changing the old one.
        /// </summary>
        public ParamUIData PParamUiBinding
        {
            get { return _pParamUiBinding; }
            private set { _pParamUiBinding = value; }
        }
        public ParamUIData PParamUiStart
        {
            get { return _pParamUiStart; }
            private set { _pParamUiStart = value; }
        }

        private ParamUIData _pParamUiBinding = new ParamUIData();
        private ParamUIData _pParamUiStart = new ParamUIData();

        /// <summary>
        /// Created with this control and placed into gridParamContainer by InitialUI; it owns the
        /// ParamSimRadar that start requests carry.
        /// </summary>
        UCSubContainer ucSubContainer = new UCSubContainer();


        public UCSimControl()
        {
            // InitializeComponent must run first because InitialUI adds to gridParamContainer and
            // sets the named buttons that the XAML creates.
            InitializeComponent();
            InitialUI();
            ControlUIState();
            InitialEvent();
        }
     

        #region IUiOperation

        /// <summary>
        /// 初始化界面控件
        /// </summary>
        void InitialUI()
        {
            ucSubContainer.Name = "ucSubContainer";
            gridParamContainer.Children.Add(ucSubContainer);
            ucSubContainer.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
            ucSubContainer.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;

            SetSimBtnsInitalStatus();
            // Puts the panel in local mode at startup; null event args are accepted because the
            // handler never reads them.
            btnLocal_Click(this, null);
        }

        /// <summary>
        /// 绑定按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnBinding_Click(object sender, RoutedEventArgs e)
        {
            try
            {
               SetBindingOption();
            }
            catch (Exception ex)
            {
                // Any failure, including one rethrown from the dispatched action in
                // SetBindingOption, returns the buttons to the idle set and shows the message in a
                // box.
                SetSimBtnsInitalStatus();
                LoggingService.LogToShow(ex.Message, InformationType.Error, InformationDisplayMode.MessageBox);
            }
        }

        /// <summary>
        /// Public start path callable from any thread; unlike btnStart_Click it deletes temp files
        /// before validating, and it also resets both channel show lists and both status displays
        /// before queuing SimBegin.
        /// </summary>
        public  void SetBindingOption()
        {
            Action action = () =>
            {
                //开始运行前删除之前遗留的结果文件
                DeleteTmpFiles();
                if (!Valideted())
                {
                    LoggingService.LogToShow("请确认当前设置参数的正确性。", InformationType.Warning);
                }
                else
                {
                    ParamGlobal.PRadiationShowChns.PShowListCh1.SetDefaultValue();
                    ParamGlobal.PRadiationShowChns.PShowListCh2.SetDefaultValue();
                    ucSubContainer.SetSgUpdateDefault();

                    // paramMode refers to the container's current ParamSimRadar instance, not a
                    // copy; the `as` cast in UCSubContainer shows it is a reference type.
                    _pParamUiBinding = new ParamUIData();
                    _pParamUiBinding.modeID = EnumModeType.simMode;
                    _pParamUiBinding.paramMode = ucSubContainer.PParamRadarSignal;

                    QueuePerform.Instance.PerformOperation(EnumOperationType.SimBegin, _pParamUiBinding);
                }
            };

            if (!this.Dispatcher.CheckAccess())
            {
                // Invoke runs the action synchronously on the UI thread and rethrows its
                // exceptions to this caller.
                this.Dispatcher.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// 开始按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnStart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Validation comes before the temp-file cleanup here, so a rejected start leaves
                // old .tmp files in place.
                if (!Valideted())
                {
                    LoggingService.LogToShow("请确认当前设置参数的正确性。", InformationType.Warning);
                    return;
                }

                //开始运行前删除之前遗留的结果文件
                DeleteTmpFiles();

                // Same request as SetBindingOption builds, but the channel show lists and status
                // displays are not reset first.
                _pParamUiBinding = new ParamUIData();
                _pParamUiBinding.modeID = EnumModeType.simMode;
                _pParamUiBinding.paramMode = ucSubContainer.PParamRadarSignal;

                // Only queues the operation; the buttons are switched to the running set by
                // SetStartSuccessStatus, not here.
                QueuePerform.Instance.PerformOperation(EnumOperationType.SimBegin, _pParamUiBinding);
            }
            catch (Exception ex)
            {
                SetSimBtnsInitalStatus();
                LoggingService.LogToShow(ex.Message, InformationType.Error, InformationDisplayMode.MessageBox);
            }
        }

        /// <summary>
        /// 重置按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            ParamGlobal.PRadiationShowChns.PShowListCh1.SetDefaultValue();
            ParamGlobal.PRadiationShowChns.PShowListCh2.SetDefaultValue();
            // Reset, self-check and stop each send a ParamUIData carrying only the mode, with no
            // radar parameters.
            QueuePerform.Instance.PerformOperation(EnumOperationType.SimReset, new ParamUIData { modeID = EnumModeType.simMode });
        }
        /// <summary>
        /// 清除临时文件
        /// </summary>
        private void DeleteTmpFiles()
        {
            // Only the application's base directory is scanned, not its subfolders.
            string dirPath = AppDomain.CurrentDomain.BaseDirectory;

            if (Directory.Exists(dirPath))
            {
                LoggingService.LogToShow("正在清除临时文件", InformationType.Info);


                // GetFileSystemEntries also returns directories, which File.Exists filters out;
                // the match is a substring test on the path, so both a.tmp and a.tmp.log are
                // deleted, and a failed delete throws into the caller's catch.
                foreach (string fileName in Directory.GetFileSystemEntries(dirPath))
                {
                    if (File.Exists(fileName) && fileName.Contains(".tmp"))
                    {
                        File.Delete(fileName);
                    }
                }

                LoggingService.LogToShow("清除临时文件完成", InformationType.Info);
            }
            else
            {
                LoggingService.LogToShow("该目录不存在！", InformationType.Info);
            }
        }
        /// <summary>
        /// 自检按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelfCheck_Click(object sender, RoutedEventArgs e)
        {
            ParamGlobal.PRadiationShowChns.PShowListCh1.SetDefaultValue();
            ParamGlobal.PRadiationShowChns.PShowListCh2.SetDefaultValue();
            QueuePerform.Instance.PerformOperation(EnumOperationType.SimSelfCheck, new ParamUIData { modeID = EnumModeType.simMode });
        }

        private void btnStop_Click(object sender, RoutedEventArgs e)
        {
            // The request matches btnUpdate_Click's; the only difference is this flag, false here
            // and true there.
            ParamGlobal.isSimUpdate = false;
            QueuePerform.Instance.PerformOperation(EnumOperationType.SimStop, new ParamUIData { modeID = EnumModeType.simMode });
        }

        /// <summary>
        /// 运行中更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // An update while running is sent as SimStop with ParamGlobal.isSimUpdate set to true,
            // after both channel show lists are reset.
            ParamGlobal.isSimUpdate = true;
            ParamGlobal.PRadiationShowChns.PShowListCh1.SetDefaultValue();
            ParamGlobal.PRadiationShowChns.PShowListCh2.SetDefaultValue();
            QueuePerform.Instance.PerformOperation(EnumOperationType.SimStop, new ParamUIData { modeID = EnumModeType.simMode, });
        }
        /// <summary>
        /// 控制界面状态
        /// </summary>
        public void ControlUIState()
        {
        }

        public string GetDataFromUI()
        {
            return null;
        }

        public void SetDataToUI(string paramSet)
        {

        }

        public void InitialEvent()
        {
            // The handler runs on whichever thread raises ParamInfoDataRtUpdated, so parsing
            // happens there and only the display work is dispatched.
            BLLEvents.Instance.ParamInfoDataRtUpdated += (object s, BLLEventHandlers.UpdateDataUpStatusArgs arg) =>
            {
                /*参考外部状态报文接口，组织模拟器实时状态数据结构*/
                ParamRtUpdatedData pRtUpdateData = new ParamRtUpdatedData();

                // The fixed header is nine 4-byte fields (36 bytes): float running time, three
                // ints for channel 1 (result, current index, stage), three for channel 2, float
                // radar azimuth and int target count; shorter buffers are dropped.
                int statusLength = arg.PDataUpStatus.ToArray().Length;
                if (statusLength < 9 * 4)
                {
                    return;
                }

                int index = 0;
                // BitConverter reads in the machine's byte order, so the sender's byte order must
                // match it.
                pRtUpdateData.TotalRunningTime = BitConverter.ToSingle(arg.PDataUpStatus.ToArray(), index); index += 4;

                pRtUpdateData.PCh1Rt.IResult = BitConverter.ToInt32(arg.PDataUpStatus.ToArray(), index); index += 4;
                pRtUpdateData.PCh1Rt.CurIndex = BitConverter.ToInt32(arg.PDataUpStatus.ToArray(), index); index += 4;
                pRtUpdateData.PCh1Rt.EStageStatus =(EnumStageStatus) BitConverter.ToInt32(arg.PDataUpStatus.ToArray(), index); index += 4;
                pRtUpdateData.PCh2Rt.IResult = BitConverter.ToInt32(arg.PDataUpStatus.ToArray(), index); index += 4;
                pRtUpdateData.PCh2Rt.CurIndex = BitConverter.ToInt32(arg.PDataUpStatus.ToArray(), index); index += 4;
                pRtUpdateData.PCh2Rt.EStageStatus =(EnumStageStatus) BitConverter.ToInt32(arg.PDataUpStatus.ToArray(), index); index += 4;
                pRtUpdateData.ScanRadarAz = BitConverter.ToSingle(arg.PDataUpStatus.ToArray(), index); index += 4;

                //雷达扫描目标
                pRtUpdateData.ScanTarCount = BitConverter.ToInt32(arg.PDataUpStatus.ToArray(), index);

                // Bytes after the header divided by 8 per target (float range, float azimuth); a
                // 52-byte buffer allows (52 - 36) / 8 = 2 targets, so a count of 5 is cut to 2 and
                // a negative count becomes 0.
                int availableTargets = (statusLength - (index + 4)) / 8;
                if (pRtUpdateData.ScanTarCount < 0)
                {
                    pRtUpdateData.ScanTarCount = 0;
                }
                else if (pRtUpdateData.ScanTarCount > availableTargets)
                {
                    pRtUpdateData.ScanTarCount = availableTargets;
                }

                for (int i = 0; i < pRtUpdateData.ScanTarCount; i++)
                {
                    ParamScanTargetUpdate tarUpdate = new ParamScanTargetUpdate();

                    // For target i, range is read at offset 36 + 8i and azimuth at 40 + 8i; for i
                    // = 1 that is 44 and 48.
                    index += 4;
                    tarUpdate.Range = BitConverter.ToSingle(arg.PDataUpStatus.ToArray(), index);
                    index += 4;
                    tarUpdate.Az = BitConverter.ToSingle(arg.PDataUpStatus.ToArray(), index);

                    pRtUpdateData.PScanTarUpdate.Add(tarUpdate);
                }

                Action action = () =>
                {
                    ucSubContainer.RtUpdate(pRtUpdateData);

                    //显示运行时间
                    TimeConvertOperation.getDate(Convert.ToString(pRtUpdateData.TotalRunningTime));
                    tbTimeValue.Text = string.Format("{0:D2} : {1:D2} : {2:00.00}", TimeConvertOperation.Hours, TimeConvertOperation.Minutes, TimeConvertOperation.Seconds);

                    // A result other than 1 on a selected channel is only written to the trace
                    // output; nothing is shown to the user and no other action is taken.
                    if (ucSubContainer.PParamRadarSignal.PCh1SimRadar.IsChnSelected)
                    {
                        if (pRtUpdateData.PCh1Rt.IResult != 1)
                        {
                            Trace.WriteLine($"通道1未收到板卡返回状态，{pRtUpdateData.PCh1Rt.IResult}");
                        }
                    }

                    if (ucSubContainer.PParamRadarSignal.PCh2SimRadar.IsChnSelected)
                    {
                        if (pRtUpdateData.PCh2Rt.IResult != 1)
                        {
                            Trace.WriteLine($"通道2未收到板卡返回状态，{pRtUpdateData.PCh2Rt.IResult}");
                        }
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
            };

        }

        #endregion

        #region ISimConfigUI

        /// <summary>
        /// 加载参数
        /// </summary>
        /// <param name="filePath"></param>
        public void LoadParam(String filePath)
        {
            ucSubContainer.LoadParam(filePath + RSSavedName);
        }
        /// <summary>
        /// 保存参数
        /// </summary>
        /// <param name="filePath"></param>
        public void SaveParam(String filePath)
        {
            ucSubContainer.SaveParam(filePath + RSSavedName);
        }
        /// <summary>
        /// 参数校验
        /// </summary>
        /// <returns></returns>
        public bool Valideted()
        {
            // Returns true for every call, so both start paths go on to queue SimBegin.
            return true;
        }

        /// <summary>
        /// Idle set: Start, SelfCheck and Reset are enabled, Stop and Update disabled;
        /// SetSimBtnsStopSuccessStatus applies the same set.
        /// </summary>
        public void SetSimBtnsInitalStatus()
        {
            Action action = () =>
            {
                btnSelfCheck.IsEnabled = true;
                btnReset.IsEnabled = true;
                btnStart.IsEnabled = true;
                btnStop.IsEnabled = false;
                btnUpdate.IsEnabled = false;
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

        public void SetSimBeginBtnsStatus()
        {
            // Disables all five buttons; none can be clicked until the idle, stop-success or
            // start-success method re-enables some of them.
            Action action = () =>
            {
                btnStart.IsEnabled = false;
                btnSelfCheck.IsEnabled = false;
                btnReset.IsEnabled = false;
                btnStop.IsEnabled = false;
                btnUpdate.IsEnabled = false;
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

        public void SetSimBtnsStopSuccessStatus()
        {
            Action action = () =>
            {
                btnSelfCheck.IsEnabled = true;
                btnReset.IsEnabled = true;
                btnStart.IsEnabled = true;
                btnStop.IsEnabled = false;
                btnUpdate.IsEnabled = false;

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

        /// <summary>
        /// Running set, the inverse of the idle set; it also resets the time label to "00 : 00 :
        /// 00.00" and has the container clear its radar targets.
        /// </summary>
        public void SetStartSuccessStatus()
        {
            Action action = () =>
            {
                btnStart.IsEnabled = false;
                btnSelfCheck.IsEnabled = false;
                btnReset.IsEnabled = false;
                btnStop.IsEnabled = true;
                btnUpdate.IsEnabled = true;

                tbTimeValue.Text = string.Format("{0:D2} : {1:D2} : {2:00.00}", 0, 0, 0);

                ucSubContainer.StartOK();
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
        /// Local and remote handlers keep exactly one of the two mode buttons enabled, and write
        /// the same mode to the channel panels and to ParamGlobal.ENetMode, which RtUpdate reads
        /// when deciding whether to draw the radar.
        /// </summary>
        private void btnLocal_Click(object sender, RoutedEventArgs e)
        {
            ucSubContainer.SetControlStatus(EnumNetMode.自主模式);

            btnLocal.IsEnabled = false;
            btnRemote.IsEnabled = true;

            SimEntity.ParamGlobal.ENetMode =EnumNetMode.自主模式;
            
            LoggingService.LogToShow($"当前工作模式：[{DES_LOCAL_MODE}]",InformationType.Info);
           
        }
     
        private void btnRemote_Click(object sender, RoutedEventArgs e)
        {
            ucSubContainer.SetControlStatus(EnumNetMode.远控模式);

            btnLocal.IsEnabled = true;
            btnRemote.IsEnabled = false;

            SimEntity.ParamGlobal.ENetMode =EnumNetMode.远控模式;

            LoggingService.LogToShow($"当前工作模式：[{DES_REMOTE_MODE}]", InformationType.Info);

        }
    }
}
