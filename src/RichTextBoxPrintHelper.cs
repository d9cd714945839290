using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;

/// <summary>
/// Renders a RichTextBox page by page through EM_FORMATRANGE. The header settings are static, so
/// they are shared by every instance and every print job at once.
/// </summary>
public class RichTextBoxPrintHelper
{
    private RichTextBox control = null;
    public PrinterSettings _printsettings;
    public PageSettings _pagesettings;
    /// <summary>
    /// One-based page counter; it is reset in BeginPrint and raised before each page is drawn.
    /// </summary>
    private int PageNumber = 0;
    public Exception _helperexception = null;

    // Font to be used for header string
    public static Font headerfont = new Font("Arial", 12);

    // True if page number is to be printed
    public static bool pagenumberson = false;

    // True if header string is to be printed
    public static bool headeron = false;

    // String to be printed as a header
    public static string headerstring = string.Empty;

    public RichTextBoxPrintHelper(RichTextBox controlToPrint)
    {
        control = controlToPrint;
    }

    // Apply page settings to instance
    public void ApplyPageSettings(PageSettings pagesettings)
    {
        _pagesettings = pagesettings;
    }

    // Apply print settings to instance
    public void ApplyPrintSettings(PrinterSettings printsettings)
    {
        _printsettings = printsettings;
    }

    // Exception return method for debugging
    public Exception GetHelperException()
    {
        return _helperexception;
    }

    // Print method using RichTextBoxPrintHelper
    public void PrintRTF()
    {
        PrintRTF(new PrintDocument());
    }

    // Print Preview method using RichTextBoxPrintHelper
    public void PreviewRTF()
    {
        PreviewRTF(new PrintDocument());
    }
    
    // Print method
    public void PrintRTF(PrintDocument printDocument)
    {
        try
        {
            printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
            printDocument.EndPrint += new PrintEventHandler(printDocument_EndPrint);
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
            // Printer settings are set before page settings here, and the other way round in
            // PreviewRTF.
            printDocument.PrinterSettings = _printsettings;
            printDocument.DefaultPageSettings = _pagesettings;
            printDocument.Print();
        }
        catch (Exception ex)
        {
            _helperexception = ex;
        }
        finally
        {
            RemoveHandlers(printDocument);
        }
    }

    // Print Preview method
    public void PreviewRTF(PrintDocument printDocument)
    {
        try
        {
            printDocument.BeginPrint += new PrintEventHandler(printDocument_BeginPrint);
            printDocument.EndPrint += new PrintEventHandler(printDocument_EndPrint);
            printDocument.PrintPage += new PrintPageEventHandler(printDocument_PrintPage);
            printDocument.DefaultPageSettings = _pagesettings;
            printDocument.PrinterSettings = _printsettings;

            PrintPreviewDialog printPreview = new PrintPreviewDialog();
            printPreview.StartPosition = FormStartPosition.CenterParent;
            printPreview.Icon = prinezo.Properties.Resources.print;
            printPreview.Document = printDocument;
            printPreview.ShowDialog();
            // ShowDialog blocks until the preview closes, so disposing straight after it is in
            // order.
            printPreview.Dispose();
        }
        catch (Exception ex)
        {
            _helperexception = ex;
        }
        finally
        {
            RemoveHandlers(printDocument);
        }
    }

    // Takes the handlers off again once the job is over, so a document printed again runs each
    // of them once per page
    private void RemoveHandlers(PrintDocument printDocument)
    {
        printDocument.BeginPrint -= new PrintEventHandler(printDocument_BeginPrint);
        printDocument.EndPrint -= new PrintEventHandler(printDocument_EndPrint);
        printDocument.PrintPage -= new PrintPageEventHandler(printDocument_PrintPage);
    }

