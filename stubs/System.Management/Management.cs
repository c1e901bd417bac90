// Stand-in for the framework's System.Management (WMI) on Linux under Mono. It holds only the
// members the program calls. Win32_PnPEntity instances are the machine's USB serial device nodes
// (/dev/ttyUSB*, /dev/ttyACM*, links included), each named "USB Serial Device (<node>)". A started
// ManagementEventWatcher polls those nodes every WithinInterval and raises EventArrived for
// __InstanceCreationEvent when a node appears and for __InstanceDeletionEvent when one goes.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;

namespace System.Management
{
    public class ConnectionOptions
    {
        public bool EnablePrivileges { get; set; }
    }

    public class ManagementScope
    {
        /// <summary>
        /// The path argument is ignored in this stub, unlike System.Management, which keeps it as
        /// the scope's Path.
        /// </summary>
        public ManagementScope(string path)
        {
            Options = new ConnectionOptions();
        }

        public ConnectionOptions Options { get; set; }
    }

    public class ManagementPath
    {
        string path;

        public ManagementPath(string path)
        {
            this.path = path;
        }

        public override string ToString()
        {
            return path;
        }
    }

    public class ManagementObject
    {
        Dictionary<string, object> properties = new Dictionary<string, object>();

        internal ManagementObject(string node)
        {
            properties["Name"] = "USB Serial Device (" + node + ")";
            Path = new ManagementPath(@"\\" + Environment.MachineName + @"\root\cimv2:Win32_PnPEntity.DeviceID=""" + node + @"""");
        }

        public ManagementPath Path { get; private set; }

        /// <summary>
        /// A property that is not defined gives null in this stub, unlike System.Management, which
        /// throws a ManagementException.
        /// </summary>
        public object GetPropertyValue(string propertyName)
        {
            object value;
            properties.TryGetValue(propertyName, out value);
            return value;
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementClass
    {
        string className;

        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            List<ManagementObject> objects = new List<ManagementObject>();
            // Any class other than Win32_PnPEntity gives no instances here, and those instances
            // come from /dev nodes rather than from WMI.
            if (className == "Win32_PnPEntity")
                foreach (string node in UsbSerialNodes.List())
                    objects.Add(new ManagementObject(node));
            return new ManagementObjectCollection(objects);
        }
    }

    public class WqlEventQuery
    {
        public string EventClassName { get; set; }

        public TimeSpan WithinInterval { get; set; }

        public string Condition { get; set; }
    }

    /// <summary>
    /// Unlike the framework class, these arguments carry no NewEvent.
    /// </summary>
    public class EventArrivedEventArgs : EventArgs
    {
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class ManagementEventWatcher
    {
        ManagementScope scope;
        WqlEventQuery query;
        Thread thread;
        ManualResetEvent stopped = new ManualResetEvent(false);

        public ManagementEventWatcher(ManagementScope scope, WqlEventQuery query)
        {
            this.scope = scope;
            this.query = query;
        }

        public event EventArrivedEventHandler EventArrived;

        public void Start()
        {
            if (thread != null)
                return;
            stopped.Reset();
            thread = new Thread(Poll);
            thread.IsBackground = true;
            thread.Name = "ManagementEventWatcher " + query.EventClassName;
            thread.Start(UsbSerialNodes.List());
        }

        public void Stop()
        {
            if (thread == null)
                return;
            stopped.Set();
            if (thread != Thread.CurrentThread)
                thread.Join();
            thread = null;
        }

        // Nodes present at Start() raise nothing; afterwards each poll compares with the last one.
        void Poll(object present)
        {
            List<string> before = (List<string>)present;
            TimeSpan interval = query.WithinInterval > TimeSpan.Zero ? query.WithinInterval : TimeSpan.FromSeconds(1);
            while (!stopped.WaitOne(interval))
            {
                List<string> now = UsbSerialNodes.List();
                List<string> changed;
                // query.Condition and the scope are ignored in this stub, so any node change
                // raises the event whatever the condition asks.
                if (query.EventClassName == "__InstanceCreationEvent")
                    changed = now.Except(before).ToList();
                else if (query.EventClassName == "__InstanceDeletionEvent")
                    changed = before.Except(now).ToList();
                else
                    changed = new List<string>();
                before = now;
                foreach (string node in changed)
                {
                    EventArrivedEventHandler handler = EventArrived;
                    if (handler != null)
                        handler(this, new EventArrivedEventArgs());
                }
            }
        }
    }

    static class UsbSerialNodes
    {
        // The same names SerialPort.GetPortNames() gives under Mono: /dev/ entries, links included.
        public static List<string> List()
        {
            List<string> nodes = new List<string>();
            foreach (string node in Directory.GetFiles("/dev/", "tty*"))
                if (node.StartsWith("/dev/ttyUSB") || node.StartsWith("/dev/ttyACM"))
                    nodes.Add(node);
            return nodes;
        }
    }
}
