/*
 * Drives the library's dialogs through Ui.Drive, which runs one step on each new modal window, and
 * checks what the dialogs show and return. Covered are the query's answer, both notices, the
 * exception report and the about box with default and custom license. Also covered are the print
 * form's header hand-off and failure result, plus RichTextTools' click selection and RTF header.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using prinezo;
using Xunit;

public class FormTests
{
    RichTextTools rtt = new RichTextTools();
    DialogTools dialogs = new DialogTools();

    [Fact]
    public void QueryIsTrueOnYesAndFalseOnNo()
    {
        bool answer = false;
        string caption = null;
        // The first step reads the caption before clicking, since the click closes the window.
        Ui.Drive(() => answer = dialogs.QueryDialog(null, "Go on?", "Question"),
            f => { caption = f.Text; Ui.Click(f, "Yes"); });
        Assert.True(answer);
        Assert.Equal("Question", caption);
        Ui.Drive(() => answer = dialogs.QueryDialog(null, "Go on?", "Question"), f => Ui.Click(f, "No"));
        Assert.False(answer);
    }

    [Fact]
    public void NoticeWaitsForOkAndTimedNoticeClosesItself()
    {
        string texts = null;
        Ui.Drive(() => dialogs.NotifyDialog(null, "Copied"), f => { texts = Ui.Texts(f); Ui.Click(f, "OK"); });
        Assert.Contains("Copied", texts);
        // No step closes this notice, so the test ends only if its 300 ms timer does.
        dialogs.NotifyDialog(null, "Copied", 300);
    }

    [Fact]
    public void ExceptionFormShowsApplicationErrorSourceAndException()
    {
        ExceptionHandlerTools handler = new ExceptionHandlerTools();
        handler.ApplicationName = "Lister";
        string texts = null;
        Ui.Drive(() => handler.GeneralExceptionHandler("Disk full", "Saver", true, new IOException("no space")),
            f => { texts = Ui.Texts(f); f.Close(); });
        Assert.Contains("Lister", texts);
        Assert.Contains("Disk full", texts);
        Assert.Contains("Saver", texts);
        Assert.Contains("no space", texts);
    }

    [Fact]
    public void AboutBoxShowsItsDataAndTheDefaultOrCustomLicense()
    {
        MemoryStream image = new MemoryStream();
        // A real PNG in the stream lets the about box build its picture.
        new Bitmap(8, 8).Save(image, ImageFormat.Png);
        AboutBoxTools about = new AboutBoxTools("Lister", "2.1", "2026-12-01", "(c) Lister team", "csc", image);
        string texts = null;
        Ui.Drive(about.DisplayAboutBox, f =>
        {
            Assert.NotNull(Ui.Find<PictureBox>(f, p => p.Image != null));
            texts = Ui.Texts(f);
            f.Close();
        });
        // WindowsVersion is expected among the texts, so it must match the operating system line
        // the form shows.
        foreach (string s in new string[] { "Lister", "2.1", "2026-12-01", "(c) Lister team", "csc", about.WindowsVersion, "without warranty" })
        {
            Assert.Contains(s, texts);
        }
        Assert.NotEmpty(about.WindowsVersion);

        about.UseCustomLicense("{\\rtf1\\ansi Lister license\\par}");
        Ui.Drive(about.DisplayAboutBox, f => { texts = Ui.Texts(f); f.Close(); });
        Assert.Contains("Lister license", texts);
        Assert.DoesNotContain("without warranty", texts);
    }

    [Fact]
    public void PrintFormShowsTheDocumentAndHandsOnTheHeaderOptions()
    {
        Exception ex = null;
        string texts = null;
        bool done = false;
        // Cleared first so the asserts below prove GeneralPrintForm set the static fields; they
        // are cleared again at the end because they outlive the test.
        RichTextBoxPrintHelper.headeron = false;
        // Steps in order: read the print form and open the preview, close the preview, then close
        // the print form.
        Ui.Drive(() => done = rtt.GeneralPrintForm("Listing", rtt.CourierRtfHeader + "first line" + rtt.RtfFooter,
                ref ex, new PageSettings(), true, "Head", new Font("Arial", 10), true),
            f => { texts = Ui.Texts(f); Ui.Click(f, "Preview"); },
            f => f.Close(),
            f => Ui.Click(f, "Close"));
        Assert.True(done);
        Assert.Contains("Listing", texts);
        Assert.Contains("first line", texts);
        Assert.True(RichTextBoxPrintHelper.headeron);
        Assert.True(RichTextBoxPrintHelper.pagenumberson);
        Assert.Equal("Head", RichTextBoxPrintHelper.headerstring);
        RichTextBoxPrintHelper.headeron = false;
        RichTextBoxPrintHelper.pagenumberson = false;
    }

    [Fact]
    public void PrintFormPrintsAndReturnsFalseWithTheExceptionWhenPrintingFails()
    {
        Exception ex = null;
        bool done = false;
        // Print opens the print dialog, whose accept button the second step presses, so the job
        // goes to the default printer and no exception comes back.
        Ui.Drive(() => done = rtt.GeneralPrintForm("Listing", rtt.CourierRtfHeader + "x" + rtt.RtfFooter, ref ex),
            f => Ui.Click(f, "Print"),
            f => f.AcceptButton.PerformClick(),
            f => Ui.Click(f, "Close"));
        Assert.True(done);
        Assert.Null(ex);

        // The same ex is reused; a null PgSettings set on the form before printing makes the print
        // fail, so GeneralPrintForm returns false with the exception.
        Ui.Drive(() => done = rtt.GeneralPrintForm("Listing", "", ref ex, new PageSettings()),
            f => { ((PrintForm)f).PgSettings = null; Ui.Click(f, "Print"); },
            f => f.AcceptButton.PerformClick(),
            f => Ui.Click(f, "Close"));
        Assert.False(done);
        Assert.NotNull(ex);
    }

    [Fact]
    public void SelectOnClickSelectsTheClickedLineOfARichTextBoxOnly()
    {
        Form form = new Form();
        RichTextBox box = new RichTextBox();
        box.Text = "one\ntwo\nthree";
        form.Controls.Add(box);
        form.Show();
        // Index 5 is the w of two, on the second line.
        Point p = box.GetPositionFromCharIndex(5);
        rtt.SelectOnClick(box, new MouseEventArgs(MouseButtons.Left, 1, p.X + 1, p.Y + 1, 0));
        Assert.Equal("two", box.SelectedText);

        // A paragraph that wraps over several rows above the clicked line
        box.WordWrap = true;
        box.Width = 80;
        box.Text = "one two three four five six seven eight\nnine";
        // TextLength - 2 lands inside nine, below the wrapped rows of the first paragraph.
        p = box.GetPositionFromCharIndex(box.TextLength - 2);
        rtt.SelectOnClick(box, new MouseEventArgs(MouseButtons.Left, 1, p.X + 1, p.Y + 1, 0));
        Assert.Equal("nine", box.SelectedText);

        TextBox other = new TextBox();
        other.Text = "one";
        // Only a RichTextBox is handled; a plain TextBox is left with no selection.
        rtt.SelectOnClick(other, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        Assert.Equal(0, other.SelectionLength);
        form.Close();
    }

    [Fact]
    public void CourierHeaderAndFooterMakeADocumentARichTextBoxLoads()
    {
        RichTextBox box = new RichTextBox();
        // Setting Rtf to malformed RTF throws, so a successful load proves the header and footer
        // form a whole document.
        box.Rtf = rtt.CourierRtfHeader + "plain text" + rtt.RtfFooter;
        Assert.Contains("plain text", box.Text);
    }
}
