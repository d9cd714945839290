/*
 * Handlers for dragging files onto a control. The enter handler shows a move cursor only for file
 * drops, and the drop handler returns the dropped paths.
 */
using System.Windows.Forms;

namespace prinezo
{
    public class DragDropTools
    {
        public void GenericDragEnterEventHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        public string[] GenericDragDropEventHandler(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] pathsIn = (string[])e.Data.GetData(DataFormats.FileDrop);
                return pathsIn;
            }

            else
            {
                // Any drop that is not a file list yields null, so callers must check for it.
                return null;
            }

        }
    }
}
