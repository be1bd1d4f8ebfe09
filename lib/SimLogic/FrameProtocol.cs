/*
 * Builds and parses the length-prefixed frames exchanged with the lower machine. WriteFrame sends
 * the 5-byte header and the payload in one write. ReadFrame reads exactly that much back, looping
 * because a stream read may return fewer bytes than asked.
 */
using System;
using System.IO;

namespace SimLogic
{
    /// <summary>
    /// 与下位机的报文格式（小端）：类型(1字节) + 数据长度(4字节) + 数据。
    /// 命令帧类型为 EnumOperationType；应答帧数据为 [命令类型, 结果(1成功)]；状态帧数据即实时状态。
    /// </summary>
    public static class FrameProtocol
    {
        public const byte Answer = 0x80;
        public const byte Status = 0x90;

        public static void WriteFrame(Stream stream, byte type, byte[] payload)
        {
            byte[] frame = new byte[5 + payload.Length];
            frame[0] = type;
            // BitConverter uses the machine's byte order. Example: type 2 with an empty payload
            // writes 02 00 00 00 00.
            BitConverter.GetBytes(payload.Length).CopyTo(frame, 1);
            payload.CopyTo(frame, 5);
            stream.Write(frame, 0, frame.Length);
        }

        /// <summary>
        /// 读一帧；连接关闭时返回 false
        /// </summary>
        public static bool ReadFrame(Stream stream, out byte type, out byte[] payload)
        {
            byte[] header = new byte[5];
            type = 0;
            payload = null;
            if (!ReadExact(stream, header))
            {
                return false;
            }
            type = header[0];
            payload = new byte[BitConverter.ToInt32(header, 1)];
            // A zero length gives an empty payload and returns true without reading. A stream that
            // ends partway through the header or the payload returns false.
            return ReadExact(stream, payload);
        }

        private static bool ReadExact(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
            {
                n = stream.Read(buffer, read, buffer.Length - read);
                // Read returns 0 only at end of stream, which means the connection closed.
                if (n == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
