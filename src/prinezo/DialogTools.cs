using System;
using System.Windows.Forms;

namespace prinezo
{
    public class DialogTools
    {
        public DialogTools()
        {

        }

        // Display query dialog.  Returns TRUE on yes, FALSE on No
        public bool QueryDialog(Form f, string message, string title)
        {
            bool retVal = false;

            QueryForm qf = new QueryForm(message, title);
            qf.ShowDialog(f);
            // Read before Dispose, while the form still holds the answer.
            retVal = qf.Result;

            qf.Dispose();
            return retVal;
        }

        // Display indefinite notify dialog.  User must dismiss 
        public void NotifyDialog(Form f, string message)
        {
            NotifyForm nf = new NotifyForm(message);
            nf.ShowDialog(f);
            nf.Dispose();
        }
        // Display temporary notify dialog
        public void NotifyDialog(Form f, string message, int time)
        {
            // The time is passed to NotifyForm; what it does with it depends on that form.
            NotifyForm nf = new NotifyForm(message, time);
            nf.ShowDialog(f);
            nf.Dispose();
        }

        // Display generalized exception dialog
        public void ExceptionDialog(Form f, string _application, 
            string _error, string _source, bool _fatal, Exception ex)
        {
            GeneralExceptionForm e = new GeneralExceptionForm(_application,_error,_source,_fatal,ex);
            e.ShowDialog(f);
            e.Dispose();
        }
    }
}
