/*
 * Drives the program's forms from the tests as a user would: presses buttons, pumps the message
 * loop while the worker tasks finish, answers the dialogs and message boxes they open, and reads
 * the controls. The tests share one stand-in library and run in one collection, in a work folder
 * of their own (the password ini is written to the current folder).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Utils.Logger;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace USBDongleTool.Tests
{
    [CollectionDefinition("forms")]
    public class FormsCollection : ICollectionFixture<WorkFolder>
    {
    }

    public class WorkFolder : IDisposable
    {
        private readonly string m_oldFolder = Environment.CurrentDirectory;
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "USBDongleTool.Tests." + Guid.NewGuid().ToString("N"));

        public WorkFolder()
        {
            Directory.CreateDirectory(m_folder);
            Environment.CurrentDirectory = m_folder;
        }

        public void Dispose()
        {
            CSVMgr.Instance.Close();
            Environment.CurrentDirectory = m_oldFolder;
            Directory.Delete(m_folder, true);
            if (Directory.Exists(LogMgr.Instance.LogFolder))
            {
                Directory.Delete(LogMgr.Instance.LogFolder, true);
            }
        }
    }

    internal static class Ui
    {
        private const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        /// <summary>
        /// Where the form looks for config.ini, udButton.json and CFU.bin.
        /// </summary>
        public static string BesideProcess(string name)
        {
            return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName) + "\\" + name;
        }

        /// <summary>
        /// Today's log file.
        /// </summary>
        public static string DayLog()
        {
            return Path.Combine(LogMgr.Instance.LogFolder, DateTime.Now.ToString("yyyyMMdd") + ".log");
        }

        public static T Get<T>(object obj, string field)
        {
            return (T)obj.GetType().GetField(field, ANY).GetValue(obj);
        }

        public static object Call(object obj, string method, params object[] args)
        {
            return obj.GetType().GetMethod(method, ANY).Invoke(obj, args);
        }

        public static HIDToolMainForm Show(HIDToolMainForm form)
        {
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static void Click(object form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static string Text(object form, string control)
        {
            return Get<Control>(form, control).Text;
        }

        public static void PumpUntil(Func<bool> done)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                if (sw.ElapsedMilliseconds > 10000)
                {
                    throw new TimeoutException("the form did not get there");
                }
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        /// <summary>
        /// Runs action; every message box it opens is recorded and answered with its first button
        /// (OK), and every other dialog is handed the next answer.
        /// </summary>
        public static List<string> Answering(Action action, params Action<Form>[] answers)
        {
            List<string> messages = new List<string>();
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            bool pending = false;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 30 };
            timer.Tick += (s, e) =>
            {
                Form[] dialogs = Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && !f.IsDisposed).ToArray();
                Form box = dialogs.FirstOrDefault(f => f.GetType().GetField("msgbox_text", ANY) != null);
                if (box != null)
                {
                    messages.Add(Get<string>(box, "msgbox_text"));
                    Get<Button[]>(box, "buttons")[0].PerformClick();
                }
                else if (!pending && queue.Count > 0 && dialogs.Length > 0)
                {
                    Form dialog = dialogs.Last();
                    Action<Form> answer = queue.Dequeue();
                    pending = true;
                    dialog.BeginInvoke(new Action(() => { answer(dialog); pending = false; }));
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return messages;
        }

        /// <summary>
        /// An answer that types the texts into the dialog's boxes (name, text, name, text, ...)
        /// and presses its button.
        /// </summary>
        public static Action<Form> Fill(string button, params string[] boxTexts)
        {
            return dialog =>
            {
                for (int i = 0; i < boxTexts.Length; i += 2)
                {
                    dialog.Controls.Find(boxTexts[i], true)[0].Text = boxTexts[i + 1];
                }
                ((Button)dialog.Controls.Find(button, true)[0]).PerformClick();
            };
        }
    }
}
