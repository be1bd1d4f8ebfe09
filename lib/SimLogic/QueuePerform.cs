/*
 * Runs operator commands one at a time on a background thread. PerformOperation only queues and
 * returns. The worker takes items in order, builds the payload, sends it through
 * TCPCommunication.Request and waits up to three seconds for the answer. Every outcome, including
 * exceptions, becomes a reason string, and null means success. Each operation ends with a log line
 * and an OperationPerformed event raised on the worker thread, so subscribers receive it on that
 * thread.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using SimDb_Timing;
using SimEntity;
using Util;

namespace SimLogic
{
    /// <summary>
    /// 操作队列：按顺序下发，等待下位机应答，并发布执行结果
    /// </summary>
    public class QueuePerform
    {
        public static QueuePerform Instance { get; } = new QueuePerform();

        private const int AnswerTimeout = 3000;
        /// <summary>
        /// Indexed by the operation's byte value, 1 to 4. Entry 0 is empty because the codes start
        /// at 1.
        /// </summary>
        private static readonly string[] OperationDes = { "", "开始", "停止", "复位", "自检" };

        private readonly BlockingCollection<Tuple<EnumOperationType, ParamUIData>> operations = new BlockingCollection<Tuple<EnumOperationType, ParamUIData>>();

        private QueuePerform()
        {
            // First use of Instance starts the worker. As a background thread, it does not keep
            // the process alive.
            new Thread(Perform) { IsBackground = true, Name = "操作队列" }.Start();
        }

        public void PerformOperation(EnumOperationType operationType, ParamUIData uiData)
        {
            operations.Add(Tuple.Create(operationType, uiData));
        }

        private void Perform()
        {
            // Blocks while the queue is empty and never ends on its own, since nothing calls
            // CompleteAdding.
            foreach (Tuple<EnumOperationType, ParamUIData> operation in operations.GetConsumingEnumerable())
            {
                string reason = null;
                try
                {
                    if (!ParamGlobal.IsConnectedLowerMachine)
                    {
                        reason = "未连接下位机";
                    }
                    else
                    {
                        byte[] payload = operation.Item1 == EnumOperationType.SimBegin ? GetSimBeginData((ParamSimRadar)operation.Item2.paramMode) : new byte[0];
                        byte[] answer = TCPCommunication.Instance.Request(operation.Item1, payload, AnswerTimeout);
                        // answer[0] echoes the command type and is not checked. answer[1] must be
                        // 1 for success.
                        reason = answer == null ? "下位机应答超时" : answer[1] != 1 ? "下位机执行失败" : null;
                    }
                }
                catch (Exception ex)
                {
                    // Cast errors, database errors, conversion errors in stage values and the
                    // IOException for a missing stream all end here.
                    reason = ex.Message;
                }

                string des = OperationDes[(int)operation.Item1];
                if (reason == null)
                {
                    LoggingService.LogToShow($"[{des}]：执行成功", InformationType.Success);
                }
                else
                {
                    LoggingService.LogToShow($"[{des}]：执行失败，{reason}", InformationType.Error);
                }
                BLLEvents.Instance.OnOperationPerformed(operation.Item1, reason == null);
            }
        }

        /// <summary>
        /// 开始命令：每个通道的参数及所选训练方案的阶段
        /// </summary>
        private static byte[] GetSimBeginData(ParamSimRadar param)
        {
            using (MemoryStream ms = new MemoryStream())
            using (BinaryWriter writer = new BinaryWriter(ms))
            {
                foreach (ParamSimRadarItem chn in new[] { param.PCh1SimRadar, param.PCh2SimRadar })
                {
                    writer.Write(chn.IsChnSelected);
                    writer.Write((int)chn.ERefer);
                    writer.Write(chn.IsCycle);
                    writer.Write(chn.PowerOutput);
                    writer.Write(chn.RangeStart);
                    writer.Write(chn.Speed);

                    // The plan is read from the database at send time, not taken from the UI copy.
                    ParamTimingGroup timing = DBTimingLibOperation.Dbo.GetTimingGroupAllInfosById(chn.TimingGroupId);
                    writer.Write((int)timing.ESearchMode);
                    // Layout per channel, little-endian from BinaryWriter: bool, int reference,
                    // bool cycle, three floats, int search mode and int stage count, 26 bytes in
                    // all. Each stage adds five floats, an int wave type and the 16-byte GUID, 40
                    // bytes. Example: channel 1 with 3 stages and channel 2 with none gives 26 +
                    // 120 + 26 = 172 bytes.
                    writer.Write(timing.PTimingDataList.Count);
                    foreach (ParamTimingDataItem stage in timing.PTimingDataList)
                    {
                        foreach (string value in new[] { stage.TimeStart, stage.TimeStop, stage.RangeStart, stage.RangeStop, stage.AttenMax })
                        {
                            // Convert.ToSingle uses the current culture. Text it cannot parse
                            // throws and fails the whole operation.
                            writer.Write(string.IsNullOrEmpty(value) ? 0f : Convert.ToSingle(value));
                        }
                        writer.Write((int)stage.WaveConfigType);
                        writer.Write(stage.WaveId.ToByteArray());
                    }
                }
                return ms.ToArray();
            }
        }
    }
}
