using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace RensaRel.Tests
{
    /// <summary>
    /// Under Mono a MessageBox is a Form run modally on the thread that shows it. This WinForms
    /// timer, made on that thread, closes each box as it appears and keeps its text, so a test
    /// sees what was shown and does not block. With an answer ("Yes", "No"), a box is answered
    /// with that button instead; with closeDialogs, any other modal dialog (a file dialog, say) is
    /// closed too, as a user cancels it.
    /// </summary>
    public sealed class MessageBoxCloser : IDisposable
    {
        readonly List<string> texts = new List<string>();
        readonly Timer timer = new Timer { Interval = 200 };

        public MessageBoxCloser(string answer = null, bool closeDialogs = false)
        {
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    if (f.GetType().Name == "MessageBoxForm" && !f.InvokeRequired)
                    {
                        lock (texts) texts.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f));
                        if (answer == null) f.Close();
                        else f.GetType().GetMethod(answer + "Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(f, new object[] { null, EventArgs.Empty });
                    }
                    else if (closeDialogs && f.Modal && !f.InvokeRequired) f.Close();
            };
            timer.Start();
        }

        public string[] Texts
        {
            get { lock (texts) return texts.ToArray(); }
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
