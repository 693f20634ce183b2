using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The tests share one UI thread at a time: forms and modal dialogs do not mix across parallel tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Helps tests drive the forms and dialogs that the code under test opens.</summary>
    public static class Ui
    {
        private static Timer _waiting;

        /// <summary>
        /// Calls action once on the UI thread when a new form (a MessageBox included) opens; returns at once. Use it before a
        /// call that shows a modal dialog. A wait that has not fired yet is dropped by the next call, so one left over from a
        /// failed test takes no form of a later one. When action throws, the form is closed, so no dialog stays open.
        /// </summary>
        public static void OnNextForm(Action<Form> action)
        {
            _waiting?.Dispose();
            var before = Application.OpenForms.Cast<Form>().ToList();
            var timer = _waiting = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => !before.Contains(f) && f.Visible);
                if (form == null) return;
                timer.Dispose();
                if (_waiting == timer) _waiting = null;
                try
                {
                    action(form);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    form.Close();
                }
            };
            timer.Start();
        }
    }
}
