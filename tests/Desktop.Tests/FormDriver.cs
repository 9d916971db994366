using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Desktop.Tests
{
    /// <summary>
    /// Reaches a form's controls by field name and answers the modal dialogs it opens.
    /// </summary>
    static class FormDriver
    {
        public static T Get<T>(Form form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);

        /// <summary>
        /// While the action runs, each dialog that opens is given the next answer in its text box
        /// (when it has one) and accepted.
        /// </summary>
        public static void Answering(Action action, params string[] answers)
        {
            int next = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dialog == null) return;
                var box = dialog.Controls.OfType<TextBox>().FirstOrDefault();
                if (box != null) box.Text = answers[next++];
                dialog.AcceptButton?.PerformClick();
                if (dialog.Visible) dialog.DialogResult = DialogResult.OK;
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }
    }
}
