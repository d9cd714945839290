using System;
using System.Windows.Forms;

namespace prinezo
{
    // Implements exception handler tools class.
    // used in place of try/catch blocks for method-denoted exception handling
    public class ExceptionHandlerTools
    {
        /// <summary>
        /// Shown as the application name in every exception form; empty until set.
        /// </summary>
        string appname = string.Empty;

        public ExceptionHandlerTools()
        {
        }
        public string ApplicationName
        {
            get
            {
                return appname;
            }
            set
            {
                appname = value;
            }
        }
        // General exception data handler:
        //  displays error data message
        //
        public void GeneralExceptionHandler(string errormessage, string source, bool fatal, Exception ex)
        {
            // Display exception form to user
            GeneralExceptionForm exceptionForm = new GeneralExceptionForm(appname, errormessage, 
                                                                            source, fatal, ex);

            // Modal with no owner, so the call blocks until the user closes the form.
            exceptionForm.ShowDialog();
            exceptionForm.Dispose();
        }
    }
}
