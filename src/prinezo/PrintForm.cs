/*
 * Hosts a read-only RichTextBox with Print, Preview and Close buttons. The caller sets Document,
 * windowtitle, PgSettings and the header fields before showing it. Each print or preview first
 * copies the header fields into RichTextBoxPrintHelper's static fields, then calls Print or
 * Preview on the box. Any exception handed back is kept in error and printexception for the caller
 * to read after the form closes.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace prinezo
{
    // Shows an RTF document and prints or previews it; opened by RichTextTools.GeneralPrintForm
    internal class PrintForm : Form
    {
        RichTextBox documentbox = new RichTextBox();
        /// <summary>
        /// One PrinterSettings object for the form's lifetime: the print dialog edits it in place,
        /// so a printer chosen once is used by later prints and previews.
        /// </summary>
        PrinterSettings printersettings = new PrinterSettings();

        /// <summary>
        /// Set by Report when a print or preview hands back an exception and never reset. One
        /// failure leaves error true even if a later attempt succeeds, while printexception holds
        /// the latest failure.
        /// </summary>
        public Exception printexception = null;
        public bool error = false;
        /// <summary>
        /// Passed unchanged to every print and preview; null makes printing hand back an exception.
        /// </summary>
        public PageSettings PgSettings = new PageSettings();

        // Header options, handed on to RichTextBoxPrintHelper before each print or preview
        public bool addheader = false;
        public string headerstring = string.Empty;
        public Font headerfont = new Font("Arial", 12);
        public bool numberpages = false;

        public PrintForm()
        {
            StartPosition = FormStartPosition.CenterScreen;
            Width = 700;
            Height = 550;

            documentbox.ReadOnly = true;
            documentbox.Dock = DockStyle.Fill;

            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.AutoSize = true;
            buttons.Controls.Add(NewButton("Print", PrintClick));
            buttons.Controls.Add(NewButton("Preview", PreviewClick));
            buttons.Controls.Add(NewButton("Close", delegate { Close(); }));

            Controls.Add(documentbox);
            Controls.Add(buttons);
        }

        public string Document
        {
            get
            {
                return documentbox.Rtf;
            }
            set
            {
                documentbox.Rtf = value;
            }
        }

        public string windowtitle
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        Button NewButton(string text, EventHandler click)
        {
            Button b = new Button();
            b.Text = text;
            b.Click += click;
            return b;
        }

        void PrintClick(object sender, EventArgs e)
        {
            PrintDialog dialog = new PrintDialog();
            dialog.PrinterSettings = printersettings;
            // Cancelling the dialog prints nothing and records nothing.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                Exception ex = null;
                SetHeader();
                documentbox.Print(PgSettings, printersettings, ref ex);
                Report(ex);
            }
            dialog.Dispose();
        }

        void PreviewClick(object sender, EventArgs e)
        {
            Exception ex = null;
            SetHeader();
            documentbox.Preview(PgSettings, printersettings, ref ex);
            Report(ex);
        }

        // The helper draws from its static header fields
        void SetHeader()
        {
            RichTextBoxPrintHelper.headeron = addheader;
            RichTextBoxPrintHelper.headerstring = headerstring;
            RichTextBoxPrintHelper.headerfont = headerfont;
            RichTextBoxPrintHelper.pagenumberson = numberpages;
        }

        void Report(Exception ex)
        {
            if (ex != null)
            {
                error = true;
                printexception = ex;
            }
        }
    }
}
