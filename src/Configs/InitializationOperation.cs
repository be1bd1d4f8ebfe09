/*
 * Loads application settings into ParamGlobal, opens the connection to the lower machine, and ties
 * the TCP channel to that connection's state. InitialGlobalVariable picks each download directory
 * from a boolean key: either a folder under the application base directory or a user-defined path.
 * It then parses the simulator switches, the power limit and the IP endpoint. InitialEvent
 * attaches a handler that records the connection flag and starts or stops
 * TCPCommunication.Instance. A ConnectedChanged event raised before InitialEvent runs is not seen
 * by that handler.
 */
using SimEntity;
using SimLogic;
using System;
using System.Windows;
using Designer;

namespace SimUI
{
    public class InitializationOperation
    {
        #region 全局数据初始化(用户配置、本地配置、后台配置等）

        public static void InitialGlobalVariable()
        {
            //Fpga下载配置
            bool isUseDefaultFpgaDirectory = Convert.ToBoolean(ConfigureFileOperator.GetValueByKey("IsUseDefaultFpgaDirectory"));
            ParamGlobal.FpgaDirectory = isUseDefaultFpgaDirectory ? AppDomain.CurrentDomain.BaseDirectory + "\\FpgaConfig\\FpgaBinFiles\\" : ConfigureFileOperator.GetValueByKey("SelfDefiningFpgaDirectory");

            //波控文件下载配置
            bool isUseDefaultMicroWaveDirectory = Convert.ToBoolean(ConfigureFileOperator.GetValueByKey("IsUseDefaultMicroWaveDirectory"));
            ParamGlobal.MicroWaveDirectory = isUseDefaultMicroWaveDirectory ? AppDomain.CurrentDomain.BaseDirectory + "\\MicroWave\\" : ConfigureFileOperator.GetValueByKey("SelfDefiningMicroWaveDirectory");

            //波形源文件下载配置
            bool isUseDefaultWaveSourceDirectory = Convert.ToBoolean(ConfigureFileOperator.GetValueByKey("IsUseDefaultWaveDbDirectory"));
            // Unlike the two defaults above, this default is two levels above the base directory
            // rather than a subfolder of it.
            ParamGlobal.WaveDbDirectory = isUseDefaultWaveSourceDirectory ? AppDomain.CurrentDomain.BaseDirectory + "..\\..\\" : ConfigureFileOperator.GetValueByKey("SelfDefiningWaveDbDirectory");

            //模拟器参数
            ParamGlobal.IsSendPCI = Convert.ToBoolean(ConfigureFileOperator.GetValueByKey("isSendPCI"));
            ParamGlobal.IsPortControl = Convert.ToBoolean(ConfigureFileOperator.GetValueByKey("isPortControl"));
            ParamGlobal.IsReceivePortData=Convert.ToBoolean(ConfigureFileOperator.GetValueByKey("isReceivePortData"));
            ParamGlobal.IsNeedToDownloadFPGABin=Convert.ToBoolean(ConfigureFileOperator.GetValueByKey("IsNeedToDownloadFPGABin"));

            // Convert.ToSingle parses with the current culture, so the stored decimal separator
            // must match it.
            ParamGlobal.SystemPowerMax = Convert.ToSingle(ConfigureFileOperator.GetValueByKey("PowerMax"));

            //Ip，Port
            ParamGlobal.IpAddress = ConfigureFileOperator.GetValueByKey("IpAddress");
            // The port stays as the raw configured string.
            ParamGlobal.IpPort = ConfigureFileOperator.GetValueByKey("IpPort");

        }
        #endregion

        #region 链接模拟器

        /// <summary>
        ///     连接下位机
        /// </summary>
        public static void InitialConnectLowerMachine()
        {
            ConnectManager.ConnectToServer();
        }
        #endregion

        #region 注册特殊事件
        public static void InitialEvent()
        {
            //连接与否事件
            ConnectedEvent.Instance.ConnectedChanged += delegate(ConnectEventHandler.ConnectChangedEventArgs args)
            {
                // The flag is stored before Start or Stop, so it already reflects the new state
                // while the channel is switching.
                ParamGlobal.IsConnectedLowerMachine = args.IsConnected;
                if (args.IsConnected)
                {
                    TCPCommunication.Instance.Start();
                }
                else
                {
                    TCPCommunication.Instance.Stop();
                }
            };
        }
        #endregion
    }
}
