using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the modal windows that a call opens: each step acts on the next modal window that comes
// to the top, from a timer started before the call.
static class Ui
{
    public static void Drive(Action call, params Action<Form>[] steps)
    {
        Queue<Action<Form>> queue = new Queue<Action<Form>>(steps);
        Form last = null;
        Exception failure = null;
        Timer timer = new Timer();
        timer.Interval = 300;
        timer.Tick += delegate
        {
            Form top = null;
            foreach (Form f in Application.OpenForms)
            {
                if (f.Modal)
                {
                    top = f;
                }
            }
            if (top != null && top != last && queue.Count > 0)
            {
                last = top;
                Action<Form> step = queue.Dequeue();
                // Run from the window's own loop, so a window that the step opens leaves the timer free
                top.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        step(top);
                    }
                    catch (Exception ex)
                    {
                        // A failed step closes every modal window, so the call returns and the test fails
                        failure = ex;
                        queue.Clear();
                        foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                        {
                            f.Close();
                        }
                    }
                });
            }
        };
        timer.Start();
        try
        {
            call();
        }
        finally
        {
            timer.Dispose();
        }
        if (failure != null)
        {
            throw failure;
        }
        Assert.Empty(queue);
    }

    // The first control of type T in the window, at any depth
    public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
    {
        foreach (Control c in parent.Controls)
        {
            T found = c as T;
            if (found != null && match(found))
            {
                return found;
            }
            found = Find<T>(c, match);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    // The texts of a window and all its controls, one a line
    public static string Texts(Control parent)
    {
        string texts = parent.Text;
        foreach (Control c in parent.Controls)
        {
            texts += "\n" + Texts(c);
        }
        return texts;
    }

    public static void Click(Form f, string text)
    {
        Find<Button>(f, b => b.Text == text).PerformClick();
    }
}
