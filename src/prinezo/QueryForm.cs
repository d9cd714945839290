/*
 * Builds a Yes/No question window titled with the caller's title; Enter answers Yes and Escape
 * answers No, and Result turns the closing DialogResult into a bool.
 */
using System;
using System.Windows.Forms;

namespace prinezo
{
    // Yes/No question shown by DialogTools.QueryDialog
    internal class QueryForm : Form
    {
        public QueryForm(string message, string title)
        {
            Text = title;
            StartPosition = FormStartPosition.CenterParent;

            Label messagelabel = new Label();
            messagelabel.Text = message;
            messagelabel.Dock = DockStyle.Fill;

            Button yesbutton = new Button();
            yesbutton.Text = "Yes";
            yesbutton.DialogResult = DialogResult.Yes;
            Button nobutton = new Button();
            nobutton.Text = "No";
            nobutton.DialogResult = DialogResult.No;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.Add(yesbutton);
            buttons.Controls.Add(nobutton);

            // The label is added before the button panel so it is docked last and fills the space
            // above the buttons.
            Controls.Add(messagelabel);
            Controls.Add(buttons);
            AcceptButton = yesbutton;
            CancelButton = nobutton;
        }

        // True after Yes; false after No or any other close
        public bool Result
        {
            get
            {
                return DialogResult == DialogResult.Yes;
            }
        }
    }
}
