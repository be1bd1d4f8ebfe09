/*
 * Command codes, plus the event hubs that carry connection changes and lower-machine results to
 * the UI. ConnectedEvent is raised by ConnectManager, and by TCPCommunication when the link drops.
 * BLLEvents is raised from the receive thread for status frames and from the QueuePerform worker
 * for command results, so handlers run on those threads.
 */
using System;
using System.Collections.Generic;

namespace SimLogic
{
    /// <summary>
    /// 下发给下位机的操作（值即命令帧类型）
    /// </summary>
    public enum EnumOperationType : byte
    {
        /// <summary>
        /// These byte values are sent as the frame type, so they must match what the lower machine
        /// expects. They also index QueuePerform's description array.
        /// </summary>
        SimBegin = 1,
        SimStop = 2,
        SimReset = 3,
        SimSelfCheck = 4
    }

    #region 连接事件

    public class ConnectEventHandler
    {
        /// <summary>
        /// Unlike the other handlers, this delegate has no sender argument.
        /// </summary>
        public delegate void ConnectChangedEventHandler(ConnectChangedEventArgs args);

        public class ConnectChangedEventArgs : EventArgs
        {
            public bool IsConnected { get; set; }
        }
    }

    /// <summary>
    /// 与下位机的连接状态变化
    /// </summary>
    public class ConnectedEvent
    {
        public static ConnectedEvent Instance { get; } = new ConnectedEvent();

        public event ConnectEventHandler.ConnectChangedEventHandler ConnectedChanged;

        public void OnConnectedChanged(bool isConnected)
        {
            ConnectedChanged?.Invoke(new ConnectEventHandler.ConnectChangedEventArgs { IsConnected = isConnected });
        }
    }

    #endregion

    #region 业务事件

    public class BLLEventHandlers
    {
        public delegate void UpdateDataUpStatusEventHandler(object sender, UpdateDataUpStatusArgs args);

        public delegate void OperationPerformedEventHandler(object sender, OperationPerformedArgs args);

        /// <summary>
        /// 下位机上报的状态报文
        /// </summary>
        public class UpdateDataUpStatusArgs : EventArgs
        {
            /// <summary>
            /// The raw status payload, a fresh copy for each frame; nothing here parses it.
            /// </summary>
            public List<byte> PDataUpStatus { get; set; }
        }

        /// <summary>
        /// 操作执行结果
        /// </summary>
        public class OperationPerformedArgs : EventArgs
        {
            public EnumOperationType EOperationType { get; set; }
            /// <summary>
            /// True only when an answer arrived within the timeout with result byte 1.
            /// </summary>
            public bool IsSuccess { get; set; }
        }
    }

    public class BLLEvents
    {
        public static BLLEvents Instance { get; } = new BLLEvents();

        public event BLLEventHandlers.UpdateDataUpStatusEventHandler ParamInfoDataRtUpdated;

        public event BLLEventHandlers.OperationPerformedEventHandler OperationPerformed;

        public void OnParamInfoDataRtUpdated(List<byte> status)
        {
            ParamInfoDataRtUpdated?.Invoke(this, new BLLEventHandlers.UpdateDataUpStatusArgs { PDataUpStatus = status });
        }

        public void OnOperationPerformed(EnumOperationType operationType, bool isSuccess)
        {
            OperationPerformed?.Invoke(this, new BLLEventHandlers.OperationPerformedArgs { EOperationType = operationType, IsSuccess = isSuccess });
        }
    }

    #endregion
}
