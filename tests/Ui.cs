using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Enhancement.Tests
{
    /// <summary>
    /// Runs a test on a UI thread over the host database's sample, and answers the dialogs that the forms show.
    /// </summary>
    public sealed class Ui : IDisposable
    {
        private readonly Queue<Action<Form>> _Answers = new Queue<Action<Form>>();
        private readonly HashSet<Form> _Seen = new HashSet<Form>();
        private readonly System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer { Interval = 50 };

        /// <summary>
        /// What each dialog said (a message box's message, else the form's title), in order.
        /// </summary>
        public readonly List<string> Said = new List<string>();

        private Ui()
        {
            _Timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (form.Modal && form.Visible && _Seen.Add(form))
                    {
                        FieldInfo message = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                        Said.Add(message != null ? (string)message.GetValue(form) : form.Text);
                        Action<Form> answer = _Answers.Count > 0 ? _Answers.Dequeue() : f => f.DialogResult = DialogResult.OK;
                        // Answered from the queue, not inside this tick, so that a dialog the answer opens is seen too.
                        form.BeginInvoke(answer, form);
                    }
                }
            };
            _Timer.Start();
        }

        /// <summary>
        /// Answers the next dialog that opens (by default, a dialog is answered with OK).
        /// </summary>
        public Ui Then(Action<Form> answer)
        {
            _Answers.Enqueue(answer);
            return this;
        }

        public void Dispose()
        {
            _Timer.Dispose();
        }

        /// <summary>
        /// Runs the test on its own UI thread, after the sample is loaded again and the SQL given is run.
        /// </summary>
        public static void Run(Action<Ui> test, string sql = "")
        {
            Reset(sql);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    using (Ui ui = new Ui())
                    {
                        test(ui);
                    }
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
            {
                ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        private static void Reset(string sql)
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../");
            HostDatabase.Query(File.ReadAllText(root + "src/IntegralAmount.sql") + File.ReadAllText(root + "stubs/Host/host.sql") + sql);
        }

        public static void SetOption(string name, string value)
        {
            HostDatabase.Query("UPDATE Options SET Value = @p1 WHERE Name = @p0", name, value);
        }

        public static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        public static IEnumerable<Control> All(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// Clicks the toolbar item or the button with that text.
        /// </summary>
        public static void Click(Control form, string text)
        {
            ToolStripItem item = All(form).OfType<ToolStrip>().SelectMany(bar => bar.Items.Cast<ToolStripItem>()).FirstOrDefault(i => i.Text == text);
            if (item != null)
            {
                item.PerformClick();
            }
            else
            {
                All(form).OfType<Button>().First(b => b.Text == text).PerformClick();
            }
        }
    }
}
