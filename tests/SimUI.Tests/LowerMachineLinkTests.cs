/*
 * Integration tests that drive the business layer against a local TCP peer. The stub lower-machine
 * server is used for a full start, status and stop run; an absent, silent or closed peer is used
 * to check that failures are reported. The constructor subscribes to operation results, status
 * updates and log messages and pushes each into a blocking queue, so the test thread can wait with
 * a timeout for events raised on other threads. Dispose unsubscribes and stops the TCP link, so
 * the next test starts with no handlers or connection left over. Both tests use the port in
 * ParamGlobal.IpPort.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LowerMachine;
using SimDb_Timing;
using SimEntity;
using SimLogic;
using Util;
using Xunit;

namespace SimUI.Tests
{
    public class LowerMachineLinkTests : IDisposable
    {
        private readonly BlockingCollection<BLLEventHandlers.OperationPerformedArgs> results = new BlockingCollection<BLLEventHandlers.OperationPerformedArgs>();
        private readonly BlockingCollection<byte[]> statusFrames = new BlockingCollection<byte[]>();
        private readonly BlockingCollection<string> logs = new BlockingCollection<string>();

        public LowerMachineLinkTests()
        {
            TestEnvironment.Init();
            BLLEvents.Instance.OperationPerformed += OnOperationPerformed;
            BLLEvents.Instance.ParamInfoDataRtUpdated += OnStatus;
            LoggingService.LogShowed += OnLog;
        }

        public void Dispose()
        {
            BLLEvents.Instance.OperationPerformed -= OnOperationPerformed;
            BLLEvents.Instance.ParamInfoDataRtUpdated -= OnStatus;
            LoggingService.LogShowed -= OnLog;
            TCPCommunication.Instance.Stop();
        }

        private void OnOperationPerformed(object sender, BLLEventHandlers.OperationPerformedArgs args) => results.Add(args);
        /// <summary>
        /// Status payloads are kept as raw bytes and decoded by byte offset in the test.
        /// </summary>
        private void OnStatus(object sender, BLLEventHandlers.UpdateDataUpStatusArgs args) => statusFrames.Add(args.PDataUpStatus.ToArray());
        private void OnLog(string msg, InformationType type, InformationDisplayMode mode) => logs.Add(msg);

        private BLLEventHandlers.OperationPerformedArgs NextResult()
        {
            // Waits up to 10 s and fails with a message if no result arrives.
            Assert.True(results.TryTake(out var result, 10000), "没有收到操作结果");
            return result;
        }

        [Fact]
        public void RunOnATwoStageTimePlanReportsProgressUntilStopped()
        {
            // Listens on the same port the business layer connects to.
            LowerMachineServer lowerMachine = new LowerMachineServer(Convert.ToInt32(ParamGlobal.IpPort));
            lowerMachine.Start();
            try
            {
                InitializationOperation.InitialConnectLowerMachine();
                Assert.True(ParamGlobal.IsConnectedLowerMachine);

                ParamTimingGroup plan = new ParamTimingGroup { DesName = "两阶段方案" };
                // Stage 0 runs from 0 to 1.5 s and stage 1 from 1.5 to 60 s; the loop below waits
                // for the switch at 1.5 s.
                plan.PTimingDataList.Add(new ParamTimingDataItem { TimeStart = "0", TimeStop = "1.5", AttenMax = "0" });
                plan.PTimingDataList.Add(new ParamTimingDataItem { TimeStart = "1.5", TimeStop = "60", AttenMax = "3" });
                DBTimingLibOperation.Dbo.AddTimingGroupInfo(plan);
                ParamSimRadar param = new ParamSimRadar();
                param.PCh1SimRadar.IsChnSelected = true;
                param.PCh1SimRadar.TimingGroupId = plan.ID;
                param.PCh1SimRadar.RangeStart = 1000;
                param.PCh1SimRadar.Speed = 100;

                // The start result must arrive before status frames are read.
                QueuePerform.Instance.PerformOperation(EnumOperationType.SimBegin, new ParamUIData { modeID = EnumModeType.simMode, paramMode = param });
                var begin = NextResult();
                Assert.Equal((EnumOperationType.SimBegin, true), (begin.EOperationType, begin.IsSuccess));

                //状态报文：运行时间、通道一 [结果, 阶段序号, 阶段状态]、通道二、扫描方位、目标数、目标 [距离, 方位]
                float lastTime = -1;
                bool sawStage0 = false;
                while (true)
                {
                    Assert.True(statusFrames.TryTake(out byte[] frame, 5000), "没有收到状态报文");
                    // Byte offsets: 0 time; 4, 8, 12 channel one's selected flag, stage index and
                    // status; 16, 20, 24 the same for channel two; 28 scan azimuth; 32 target
                    // count; 36 and 40 the first target's distance and azimuth.
                    float time = BitConverter.ToSingle(frame, 0);
                    int index = BitConverter.ToInt32(frame, 8);
                    Assert.True(time > lastTime);
                    Assert.Equal(1, BitConverter.ToInt32(frame, 4));
                    // Stage 0 starts at 0 and stage 1 starts where stage 0 stops, so every frame
                    // is expected to report Running, with no waiting gap.
                    Assert.Equal((int)EnumStageStatus.Running, BitConverter.ToInt32(frame, 12));
                    Assert.Equal(0, BitConverter.ToInt32(frame, 16));
                    Assert.Equal(1, BitConverter.ToInt32(frame, 32));
                    // At time 0.5 the target should be at 1000 + 100 × 0.5 = 1050, compared to one
                    // decimal place.
                    Assert.Equal(1000 + 100 * time, BitConverter.ToSingle(frame, 36), 1);
                    lastTime = time;
                    // At least one frame must show stage 0 before 1.5 s.
                    sawStage0 |= index == 0 && time < 1.5f;
                    // The loop ends at the first frame that reports stage 1, and that frame must
                    // be at or after 1.5 s.
                    if (index == 1)
                    {
                        Assert.True(sawStage0 && time >= 1.5f);
                        break;
                    }
                }

                QueuePerform.Instance.PerformOperation(EnumOperationType.SimStop, new ParamUIData { modeID = EnumModeType.simMode });
                var stop = NextResult();
                Assert.Equal((EnumOperationType.SimStop, true), (stop.EOperationType, stop.IsSuccess));
            }
            finally
            {
                // Stops the stub's listener even when an assert fails.
                lowerMachine.Stop();
            }
        }

        [Fact]
        public void OperationsFailWithAReasonWhenTheLowerMachineIsAbsentSilentOrGone()
        {
            //不在线
            InitializationOperation.InitialConnectLowerMachine();
            Assert.False(ParamGlobal.IsConnectedLowerMachine);
            QueuePerform.Instance.PerformOperation(EnumOperationType.SimSelfCheck, new ParamUIData { modeID = EnumModeType.simMode });
            var absent = NextResult();
            Assert.Equal((EnumOperationType.SimSelfCheck, false), (absent.EOperationType, absent.IsSuccess));
            Assert.Contains(logs, msg => msg.Contains("连接下位机") && msg.Contains("失败"));
            // Self-check without a connection must fail and log that the lower machine is not
            // connected.
            Assert.Contains(logs, msg => msg.Contains("[自检]") && msg.Contains("未连接下位机"));

            //在线但不应答
            TcpListener silent = new TcpListener(IPAddress.Loopback, Convert.ToInt32(ParamGlobal.IpPort));
            silent.Start();
            try
            {
                InitializationOperation.InitialConnectLowerMachine();
                Assert.True(ParamGlobal.IsConnectedLowerMachine);
                // Accepts the pending connection; leaving the using block closes it, which the
                // disconnect check below relies on.
                using (TcpClient peer = silent.AcceptTcpClient())
                {
                    QueuePerform.Instance.PerformOperation(EnumOperationType.SimReset, new ParamUIData { modeID = EnumModeType.simMode });
                    var result = NextResult();
                    // Reset must fail and log a reply timeout.
                    Assert.Equal((EnumOperationType.SimReset, false), (result.EOperationType, result.IsSuccess));
                    Assert.Contains(logs, msg => msg.Contains("[复位]") && msg.Contains("应答超时"));
                }

                //连接断开
                for (int i = 0; i < 50 && ParamGlobal.IsConnectedLowerMachine; i++) Thread.Sleep(100);
                Assert.False(ParamGlobal.IsConnectedLowerMachine);
                Assert.Contains(logs, msg => msg.Contains("连接已断开"));
            }
            finally
            {
                silent.Stop();
            }
        }
    }
}
