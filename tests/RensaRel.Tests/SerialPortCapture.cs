// Test helper, a stand-in for a serial port: a closed System.IO.Ports.SerialPort is made to look open
// and every byte written to it is kept in Written; it reports no bytes to read. Mono only (it sets
// Mono's private fields "stream" and "is_open").
using System;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace Stubs
{
    public class SerialPortCapture : RealProxy
    {
        public MemoryStream Written = new MemoryStream();

        private SerialPortCapture(Type tStream) : base(tStream) { }

        public static SerialPortCapture Attach(SerialPort port)
        {
            const BindingFlags bf = BindingFlags.NonPublic | BindingFlags.Instance;
            SerialPortCapture capture = new SerialPortCapture(typeof(SerialPort).Assembly.GetType("System.IO.Ports.ISerialStream"));
            typeof(SerialPort).GetField("stream", bf).SetValue(port, capture.GetTransparentProxy());
            typeof(SerialPort).GetField("is_open", bf).SetValue(port, true);
            return capture;
        }

        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object ret = null;
            if (call.MethodName == "Write")
                Written.Write((byte[])call.Args[0], (int)call.Args[1], (int)call.Args[2]);
            else if (call.MethodName == "get_BytesToRead" || call.MethodName == "get_BytesToWrite")
                ret = 0;
            return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
        }
    }
}
