using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Valnotec.HoReCa.Tests
{
    /// <summary>
    /// Answers the message boxes that the window opens, as a user would, and keeps their texts;
    /// with CloseMainForm it also closes the main window once it is shown.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        private static readonly FieldInfo MessageText = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic)
            ?.GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly Timer _timer = new Timer { Interval = 50 };
        internal readonly List<string> Messages = new List<string>();
        internal DialogResult Answer = DialogResult.OK;
        internal bool CloseMainForm;
        /// <summary>The pages of the main window that was shown, and its connector.</summary>
        internal List<string> MainFormShown;

        internal DialogAnswerer()
        {
            _timer.Tick += Answer_Tick;
            _timer.Start();
        }

        private void Answer_Tick(object sender, EventArgs e)
        {
            foreach (var form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (MessageText != null && MessageText.DeclaringType.IsInstanceOfType(form))
                {
                    Messages.Add((string)MessageText.GetValue(form));
                    form.DialogResult = Answer;
                }
                else if (CloseMainForm && form is Win.MainForm && form.Visible && MainFormShown == null)
                {
                    var tabs = (TabControl)form.Controls.Find("tabMain", true).Single();
                    MainFormShown = tabs.TabPages.Cast<TabPage>().Select(page => page.Text).ToList();
                    MainFormShown.Add(form.Controls.Find("cmbConnector", true).Single().Text);
                    form.Close();
                }
            }
        }

        internal string Last => Messages.LastOrDefault();

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
