/*
 * Owns the stream to the lower machine after a connect. A receive thread reads frames: status
 * frames go straight out as events, and answer frames go into a queue that Request waits on.
 * Request and Stop share the stream field. Stop clears it before closing, which is how the receive
 * thread tells a deliberate stop from a lost link.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Util;

namespace SimLogic
{
    /// <summary>
    /// 与下位机的收发：接收线程分发状态帧与应答帧
    /// </summary>
    public class TCPCommunication
    {
        public static TCPCommunication Instance { get; } = new TCPCommunication();

        private readonly object sendLock = new object();
        private readonly BlockingCollection<byte[]> answers = new BlockingCollection<byte[]>();
        private Stream stream;

        public void Start()
        {
            stream = ConnectManager.Client.GetStream();
            // The thread gets the stream as its own argument, so a later Start or Stop does not
            // change what it reads.
            new Thread(ReceiveLoop) { IsBackground = true, Name = "下位机接收" }.Start(stream);
        }

        public void Stop()
        {
            Stream own = stream;
            stream = null;
            own?.Close();
        }

        /// <summary>
        /// 发送命令并等待应答；超时返回 null
        /// </summary>
        public byte[] Request(EnumOperationType operationType, byte[] payload, int timeout)
        {
            // Drops answers left over from earlier requests, such as one that arrived after its
            // timeout, so the next answer taken belongs to this command.
            while (answers.TryTake(out _))
            {
            }
            // sendLock keeps frames from different callers from interleaving on the stream.
            lock (sendLock)
            {
                if (stream == null)
                {
                    throw new IOException("未连接下位机");
                }
                FrameProtocol.WriteFrame(stream, (byte)operationType, payload);
            }
            // Whichever answer arrives first is returned; its command byte is not compared.
            return answers.TryTake(out byte[] answer, timeout) ? answer : null;
        }

        private void ReceiveLoop(object state)
        {
            Stream own = (Stream)state;
            try
            {
                while (FrameProtocol.ReadFrame(own, out byte type, out byte[] payload))
                {
                    // Frames of any type other than status or answer are read and dropped.
                    if (type == FrameProtocol.Status)
                    {
                        BLLEvents.Instance.OnParamInfoDataRtUpdated(new List<byte>(payload));
                    }
                    else if (type == FrameProtocol.Answer)
                    {
                        answers.Add(payload);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }

            //非主动停止：连接丢失
            if (own == stream)
            {
                // Reported only when the field still holds this thread's stream. After Stop, or
                // after a newer Start, this stays silent.
                LoggingService.LogToShow("与下位机的连接已断开", InformationType.Error);
                ConnectedEvent.Instance.OnConnectedChanged(false);
            }
        }
    }
}
