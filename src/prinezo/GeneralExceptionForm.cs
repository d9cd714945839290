/*
 * Builds an error report window titled with the application name: a label with the error, the
 * source and whether it is fatal, a read-only scrolling box with the full exception text, and an
 * OK button that also answers Enter.
 */
using System;
using System.Windows.Forms;

namespace prinezo
{
    // Exception report shown by DialogTools.ExceptionDialog and ExceptionHandlerTools
    internal class GeneralExceptionForm : Form
    {
        public GeneralExceptionForm(string application, string error, string source, bool fatal, Exception ex)
        {
            Text = application;
            StartPosition = FormStartPosition.CenterParent;
            Width = 500;
            Height = 350;

            Label summary = new Label();
            summary.Dock = DockStyle.Top;
            summary.AutoSize = true;
            summary.Text = "Error: " + error + Environment.NewLine +
                           "Source: " + source + Environment.NewLine +
                           "Fatal: " + (fatal ? "Yes" : "No");

            // Type, message and stack trace of the exception
            TextBox details = new TextBox();
            details.Multiline = true;
            details.ReadOnly = true;
            details.ScrollBars = ScrollBars.Both;
            details.Dock = DockStyle.Fill;
            // ex must not be null, or the constructor throws before the window exists.
            details.Text = ex.ToString();

            Button okbutton = new Button();
            okbutton.Text = "OK";
            okbutton.DialogResult = DialogResult.OK;
            okbutton.Dock = DockStyle.Bottom;

            // The Fill box is added first so it is docked last and takes only the space the top
            // label and bottom button leave.
            Controls.Add(details);
            Controls.Add(summary);
            Controls.Add(okbutton);
            AcceptButton = okbutton;
        }
    }
}
