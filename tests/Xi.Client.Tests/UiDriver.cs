using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Xi.Client.Tests
{
    /// <summary>
    /// Drives the dialogs without a person: finds controls by name and, while in use, answers each
    /// modal form that opens (a message box is closed and its text kept; another form is handed to
    /// the given action) from a timer that ticks inside the modal loop.
    /// </summary>
    internal sealed class UiDriver : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly Action<Form> _answer;
        public readonly List<string> Messages = new List<string>();

        public UiDriver(Action<Form> answer = null)
        {
            _answer = answer;
            _timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(f));
                        f.Close();
                    }
                    else if (_answer != null)
                    {
                        _answer(f);
                    }
                }
            };
            _timer.Start();
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        /// <summary>Raises a control's DoubleClick as a double-click of the mouse does.</summary>
        public static void DoubleClick(Control c)
        {
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        public static void WaitFor(Func<bool> condition, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
