// Stand-in for System.IO.Ports.SerialPort, compiled into the program (Mono's throws on ParityReplace and can't open
// a pseudo-terminal): a COMn port opened through TtyPort, with the members the callers use. Line settings are kept
// but not applied; the port is raw.
using System.Text;
using WCSC.Commdrv;

namespace System.IO.Ports
{
    public class SerialPort : IDisposable
    {
        private readonly TtyPort port = new TtyPort();

        public string PortName { get; set; }

        public int BaudRate { get; set; } = 9600;

        public Parity Parity { get; set; }

        public int DataBits { get; set; } = 8;

        public StopBits StopBits { get; set; } = StopBits.One;

        public Handshake Handshake { get; set; }

        public byte ParityReplace { get; set; } = (byte)'?';

        public bool IsOpen
        {
            get { return this.port.IsOpen; }
        }

        public void Open()
        {
            this.port.Open(this.PortName);
        }

        public void Close()
        {
            this.port.Dispose();
        }

        public void Dispose()
        {
            this.port.Dispose();
        }

        public void Write(byte[] buffer, int offset, int count)
        {
            this.port.Write(buffer, offset, count);
        }

        public string ReadExisting()
        {
            return Encoding.ASCII.GetString(this.port.ReadAvailable(4096));
        }

        public void DiscardInBuffer()
        {
            this.port.DiscardInput();
        }

        public void DiscardOutBuffer()
        {
            this.port.DiscardOutput();
        }
    }
}
