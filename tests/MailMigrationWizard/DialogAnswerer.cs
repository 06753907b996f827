using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Answers every message box shown on this thread (OK boxes with OK, the others with Answer)
    /// and keeps its text.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        private readonly Timer m_timer = new Timer { Interval = 100 };

        public DialogAnswerer()
        {
            m_timer.Tick += delegate
            {
                foreach (Form objForm in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo objText = objForm.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    // Only this thread's boxes: other tests may show their own at the same time.
                    if (objText == null || !objForm.Visible || objForm.InvokeRequired) continue;
                    Messages.Add((string)objText.GetValue(objForm));
                    objForm.DialogResult = ((MessageBoxButtons)objForm.GetType().GetField("msgbox_buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(objForm)) == MessageBoxButtons.OK ? DialogResult.OK : Answer;
                }
            };
            m_timer.Start();
        }

        public void Dispose()
        {
            m_timer.Stop();
            m_timer.Dispose();
        }
    }
}
