using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dummyReader.Tests
{
    /// <summary>
    /// One UI thread with its own message loop, as the program has, on which the tests create
    /// and drive their forms.
    /// </summary>
    internal static class Ui
    {
        private static readonly Control marshal;

        static Ui()
        {
            ManualResetEvent ready = new ManualResetEvent(false);
            Control created = null;
            Thread thread = new Thread(() =>
            {
                created = new Control();
                created.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread.IsBackground = true;
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            marshal = created;
        }

        public static T Run<T>(Func<T> func)
        {
            return (T)marshal.Invoke(func);
        }

        public static void Run(Action action)
        {
            marshal.Invoke(action);
        }

        /// <summary>Starts the action without waiting for it, for actions that open a message box.</summary>
        public static void Post(Action action)
        {
            marshal.BeginInvoke(action);
        }

        /// <summary>Waits until the condition, checked on the UI thread, holds.</summary>
        public static void WaitFor(Func<bool> condition, int seconds = 30)
        {
            Until(() => Run(condition), seconds, "timed out waiting");
        }

        /// <summary>Polls the test from the calling thread until it holds, failing with the message after the timeout.</summary>
        public static void Until(Func<bool> test, int seconds, string message)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!test())
            {
                Assert.True(DateTime.Now < end, message);
                Thread.Sleep(100);
            }
        }

        /// <summary>Waits for a message box, answers it and returns its text.</summary>
        public static string AnswerMessageBox(DialogResult answer = DialogResult.OK, int seconds = 30)
        {
            Form box = null;
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null, seconds);
            return Run(() =>
            {
                string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.DialogResult = answer;
                return text;
            });
        }

        /// <summary>A private field of the form, such as one of its controls.</summary>
        public static T Field<T>(object form, string name)
        {
            return (T)typeof(FormMain).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        /// <summary>Brings the button's page to the front, as the user must, and clicks it.</summary>
        public static void Click(FormMain form, string button)
        {
            Post(() =>
            {
                Button control = Field<Button>(form, button);
                for (Control parent = control.Parent; parent != null; parent = parent.Parent)
                {
                    if (parent is TabPage page)
                    {
                        ((TabControl)page.Parent).SelectedTab = page;
                    }
                }
                control.PerformClick();
            });
        }
    }
}
