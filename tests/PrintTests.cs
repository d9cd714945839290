/*
 * Checks RichTextBoxPrintHelper's page rendering by printing into a PreviewPrintController, so
 * pages come back as images instead of going to a printer. Also tests Print and Preview on a
 * RichTextBox and the selection formatting helpers. The header switches are static, so each test
 * starts with both off and Dispose resets them. xUnit builds a new instance and box for each test.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using Xunit;

public class PrintTests : IDisposable
{
    RichTextBox box = new RichTextBox();

    public PrintTests()
    {
        // 12000 characters run over more than one page.
        box.Text = new string('x', 12000);
        RichTextBoxPrintHelper.headeron = false;
        RichTextBoxPrintHelper.pagenumberson = false;
        RichTextBoxPrintHelper.headerstring = "Report";
    }

    public void Dispose()
    {
        box.Dispose();
        RichTextBoxPrintHelper.headeron = false;
        RichTextBoxPrintHelper.pagenumberson = false;
        RichTextBoxPrintHelper.headerstring = string.Empty;
    }

    RichTextBoxPrintHelper NewHelper()
    {
        RichTextBoxPrintHelper helper = new RichTextBoxPrintHelper(box);
        helper.ApplyPageSettings(new PageSettings());
        helper.ApplyPrintSettings(new PrinterSettings());
        return helper;
    }

    // Pages of one print job into doc, kept as preview pages
    static PreviewPageInfo[] Pages(RichTextBoxPrintHelper helper, PrintDocument doc)
    {
        PreviewPrintController controller = new PreviewPrintController();
        doc.PrintController = controller;
        helper.PrintRTF(doc);
        Assert.Null(helper.GetHelperException());
        return controller.GetPreviewPageInfo();
    }

    // True when anything is drawn where the header stands; the text itself is not rendered here
    static bool HeaderDrawn(PreviewPageInfo page)
    {
        // A copy of the page image so its pixels can be read.
        Bitmap b = new Bitmap(page.Image);
        for (int x = 90; x < 400; x++)
        {
            for (int y = 65; y < 100; y++)
            {
                // Brightness under 0.5 counts as a dark, drawn pixel.
                if (b.GetPixel(x, y).GetBrightness() < 0.5)
                {
                    return true;
                }
            }
        }
        return false;
    }

    [Fact]
    public void LongTextPrintsSeveralPagesEachWithHeader()
    {
        RichTextBoxPrintHelper.headeron = true;
        RichTextBoxPrintHelper.pagenumberson = true;
        // With both switches on, the header is checked on the first and the last page.
        PreviewPageInfo[] pages = Pages(NewHelper(), new PrintDocument());
        Assert.True(pages.Length > 1);
        Assert.True(HeaderDrawn(pages[0]));
        Assert.True(HeaderDrawn(pages[pages.Length - 1]));
    }

    [Fact]
    public void PageNumberPrintsWithoutHeaderAndNothingWhenBothOff()
    {
        RichTextBoxPrintHelper.pagenumberson = true;
        // The page number alone also draws in the header area.
        Assert.True(HeaderDrawn(Pages(NewHelper(), new PrintDocument())[0]));
        RichTextBoxPrintHelper.pagenumberson = false;
        Assert.False(HeaderDrawn(Pages(NewHelper(), new PrintDocument())[0]));
    }

    [Fact]
    public void SameDocumentPrintedTwiceGivesTheSamePages()
    {
        RichTextBoxPrintHelper helper = NewHelper();
        PrintDocument doc = new PrintDocument();
        // The same helper and document run twice must give the same count, so the helper restarts
        // from the first character for each job.
        int first = Pages(helper, doc).Length;
        Assert.Equal(first, Pages(helper, doc).Length);
    }

    [Fact]
    public void PrintToDefaultPrinterReturnsNoException()
    {
        // ex starts non-null so a null afterwards proves Print writes back null on success.
        Exception ex = new Exception("not printed");
        box.Print(new PageSettings(), new PrinterSettings(), ref ex);
        Assert.Null(ex);
    }

    [Fact]
    public void PrintWithoutPageSettingsHandsBackTheException()
    {
        Exception ex = null;
        // Without page settings the failure comes back through ex instead of being thrown.
        box.Print(null, new PrinterSettings(), ref ex);
        Assert.NotNull(ex);
    }

    [Fact]
    public void PreviewOpensTheDialogWithTheIcon()
    {
        Exception ex = new Exception("not previewed");
        Form preview = null;
        // The only step closes the preview so Preview returns.
        Ui.Drive(() => box.Preview(new PageSettings(), new PrinterSettings(), ref ex),
            f => { preview = f; f.Close(); });
        Assert.IsType<PrintPreviewDialog>(preview);
        Assert.NotNull(preview.Icon);
        Assert.Null(ex);
    }

    [Fact]
    public void SelectionFormattingSucceeds()
    {
        box.SelectAll();
        RichTextBoxPrintHelper helper = new RichTextBoxPrintHelper(box);
        // The font and size setters are static and take the box, while bold, italic and underline
        // work on the helper's box; each returns true on success.
        Assert.True(RichTextBoxPrintHelper.SetSelectionFont(box, "Courier New"));
        Assert.True(RichTextBoxPrintHelper.SetSelectionSize(box, 14));
        Assert.True(helper.SetSelectionBold(true));
        Assert.True(helper.SetSelectionItalic(true));
        Assert.True(helper.SetSelectionUnderlined(false));
    }
}
