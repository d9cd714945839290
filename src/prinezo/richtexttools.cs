/*
 * Opens a PrintForm for a string of rich text, and lets a click in a RichTextBox select the whole
 * line under it. Each GeneralPrintForm overload fills in the form's document, title and exception,
 * and optionally its margins, orientation and header options. It then shows the form modally and
 * reports failure through the form's error flag. The class also keeps an editable RTF header that
 * declares Courier New and Arial Black fonts, plus a matching footer.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace prinezo
{
    public class RichTextTools
    {
        // RTF file header data
        string courierrtfheader = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033" +
                                          "{\\fonttbl{\\f0\\fnil\\fcharset0 Courier New;}{\\f1\\fswiss\\fcharset0 Arial Black;}}" +
                                          "\r\n{\\*\\generator Msftedit 5.41.15.1515;}\\viewkind4\\uc1\\pard\\f0\\fs18  \\par ";

        // RTF file footer data
        string rtffooter = "\\b0\\par\\par} ";

        public RichTextTools()
        {
        }

        // Displays print form.  Form is passed with filled rich text box
        public bool GeneralPrintForm(string WindowTitle, 
                string RichTextBoxContent, ref Exception ex)
        {
            // Stays true unless the form sets error, and ex is replaced only then. On success the
            // caller keeps whatever exception it passed in.
            bool returnVal = true;
            PrintForm windowForm = new PrintForm();
            windowForm.Document = RichTextBoxContent;
            windowForm.windowtitle = WindowTitle;
            windowForm.printexception = ex;
            // Blocks until the window closes, so error and printexception are read afterwards.
            windowForm.ShowDialog();
            if (windowForm.error)
            {
                returnVal = false;
                ex = windowForm.printexception;
            }
            windowForm.Dispose();
            return returnVal;
        }

        // Displays print form.  Form is passed with filled rich text box
        public bool GeneralPrintForm( string WindowTitle,
                string RichTextBoxContent, ref Exception ex, PageSettings Ps)
        {
            bool returnVal = true;
            PrintForm windowForm = new PrintForm();
            windowForm.Document = RichTextBoxContent;
            windowForm.windowtitle = WindowTitle;
            windowForm.printexception = ex;
            // Only the margins and orientation are copied into the form's own PgSettings. Paper
            // size and every other member of Ps are not carried over.
            windowForm.PgSettings.Margins.Left = Ps.Margins.Left;
            windowForm.PgSettings.Margins.Right = Ps.Margins.Right;
            windowForm.PgSettings.Margins.Top = Ps.Margins.Top;
            windowForm.PgSettings.Margins.Bottom = Ps.Margins.Bottom;
            windowForm.PgSettings.Landscape = Ps.Landscape;

            windowForm.ShowDialog();
            if (windowForm.error)
            {
                returnVal = false;
                ex = windowForm.printexception;
            }
            windowForm.Dispose();
            return returnVal;
        }

        // Displays print form.  Form is passed with filled rich text box
        public bool GeneralPrintForm(string WindowTitle,
                string RichTextBoxContent, ref Exception ex, PageSettings Ps,
                bool headeron, string headerstring, Font headerfont, bool pagenumberson)
        {
            bool returnVal = true;
            PrintForm windowForm = new PrintForm();
            windowForm.Document = RichTextBoxContent;
            windowForm.windowtitle = WindowTitle;
            windowForm.printexception = ex;
            windowForm.PgSettings.Margins.Left = Ps.Margins.Left;
            windowForm.PgSettings.Margins.Right = Ps.Margins.Right;
            windowForm.PgSettings.Margins.Top = Ps.Margins.Top;
            windowForm.PgSettings.Margins.Bottom = Ps.Margins.Bottom;
            windowForm.PgSettings.Landscape = Ps.Landscape;
            windowForm.addheader = headeron;
            windowForm.headerstring = headerstring;
            windowForm.headerfont = headerfont;
            windowForm.numberpages = pagenumberson;
            windowForm.ShowDialog();
            if (windowForm.error)
            {
                returnVal = false;
                ex = windowForm.printexception;
            }
            windowForm.Dispose();
            return returnVal;
        }

        // Display selected row in rich text box
        public void SelectOnClick(object sender, MouseEventArgs e)
        {
            // This is an exact type test, so a control derived from RichTextBox is ignored.
            if (sender.GetType() == typeof(RichTextBox))
            {
                RichTextBox rtb = (RichTextBox) sender;
                try
                {
                    Point p = new Point(e.X, e.Y);
                    int charIndex, lineIndex;
                    string line = string.Empty;
                    // Selecting the clicked character makes its line the current one for
                    // GetFirstCharIndexOfCurrentLine.
                    charIndex = rtb.GetCharIndexFromPosition(p);
                    rtb.Select(charIndex, 1);
                    charIndex = rtb.GetFirstCharIndexOfCurrentLine();
                    lineIndex = rtb.GetLineFromCharIndex(charIndex);
                    // The line runs to the next line's first char, or to the end of the text; the
                    // index counts wrapped lines, so a wrapped line is taken as shown.
                    int next = rtb.GetFirstCharIndexFromLine(lineIndex + 1);
                    // For the text "ab\ncd", a click on 'a' gives charIndex 0 and next 3, so
                    // Substring(0,3) is "ab\n" and trimming leaves "ab". A click on 'c' gives
                    // charIndex 3 and next -1, so the length is 5-3 and the line is "cd".
                    line = rtb.Text.Substring(charIndex, (next < 0 ? rtb.TextLength : next) - charIndex).TrimEnd('\n');
                    // lineIndex is reused for the trimmed length, so the newline stays out of the
                    // selection.
                    lineIndex = line.Length;
                    rtb.Select(charIndex, lineIndex);
                }
                catch
                {
                    // Any exception during the lookup leaves no selection instead of propagating.
                    rtb.SelectionLength = 0;
                }
            }
        }

        // Rtf header/footer accessors
        public string CourierRtfHeader
        {
            get
            {
                return courierrtfheader;
            }
            set
            {
                courierrtfheader = value;
            }
        }
        /// <summary>
        /// The footer turns bold off, adds two paragraph breaks and closes the group the header
        /// opens, so the two wrap one body.
        /// </summary>
        public string RtfFooter
        {
            get
            {
                return rtffooter;
            }
            set
            {
                rtffooter = value;
            }
        }
    }
}
