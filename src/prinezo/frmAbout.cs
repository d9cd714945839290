using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace prinezo
{
    // About box shown by AboutBoxTools.DisplayAboutBox
    internal class frmAbout : Form
    {
        // License shown until SetCustomLicenseRtf gives another
        const string defaultlicensertf = "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\f0\\fs18 " +
            "This software is provided as is, without warranty of any kind.\\par}";

        /// <summary>
        /// Created with the form so SetCustomLicenseRtf works after either constructor, though only
        /// the full constructor adds the box to the window.
        /// </summary>
        RichTextBox licensebox = new RichTextBox();

        // Form that only describes the operating system
        public frmAbout()
        {
        }

        public frmAbout(string program, string version, string build, string copyright,
                string compiler, Stream image)
        {
            Text = "About " + program;
            StartPosition = FormStartPosition.CenterParent;
            Width = 450;
            Height = 450;

            Label info = new Label();
            info.Dock = DockStyle.Top;
            info.AutoSize = true;
            info.Text = program + Environment.NewLine +
                        "Version: " + version + Environment.NewLine +
                        "Build: " + build + Environment.NewLine +
                        copyright + Environment.NewLine +
                        "Compiler: " + compiler + Environment.NewLine +
                        "Operating system: " + OsDescription;

            licensebox.ReadOnly = true;
            licensebox.Dock = DockStyle.Fill;
            licensebox.Rtf = defaultlicensertf;

            Button okbutton = new Button();
            okbutton.Text = "OK";
            okbutton.DialogResult = DialogResult.OK;
            okbutton.Dock = DockStyle.Bottom;

            // Controls dock in reverse order of adding: okbutton takes the bottom, the picture the
            // top edge, the info label sits below the picture, and the license box fills what is
            // left.
            Controls.Add(licensebox);
            Controls.Add(info);
            if (image != null)
            {
                PictureBox picture = new PictureBox();
                // GDI+ needs the stream to stay open while the image is in use; the form does not
                // dispose it, so the caller keeps ownership.
                picture.Image = Image.FromStream(image);
                picture.SizeMode = PictureBoxSizeMode.Zoom;
                picture.Dock = DockStyle.Top;
                Controls.Add(picture);
            }
            Controls.Add(okbutton);
            AcceptButton = okbutton;
        }

        // Name and version of the operating system
        public string OsDescription
        {
            get
            {
                return Environment.OSVersion.VersionString;
            }
        }

        // Puts the caller's license in place of the default one
        public void SetCustomLicenseRtf(string rtf)
        {
            licensebox.Rtf = rtf;
        }
    }
}
