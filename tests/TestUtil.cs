using System;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// Forms and the UDP port 24100 are shared by the whole process: no test runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    [CollectionDefinition("Udp24100")]
    public class Udp24100 { }

    static class TestUtil
    {
        public static string ReportFile
        {
            get { return System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Reports.txt"); }
        }

        /// <summary>
        /// Runs the message loop until done() holds or the time is up.
        /// </summary>
        public static bool Pump(Func<bool> done, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (done())
                    return true;
                Thread.Sleep(20);
            }
            return false;
        }

        /// <summary>
        /// From a timer, hands the next open form that match accepts to answer, and stops. Gives
        /// the timer.
        /// </summary>
        static System.Windows.Forms.Timer AnswerNextForm(Func<Form, bool> match, Action<Form> answer)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form f in new System.Collections.ArrayList(Application.OpenForms))
                {
                    if (match(f))
                    {
                        timer.Stop();
                        answer(f);
                    }
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Answers the next file dialog (under Mono an ordinary Form) with path, from a timer.
        /// </summary>
        public static void AnswerFileDialog(string path)
        {
            AnswerNextForm(f => f.GetType().FullName.Contains("CommonDialog") && f.AcceptButton != null, f =>
            {
                foreach (Control c in f.Controls)
                {
                    if (c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
                        c.Text = path;
                }
                ((Button)f.AcceptButton).PerformClick();
            });
        }

        /// <summary>
        /// Closes the next message box (under Mono an ordinary Form) from a timer. The function
        /// returned stops the timer and gives the box's caption, or null when none was shown.
        /// </summary>
        public static Func<string> CloseMessageBox()
        {
            string caption = null;
            System.Windows.Forms.Timer timer = AnswerNextForm(f => f.GetType().Name == "MessageBoxForm", f =>
            {
                caption = f.Text;
                f.Close();
            });
            return () => { timer.Stop(); return caption; };
        }
    }
}
