using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Calnoren.Controls.Tests
{
    /// <summary>
    /// Answers each modal form once, from a timer that ticks inside the modal loop: a message box
    /// is closed and its text kept, another form is handed to the action given for its type name.
    /// </summary>
    internal sealed class FormDriver : IDisposable
    {
        private readonly Timer _timer = new Timer { Interval = 50 };
        private readonly HashSet<Form> _answered = new HashSet<Form>();
        public readonly List<string> Messages = new List<string>();

        public FormDriver(string form1 = null, Action<Form> answer1 = null, string form2 = null, Action<Form> answer2 = null)
        {
            var answers = new[] { (Form: form1, Answer: answer1), (Form: form2, Answer: answer2) };
            _timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && _answered.Add(f)).ToArray())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        Messages.Add((string)text.GetValue(f));
                        f.Close();
                        continue;
                    }
                    // Posted, so the tick ends and a form the answer opens is answered in turn.
                    foreach (var a in answers.Where(a => a.Form == f.GetType().Name))
                        f.BeginInvoke((Action)(() => Answer(f, a.Answer)));
                }
            };
            _timer.Start();
        }

        /// <summary>First failure of an answer; its form is closed so the test goes on.</summary>
        public Exception Failure;

        private void Answer(Form f, Action<Form> answer)
        {
            try
            {
                answer(f);
            }
            catch (Exception e)
            {
                if (Failure == null) Failure = e;
                f.Close();
            }
        }

        public static T Find<T>(Control root, string name) where T : Control
        {
            return root.Controls.Find(name, true).OfType<T>().First();
        }

        /// <summary>Selects row AIRow of the shown channel list alone.</summary>
        public static void SelectRow(Control root, int AIRow)
        {
            ListView lv = Find<ListView>(root, "lvChannelList");
            foreach (ListViewItem i in lv.Items) i.Selected = i.Index == AIRow;
            Application.DoEvents();
        }

        /// <summary>Raises Leave as leaving the field does.</summary>
        public static void Leave(Control c)
        {
            typeof(Control).GetMethod("OnLeave", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        public void Dispose()
        {
            _timer.Dispose();
            if (Failure != null) throw new Exception("An answer failed", Failure);
        }
    }
}
