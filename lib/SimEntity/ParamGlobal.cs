/*
 * Process-wide settings and run state, kept in static fields with no locking and shared by the UI
 * and the worker threads. ConnectManager reads IpAddress and IpPort when connecting. QueuePerform
 * checks IsConnectedLowerMachine before each command. PRadiationShowChns holds the single pair of
 * display lists for both channels.
 */
namespace SimEntity
{
    /// <summary>
    /// 全局参数（启动时由配置文件初始化）
    /// </summary>
    public static class ParamGlobal
    {
        #region 目录
        public static string FpgaDirectory;
        public static string MicroWaveDirectory;
        public static string WaveDbDirectory;
        #endregion

        #region 下位机
        public static string IpAddress;
        /// <summary>
        /// Stored as text. ConnectManager converts it with Convert.ToInt32 at connect time, and a
        /// non-numeric value makes that attempt fail.
        /// </summary>
        public static string IpPort;
        /// <summary>
        /// QueuePerform checks this before sending each command; ConnectManager does not set it.
        /// </summary>
        public static bool IsConnectedLowerMachine;
        #endregion

        #region 模拟器参数
        public static bool IsSendPCI;
        public static bool IsPortControl;
        public static bool IsReceivePortData;
        public static bool IsNeedToDownloadFPGABin;
        public static float SystemPowerMax;
        #endregion

        #region 运行状态
        public static EnumNetMode ENetMode;

        /// <summary>
        /// 运行中更新：停止成功后重新开始
        /// </summary>
        public static bool isSimUpdate;

        /// <summary>
        /// 本地模式下是否绘制雷达扫描图
        /// </summary>
        public static bool IsUpdateRadarLocal;

        public static ParamRadiationShowChns PRadiationShowChns = new ParamRadiationShowChns();
        #endregion
    }
}