    // BeginPrint event handler: Clear flags
    private void printDocument_BeginPrint(object sender, PrintEventArgs e)
    {
        // A document can be printed again from the preview dialog, so the character position and
        // page count must start over with every job.
        m_nFirstCharOnPage = 0;
        PageNumber = 0;
    }

    // PrintPage event handler (called individually per page)
    private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
    {
        // Incremented first, so the first page prints as "Page - 1".
        PageNumber++;

        // Print header and page number
        if (headeron && pagenumberson)
        {
            // The header is drawn at fixed device units (95, 70) whatever the margins are, so it
            // can overlap the text when the top margin is small.
            e.Graphics.DrawString(headerstring + "  Page - " + PageNumber.ToString(), headerfont,
                                    Brushes.Black, 95, 70);
        }
        else
        {
            if (headeron)
            {
                e.Graphics.DrawString(headerstring, headerfont, Brushes.Black, 95, 70);
            }
            else if (pagenumberson)
            {
                e.Graphics.DrawString("Page - " + PageNumber.ToString(), headerfont,
                                        Brushes.Black, 95, 70);
            }
        }

        // Print page from RichTextBox to PrintDocument
        m_nFirstCharOnPage = FormatRange(false, e, m_nFirstCharOnPage,
            control.TextLength);

        // Stops when the whole text is rendered; an empty box gives exactly one page.
        if (m_nFirstCharOnPage < control.TextLength) 
            e.HasMorePages = true;
        else
            e.HasMorePages = false;
    }

    // EndPrint event handler: clean up
    private void printDocument_EndPrint(object sender, PrintEventArgs e)
    {
        // Clean up cached information
        FormatRangeDone();
    }

    // The CharRange structure
    [StructLayout(LayoutKind.Sequential)]
    struct STRUCT_CHARRANGE
    {
        public int cpMin;			// First character of range (0 for start of doc)
        public int cpMax;			// Last character of range (-1 for end of doc)
    };

    // The FormatRange structure
    [StructLayout(LayoutKind.Sequential)]
    struct STRUCT_FORMATRANGE
    {
        /// <summary>
        /// Field order and types have to match the native layout exactly, because the struct is
        /// marshalled as a block.
        /// </summary>
        public IntPtr hdc;				// Actual DC to draw on
        public IntPtr hdcTarget;			// Target DC for determining text formatting
        public STRUCT_RECT rc;				// Region of the DC to draw to (in twips)
        public STRUCT_RECT rcPage;			// Region of the whole DC (page size) (in twips)
        public STRUCT_CHARRANGE chrg;			// Range of text to draw (see earlier declaration)
    };

    // The Rect structure
    [StructLayout(LayoutKind.Sequential)]
    struct STRUCT_RECT
    {
        public int left;       
        public int top;
        public int right;
        public int bottom;
    }

