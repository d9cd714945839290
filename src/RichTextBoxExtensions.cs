/*
 * Extension methods that print a RichTextBox, or show a print preview of it, through a new
 * RichTextBoxPrintHelper given the page and printer settings. Errors are not thrown to the caller;
 * they come back through the ref parameter.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;

public static class RichTextBoxExtensions
{
    //Print method using RichTextBoxPrintHelper
    public static void Print(this RichTextBox control, PageSettings page, 
        PrinterSettings printer, ref Exception HelperException)
    {
        RichTextBoxPrintHelper helper;
        helper = new RichTextBoxPrintHelper(control);
        helper.ApplyPageSettings(page);
        helper.ApplyPrintSettings(printer);
        helper.PrintRTF();
        // Always overwrites the caller's value, so it is null when the helper caught no exception.
        HelperException = helper.GetHelperException();
    }

    //Print Preview method using RichTextBoxPrintHelper
    public static void Preview(this RichTextBox control, PageSettings page,
        PrinterSettings printer, ref Exception HelperException)
    {
        RichTextBoxPrintHelper helper;
        helper = new RichTextBoxPrintHelper(control);
        helper.ApplyPageSettings(page);
        helper.ApplyPrintSettings(printer);
        helper.PreviewRTF();
        HelperException = helper.GetHelperException();
    }
}
