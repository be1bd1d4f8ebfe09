/*
 * Main window that ties business-layer events to the simulation control's buttons and shows log
 * messages. The log handler is subscribed before anything else in the constructor, and it only
 * queues work onto the UI thread. Parameters are loaded from the program folder at start and saved
 * back there when the window closes. Each operation result from BLLEvents sets the button state; a
 * successful stop during a running update goes on to restart with the new settings.
 */
using System;
using System.ComponentModel;
using System.Windows;
using SimEntity;
using SimLogic;
using Util;

namespace SimUI
{
    /// <summary>
    /// 主界面：模拟器控制、信息显示
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Indexed by (int)InformationType, so that type's values must run from 0 to 3 in this
        /// order: info, warning, error, success.
        /// </summary>
        private static readonly string[] InformationTypeDes = { "信息", "警告", "错误", "成功" };

        public MainWindow()
        {
            LoggingService.LogShowed += LogShowed;
            InitializeComponent();
            InitialEvent();
            try
            {
                // A load failure is logged rather than thrown, so the window still opens with
                // whatever the control holds.
                ucSimControl.LoadParam(AppDomain.CurrentDomain.BaseDirectory);
            }
            catch (Exception ex)
            {
                LoggingService.LogToShow(ex.Message, InformationType.Error);
            }
        }

        #region 事件

        /// <summary>
        /// 操作结果 → 按钮状态
        /// </summary>
        private void InitialEvent()
        {
            BLLEvents.Instance.OperationPerformed += (s, arg) =>
            {
                switch (arg.EOperationType)
                {
                    case EnumOperationType.SimBegin:
                        // A failed start puts the buttons back in their initial state.
                        if (arg.IsSuccess) ucSimControl.SetStartSuccessStatus();
                        else ucSimControl.SetSimBtnsInitalStatus();
                        break;
                    case EnumOperationType.SimStop:
                        // A failed stop leaves the buttons as they were.
                        if (!arg.IsSuccess) break;
                        if (ParamGlobal.isSimUpdate)
                        {
                            //运行中更新：停止成功后按新参数重新开始；开始前出错时与“开始”按钮相同，恢复初始状态
                            ucSimControl.SetSimBeginBtnsStatus();
                            try
                            {
                                ucSimControl.SetBindingOption();
                            }
                            catch (Exception ex)
                            {
                                ucSimControl.SetSimBtnsInitalStatus();
                                LoggingService.LogToShow(ex.Message, InformationType.Error, InformationDisplayMode.MessageBox);
                            }
                        }
                        else
                        {
                            ucSimControl.SetSimBtnsStopSuccessStatus();
                        }
                        break;
                    default:
                        // Any other operation type resets the buttons, whether it succeeded or
                        // not.
                        ucSimControl.SetSimBtnsInitalStatus();
                        break;
                }
            };
        }

        /// <summary>
        /// 信息显示：日志列表、提示、消息框
        /// </summary>
        private void LogShowed(string msg, InformationType type, InformationDisplayMode mode)
        {
            // BeginInvoke queues the work on the UI thread and returns at once, so loggers may
            // call this from any thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                switch (mode)
                {
                    case InformationDisplayMode.Detail:
                        lstLog.Items.Add($"{DateTime.Now:HH:mm:ss} [{InformationTypeDes[(int)type]}] {msg}");
                        // Keeps the newest entry visible.
                        lstLog.ScrollIntoView(lstLog.Items[lstLog.Items.Count - 1]);
                        break;
                    case InformationDisplayMode.OnlyTip:
                        tbTip.Text = msg;
                        break;
                    default:
                        MessageBox.Show(this, msg, InformationTypeDes[(int)type], MessageBoxButton.OK,
                            type == InformationType.Error ? MessageBoxImage.Error : type == InformationType.Warning ? MessageBoxImage.Warning : MessageBoxImage.Information);
                        break;
                }
            }));
        }

        #endregion

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Writes back to the same folder the constructor loaded from.
            ucSimControl.SaveParam(AppDomain.CurrentDomain.BaseDirectory);
        }
    }
}
