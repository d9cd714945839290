using System.Drawing;

namespace prinezo.Properties
{
    // Resources embedded in the library
    internal static class Resources
    {
        // Icon of the print preview window
        internal static Icon print
        {
            get
            {
                return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("prinezo.Properties.print.ico"));
            }
        }
    }
}
