// 替身：模拟器硬件（下位机）。不产生任何信号，只在 127.0.0.1 上按 SimUI 的报文格式应答每条命令，
// 并在“开始”之后按经过的时间和开始命令所带的参数计算上报状态：运行时间、各选中通道的阶段序号与状态
// （按时间模式以时间、按距离模式以 起始距离 + 速度 × 时间 判断阶段，设置循环时回绕）、旋转的扫描方位、
// 每个选中通道一个位于该距离的目标。
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SimEntity;
using SimLogic;

namespace LowerMachine
{
    public class LowerMachineServer
    {
        private const int StatusPeriod = 100;          //状态上报周期 ms
        private const float ScanSpeed = 36;            //扫描速度 度/s
        private static readonly float[] TargetAz = { 45, 225 };

        private readonly TcpListener listener;

        public LowerMachineServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1234;
            new LowerMachineServer(port).Start();
            Console.WriteLine($"下位机替身：127.0.0.1:{port}，Ctrl+C 退出");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        TcpClient client = listener.AcceptTcpClient();
                        new Thread(() => Serve(client)) { IsBackground = true }.Start();
                    }
                }
                catch (SocketException)
                {
                    //已停止监听
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Serve(TcpClient client)
        {
            object sendLock = new object();
            Timer statusTimer = null;
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                Action<byte, byte[]> send = (type, payload) =>
                {
                    lock (sendLock) FrameProtocol.WriteFrame(stream, type, payload);
                };
                try
                {
                    while (FrameProtocol.ReadFrame(stream, out byte type, out byte[] payload))
                    {
                        if ((EnumOperationType)type != EnumOperationType.SimSelfCheck)
                        {
                            statusTimer?.Dispose();
                            statusTimer = null;
                        }
                        if ((EnumOperationType)type == EnumOperationType.SimBegin)
                        {
                            Channel[] channels = ReadChannels(payload);
                            Stopwatch watch = Stopwatch.StartNew();
                            statusTimer = new Timer(_ =>
                            {
                                try { send(FrameProtocol.Status, GetStatus(channels, (float)watch.Elapsed.TotalSeconds)); }
                                catch (IOException) { }
                                catch (ObjectDisposedException) { }
                            }, null, 0, StatusPeriod);
                        }
                        send(FrameProtocol.Answer, new[] { type, (byte)1 });
                    }
                }
                catch (IOException)
                {
                }
                statusTimer?.Dispose();
            }
        }

        #region 开始命令

        private class Stage
        {
            public float TimeStart, TimeStop, RangeStart, RangeStop;
        }

        private class Channel
        {
            public bool IsSelected, IsCycle, IsRangeMode;
            public float RangeStart, Speed;
            public List<Stage> Stages = new List<Stage>();
        }

        private static Channel[] ReadChannels(byte[] payload)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(payload));
            Channel[] channels = new Channel[2];
            for (int i = 0; i < channels.Length; i++)
            {
                Channel chn = channels[i] = new Channel();
                chn.IsSelected = reader.ReadBoolean();
                reader.ReadInt32();                     //参考
                chn.IsCycle = reader.ReadBoolean();
                reader.ReadSingle();                    //输出功率
                chn.RangeStart = reader.ReadSingle();
                chn.Speed = reader.ReadSingle();
                chn.IsRangeMode = reader.ReadInt32() == 1;
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    chn.Stages.Add(new Stage { TimeStart = reader.ReadSingle(), TimeStop = reader.ReadSingle(), RangeStart = reader.ReadSingle(), RangeStop = reader.ReadSingle() });
                    reader.ReadSingle();                //衰减
                    reader.ReadInt32();                 //波形类型
                    reader.ReadBytes(16);               //波形ID
                }
            }
            return channels;
        }

        #endregion

        #region 状态

        private static byte[] GetStatus(Channel[] channels, float time)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);
            List<float[]> targets = new List<float[]>();
            writer.Write(time);
            for (int i = 0; i < channels.Length; i++)
            {
                Channel chn = channels[i];
                float range = chn.RangeStart + chn.Speed * time;
                float value = chn.IsRangeMode ? range : time;
                int curIndex = 0;
                EnumStageStatus status = EnumStageStatus.Stopping;
                if (chn.Stages.Count > 0)
                {
                    float end = chn.IsRangeMode ? chn.Stages[chn.Stages.Count - 1].RangeStop : chn.Stages[chn.Stages.Count - 1].TimeStop;
                    if (chn.IsCycle && end > 0)
                    {
                        value %= end;
                        range = chn.IsRangeMode ? value : range;
                    }
                    curIndex = chn.Stages.FindIndex(s => value < (chn.IsRangeMode ? s.RangeStop : s.TimeStop));
                    if (curIndex < 0)
                    {
                        curIndex = chn.Stages.Count - 1;
                        status = EnumStageStatus.Stoped;
                    }
                    else
                    {
                        Stage stage = chn.Stages[curIndex];
                        status = value >= (chn.IsRangeMode ? stage.RangeStart : stage.TimeStart) ? EnumStageStatus.Running : EnumStageStatus.Stopping;
                    }
                }

                writer.Write(chn.IsSelected ? 1 : 0);
                writer.Write(curIndex);
                writer.Write((int)status);
                if (chn.IsSelected)
                {
                    targets.Add(new[] { range, TargetAz[i] });
                }
            }

            writer.Write(time * ScanSpeed % 360);
            writer.Write(targets.Count);
            foreach (float[] target in targets)
            {
                writer.Write(target[0]);
                writer.Write(target[1]);
            }
            return ms.ToArray();
        }

        #endregion
    }
}
