/*
 * Prints the files found under the folder named by the first argument, one line each with short
 * name and MD5 digest. FileTools gathers the paths recursively and StringTools sorts them. The
 * lines are wrapped in RichTextTools' Courier RTF header and footer. GeneralPrintForm then shows
 * them with the folder path as header and with page numbers, and a failed print goes to
 * ExceptionHandlerTools.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using prinezo;

// Lists the files of a folder and its subfolders with their MD5 in the print form
static class Program
{
    /// <summary>
    /// Windows Forms dialogs need a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        if (args.Length == 0 || args[0].Length == 0)
        {
            new DialogTools().NotifyDialog(null, "Give a folder path on the command line.");
            return;
        }

        FileTools filetools = new FileTools();
        List<string> files = new List<string>();
        List<string> locked = new List<string>();
        bool cancel = false;
        files.Add(args[0]);
        filetools.ProcessDirectories(ref files, ref locked, true, ref cancel);
        // The folder itself stands first in the list
        files.RemoveAt(0);
        new StringTools().Alphabetize(ref files);

        RichTextTools richtexttools = new RichTextTools();
        FileTools.GetFileHash hash = new FileTools.GetFileHash();
        string listing = richtexttools.CourierRtfHeader;
        foreach (string file in files)
        {
            // \par ends each RTF paragraph; a path GetMD5 fails on gets the marker GETMD5ERROR
            // instead of a digest.
            listing += filetools.GetShortFilename(file) + "  " + hash.GetMD5(file) + "\\par ";
        }
        listing += richtexttools.RtfFooter;

        Exception ex = null;
        if (!richtexttools.GeneralPrintForm(args[0], listing, ref ex, new PageSettings(),
                true, args[0], new Font("Arial", 12), true))
        {
            ExceptionHandlerTools handler = new ExceptionHandlerTools();
            handler.ApplicationName = "Folder listing";
            handler.GeneralExceptionHandler("Printing failed", "GeneralPrintForm", false, ex);
        }
    }
}
