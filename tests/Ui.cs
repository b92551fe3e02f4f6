using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>Drives WinForms controls as a user would, through the controls' own events.</summary>
    public static class Ui
    {
        public static void Raise(Control control, string onEvent, EventArgs e)
        {
            typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });
        }

        /// <summary>Types each character: KeyPress, then the character lands at the end unless a handler took it.</summary>
        public static void Type(TextBox box, string keys)
        {
            foreach (char key in keys)
            {
                KeyPressEventArgs press = new KeyPressEventArgs(key);
                Raise(box, "OnKeyPress", press);
                if (!press.Handled) box.Text += key;
            }
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs action and pumps messages until done() or ten seconds, answering each message box
        /// with answer; returns the texts the boxes showed.
        /// </summary>
        public static List<string> AnswerMessageBoxes(DialogResult answer, Action action, Func<List<string>, bool> done)
        {
            List<string> shown = new List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                    {
                        shown.Add((string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
                        box.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
                for (DateTime end = DateTime.Now.AddSeconds(10); !done(shown) && DateTime.Now < end; Thread.Sleep(20))
                {
                    Application.DoEvents();
                }
            }
            return shown;
        }
    }
}
