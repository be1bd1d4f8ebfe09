/*
 * Opens the TCP connection to the lower machine, waiting at most three seconds, and reports the
 * result through the log and ConnectedEvent. On success the client is stored in Client, where
 * TCPCommunication.Start later takes its stream. On any failure the new client is closed and
 * Client keeps its previous value.
 */
using System;
using System.Net.Sockets;
using SimEntity;
using Util;

namespace SimLogic
{
    /// <summary>
    /// 连接下位机（ParamGlobal.IpAddress : IpPort）
    /// </summary>
    public static class ConnectManager
    {
        private const int ConnectTimeout = 3000;

        public static TcpClient Client { get; private set; }

        public static void ConnectToServer()
        {
            TcpClient client = new TcpClient();
            try
            {
                if (!client.ConnectAsync(ParamGlobal.IpAddress, Convert.ToInt32(ParamGlobal.IpPort)).Wait(ConnectTimeout))
                {
                    throw new TimeoutException("连接超时");
                }
                Client = client;
                LoggingService.LogToShow($"已连接下位机[{ParamGlobal.IpAddress}:{ParamGlobal.IpPort}]", InformationType.Success);
                ConnectedEvent.Instance.OnConnectedChanged(true);
            }
            catch (Exception ex)
            {
                client.Close();
                // Wait wraps connect errors in AggregateException, so GetBaseException is used to
                // log the underlying message.
                LoggingService.LogToShow($"连接下位机[{ParamGlobal.IpAddress}:{ParamGlobal.IpPort}]失败：{ex.GetBaseException().Message}", InformationType.Error);
                ConnectedEvent.Instance.OnConnectedChanged(false);
            }
        }
    }
}
