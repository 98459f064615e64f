// Stand-in for the serial library WCSC.Commdrv (CdrvLibNet), compiled into the program: strings and packets over
// a COMn port (see TtyPort), and an XMODEM file send. Its success status is one value under the three names the
// callers use.
using System;
using System.IO;
using System.Text;

namespace WCSC.Commdrv
{
    public class CdrvLibNet
    {
        private const byte SOH = 0x01, EOT = 0x04, ACK = 0x06, NAK = 0x15, CAN = 0x18, CRC = (byte)'C', PAD = 0x1A;
        private readonly TtyPort port = new TtyPort();
        private int baud = 9600;

        public enum CommStatus
        {
            OK = 0,
            SUCCESS = OK,
            STATUS_OK = OK,
            PORT_NOT_FOUND,
            PORT_IN_USE,
            NOT_OPEN,
            TIMEOUT,
            CANCELLED,
            FILE_ERROR
        }

        public enum FileXferProt
        {
            Xmodem
        }

        public void SetBaud(int rate)
        {
            this.baud = rate;
        }

        public CommStatus OpenComPort(int portNumber, int receiveBufferSize, int transmitBufferSize)
        {
            string name = "COM" + portNumber;
            if (!File.Exists(TtyPort.PathOf(name)))
            {
                return CommStatus.PORT_NOT_FOUND;
            }
            try
            {
                this.port.Open(name);
                return CommStatus.OK;
            }
            catch (InvalidOperationException)
            {
                return CommStatus.PORT_IN_USE;
            }
            catch (IOException)
            {
                return CommStatus.PORT_NOT_FOUND;
            }
        }

        public CommStatus CloseComPort()
        {
            this.port.Dispose();
            return CommStatus.OK;
        }

        public void FlushTransmitBuffer()
        {
            this.port.DiscardOutput();
        }

        public void FlushReceiveBuffer()
        {
            this.port.DiscardInput();
        }

        /// <summary>Cancels pending work; every call here completes before it returns, so there is none.</summary>
        public void Abort()
        {
        }

        /// <summary>Sends the text; 0 when it was sent.</summary>
        public int PutString(string text)
        {
            if (!this.port.IsOpen)
            {
                return (int)CommStatus.NOT_OPEN;
            }
            byte[] data = Encoding.Default.GetBytes(text);
            this.port.Write(data, 0, data.Length);
            return 0;
        }

        /// <summary>The text that has arrived, as it came.</summary>
        public string GetString()
        {
            if (!this.port.IsOpen)
            {
                return string.Empty;
            }
            return Encoding.Default.GetString(this.port.ReadAvailable(4096));
        }

        /// <summary>Copies the bytes that have arrived, at most length, into buffer; returns their count.</summary>
        public int GetPacket(byte[] buffer, int length)
        {
            if (!this.port.IsOpen)
            {
                return 0;
            }
            byte[] data = this.port.ReadAvailable(Math.Min(length, buffer.Length));
            Array.Copy(data, buffer, data.Length);
            return data.Length;
        }

        /// <summary>
        /// Sends one file with XMODEM: the receiver asks with NAK (checksum) or 'C' (CRC-16); each 128-byte
        /// block goes as SOH, number, its complement, data padded with 0x1A, and the check, and is sent again
        /// on NAK, up to ten times; EOT ends it.
        /// </summary>
        public CommStatus SendFiles(FileXferProt protocol, string fileName, bool batch)
        {
            if (!this.port.IsOpen)
            {
                return CommStatus.NOT_OPEN;
            }
            byte[] file;
            try
            {
                file = File.ReadAllBytes(fileName);
            }
            catch (Exception)
            {
                return CommStatus.FILE_ERROR;
            }
            int start = -1;
            DateTime until = DateTime.Now.AddSeconds(60);
            while (start != NAK && start != CRC)
            {
                start = this.port.ReadByte(1000);
                if (start == CAN || DateTime.Now > until)
                {
                    return start == CAN ? CommStatus.CANCELLED : CommStatus.TIMEOUT;
                }
            }
            bool useCrc = start == CRC;
            int blocks = (file.Length + 127) / 128;
            for (int b = 0; b < blocks; b++)
            {
                byte[] data = new byte[128];
                for (int i = 0; i < 128; i++)
                {
                    int at = b * 128 + i;
                    data[i] = at < file.Length ? file[at] : PAD;
                }
                byte number = (byte)(b + 1);
                byte[] packet = new byte[3 + 128 + (useCrc ? 2 : 1)];
                packet[0] = SOH;
                packet[1] = number;
                packet[2] = (byte)(255 - number);
                Array.Copy(data, 0, packet, 3, 128);
                if (useCrc)
                {
                    ushort crc = TtyPort.Crc16(data);
                    packet[131] = (byte)(crc >> 8);
                    packet[132] = (byte)crc;
                }
                else
                {
                    byte sum = 0;
                    foreach (byte d in data)
                    {
                        sum += d;
                    }
                    packet[131] = sum;
                }
                if (!this.SendUntilAcknowledged(packet))
                {
                    return CommStatus.TIMEOUT;
                }
            }
            return this.SendUntilAcknowledged(new[] { EOT }) ? CommStatus.OK : CommStatus.TIMEOUT;
        }

        private bool SendUntilAcknowledged(byte[] packet)
        {
            for (int attempt = 0; attempt < 10; attempt++)
            {
                this.port.Write(packet, 0, packet.Length);
                int reply = this.port.ReadByte(10000);
                if (reply == ACK)
                {
                    return true;
                }
                if (reply == CAN)
                {
                    return false;
                }
            }
            return false;
        }
    }
}
