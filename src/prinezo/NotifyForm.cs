/*
 * Builds a notice window with the message filling it and an OK button; the second constructor adds
 * a Windows Forms timer that closes the notice after a delay.
 */
using System;
using System.Windows.Forms;

namespace prinezo
{
    // Notice shown by DialogTools.NotifyDialog
    internal class NotifyForm : Form
    {
        // Notice that stays until the user dismisses it
        public NotifyForm(string message)
        {
            Text = "Notice";
            StartPosition = FormStartPosition.CenterParent;

            Label messagelabel = new Label();
            messagelabel.Text = message;
            messagelabel.Dock = DockStyle.Fill;

            Button okbutton = new Button();
            okbutton.Text = "OK";
            okbutton.DialogResult = DialogResult.OK;
            okbutton.Dock = DockStyle.Bottom;

            Controls.Add(messagelabel);
            Controls.Add(okbutton);
            AcceptButton = okbutton;
        }

        // Notice that also closes itself after time milliseconds
        public NotifyForm(string message, int time) : this(message)
        {
            // The timer starts only when the window is shown, so the delay counts from its
            // appearance. Tick runs on the UI thread, and FormClosed disposes the timer whether
            // the timer or the user closed the window. A time below 1 makes the Interval setter
            // throw.
            Timer closetimer = new Timer();
            closetimer.Interval = time;
            closetimer.Tick += delegate { Close(); };
            FormClosed += delegate { closetimer.Dispose(); };
            Shown += delegate { closetimer.Start(); };
        }
    }
}