    // Main WinAPI SendMessage function
    [DllImport("user32.dll", EntryPoint = "SendMessage")]
    private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);

    // apparent constants used with the above function
    private const int WM_USER = 0x0400;
    /// <summary>
    /// Message ids are WM_USER offsets: 0x0400 + 57 = 0x0439.
    /// </summary>
    private const int EM_FORMATRANGE = WM_USER + 57;
    private const int EM_GETCHARFORMAT = WM_USER + 58; 
    private const int EM_SETCHARFORMAT = WM_USER + 68;
    private const int SCF_SELECTION = 0x0001;
    private const int SCF_WORD = 0x0002;
    private const int SCF_ALL = 0x0004;
    private const uint CFM_BOLD = 0x00000001;
    private const uint CFM_ITALIC = 0x00000002;
    private const uint CFM_UNDERLINE = 0x00000004;
    private const uint CFM_STRIKEOUT = 0x00000008;
    private const uint CFM_PROTECTED = 0x00000010;
    private const uint CFM_LINK = 0x00000020;
    private const uint CFM_SIZE = 0x80000000;
    private const uint CFM_COLOR = 0x40000000;
    private const uint CFM_FACE = 0x20000000;
    private const uint CFM_OFFSET = 0x10000000;
    private const uint CFM_CHARSET = 0x08000000;
    private const uint CFE_BOLD = 0x0001;
    private const uint CFE_ITALIC = 0x0002;
    private const uint CFE_UNDERLINE = 0x0004;
    private const uint CFE_STRIKEOUT = 0x0008;
    private const uint CFE_PROTECTED = 0x0010;
    private const uint CFE_LINK = 0x0020;
    private const uint CFE_AUTOCOLOR = 0x40000000;

    // The CharFormat structure
    [StructLayout(LayoutKind.Sequential)]
    private struct CHARFORMATSTRUCT
    {
        /// <summary>
        /// Must be set to Marshal.SizeOf of this struct, or the control rejects the request.
        /// </summary>
        public int cbSize;                                      // Size of structure
        public UInt32 dwMask;                                   // Mask of valid members
        public UInt32 dwEffects;                                // Character attributes
        public Int32 yHeight;                                   // Character height
        public Int32 yOffset;                                   // Baseline offset
        public Int32 crTextColor;                               // Character color
        public byte bCharSet;                                   // Character set value
        public byte bPitchAndFamily;                            // Pitch and font family
        /// <summary>
        /// Fixed 32-char buffer, so a face name can use at most 31 chars plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public char[] szFaceName;                               // Font name
    };

    private int m_nFirstCharOnPage;	// Used for printing

    // Print a page for PrintPage event
    public int FormatRange(bool measureOnly, PrintPageEventArgs e, int charFrom, int charTo)
    {
        // STEP #1: Initialize required variables

        // structure with start and end character
        STRUCT_CHARRANGE cr;
        cr.cpMin = charFrom;
        cr.cpMax = charTo;

        // define area to be rendered (page margins) 1/100inch->twips
        STRUCT_RECT rc;
        // MarginBounds is in hundredths of an inch; the control expects twips.
        rc.top = HundredthInchToTwips(e.MarginBounds.Top);
        rc.bottom = HundredthInchToTwips(e.MarginBounds.Bottom);
        rc.left = HundredthInchToTwips(e.MarginBounds.Left);
        rc.right = HundredthInchToTwips(e.MarginBounds.Right);

        // define area of the whole page 1/100inch->twips
        STRUCT_RECT rcPage;
        rcPage.top = HundredthInchToTwips(e.PageBounds.Top);
        rcPage.bottom = HundredthInchToTwips(e.PageBounds.Bottom);
        rcPage.left = HundredthInchToTwips(e.PageBounds.Left);
        rcPage.right = HundredthInchToTwips(e.PageBounds.Right);

        // Get device context of output device
        IntPtr hdc;
        // The HDC must be released before the Graphics object is used again; it is released below
        // after the message.
        hdc = e.Graphics.GetHdc();

        // Fill in the FORMATRANGE structure
        STRUCT_FORMATRANGE fr;
        fr.chrg = cr;
        fr.hdc = hdc;
        // Drawing DC and layout DC are the same, so line breaks follow the printer's metrics.
        fr.hdcTarget = hdc;
        fr.rc = rc;
        fr.rcPage = rcPage;

        // STEP #2: Render page to the device

        int res = 0;

        // Non-Zero wParam means render, Zero means measure
        int wParam = (measureOnly ? 0 : 1);

        // Allocate memory for FormatRange structure and fill it
        IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fr));
        // false: the freshly allocated block holds no old structure to free.
        Marshal.StructureToPtr(fr, lParam, false);

        // Send the rendered data for printing 
        res = SendMessage(control.Handle, EM_FORMATRANGE, wParam, lParam);

        // Free the block
        Marshal.FreeCoTaskMem(lParam);

        // Release the device context
        e.Graphics.ReleaseHdc(hdc);

        // Return last + 1 character printer
        return res;
    }

    // 1/100 inch => twips conversion method
    private int HundredthInchToTwips(int n)
    {
        // 1 inch = 1440 twips, so 1/100 inch = 14.4 twips; e.g. 100 -> 1440. The cast truncates.
        return (int)(n * 14.4);
    }

    // Done rendering output
    public void FormatRangeDone()
    {
        // Null pointer signals cleanup
        IntPtr lParam = IntPtr.Zero;

        // Let the control know of cached info cleanup
        SendMessage(control.Handle, EM_FORMATRANGE, 0, lParam);
    }

    // Set font typeface of currently selected text
    public static bool SetSelectionFont(RichTextBox control, string face)
    {
        CHARFORMATSTRUCT fmt = new CHARFORMATSTRUCT();
        fmt.cbSize = Marshal.SizeOf(fmt);
        fmt.szFaceName = new char[32];
        fmt.dwMask = RichTextBoxPrintHelper.CFM_FACE;
        // Copies at most 31 chars; the array starts zeroed, so the name is always terminated.
        face.CopyTo(0, fmt.szFaceName, 0, Math.Min(31, face.Length));

        IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmt));
        Marshal.StructureToPtr(fmt, lParam, false);

        int r = SendMessage(control.Handle, EM_SETCHARFORMAT, SCF_SELECTION, lParam);
        Marshal.FreeCoTaskMem(lParam);

        // EM_SETCHARFORMAT returns zero when it fails
        return (r != 0);
    }

    // Set font size of currently selected text
    public static bool SetSelectionSize(RichTextBox control, int size)
    {
        CHARFORMATSTRUCT fmt = new CHARFORMATSTRUCT();
        fmt.cbSize = Marshal.SizeOf(fmt);
        fmt.dwMask = RichTextBoxPrintHelper.CFM_SIZE;
        // yHeight is in twips: points * 20, e.g. 12 pt -> 240.
        fmt.yHeight = size * 20;

        IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmt));
        Marshal.StructureToPtr(fmt, lParam, false);

        int r = SendMessage(control.Handle, EM_SETCHARFORMAT, SCF_SELECTION, lParam);
        Marshal.FreeCoTaskMem(lParam);

        return (r != 0);
    }

    // Toggle bold font of currently selected text
    public bool SetSelectionBold(bool bold)
    {
        // Only the bold bit is in the mask, so the other effects of the selection stay as they
        // are.
        return SetSelectionStyle(RichTextBoxPrintHelper.CFM_BOLD, bold ? RichTextBoxPrintHelper.CFE_BOLD : 0);
    }

    // Toggle italic font of currently selected text
    public bool SetSelectionItalic(bool italic)
    {
        return SetSelectionStyle(RichTextBoxPrintHelper.CFM_ITALIC, italic ? RichTextBoxPrintHelper.CFE_ITALIC : 0);
    }

    // Toggle underline font of currently selected text
    public bool SetSelectionUnderlined(bool underlined)
    {
        return SetSelectionStyle(RichTextBoxPrintHelper.CFM_UNDERLINE, underlined ? RichTextBoxPrintHelper.CFE_UNDERLINE : 0);
    }

    /// <summary>
    /// Changes only the attributes named in mask, setting each one that is present in effect; true
    /// when the message succeeded, as in SetSelectionFont.
    /// </summary>
    private bool SetSelectionStyle(uint mask, uint effect)
    {
        CHARFORMATSTRUCT fmt = new CHARFORMATSTRUCT();
        fmt.cbSize = Marshal.SizeOf(fmt);
        fmt.dwMask = mask;
        fmt.dwEffects = effect;

        IntPtr lParam = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmt));
        Marshal.StructureToPtr(fmt, lParam, false);

        int r = SendMessage(control.Handle, EM_SETCHARFORMAT, SCF_SELECTION, lParam);
        Marshal.FreeCoTaskMem(lParam);

        return (r != 0);
    }
}
