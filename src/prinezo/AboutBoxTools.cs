/*
 * Holds the texts and image for an About window and opens that window on request. The values come
 * from the six-argument constructor or from the setters, and DisplayAboutBox hands them to a new
 * frmAbout. If a custom license RTF was set, it is applied before the window is shown modally and
 * then disposed. The Windows version is never supplied from outside: its getter reads
 * OsDescription from a temporary frmAbout, and its setter discards the value.
 */
using System;
using System.IO;

namespace prinezo
{
    public class AboutBoxTools
    {
        /// <summary>
        /// Only written by the WindowsVersion getter; DisplayAboutBox does not pass it to the
        /// window.
        /// </summary>
        string windowsversion = string.Empty;
        string program = string.Empty;
        string version = string.Empty;
        string build = string.Empty;
        string copyright = string.Empty;
        string compiler = string.Empty;
        Stream aboutboximage = null;
        /// <summary>
        /// While this stays empty, DisplayAboutBox skips the call to SetCustomLicenseRtf.
        /// </summary>
        string customlicensertf = string.Empty;

        /// <summary>
        /// Leaves the strings empty and the image null until the setters fill them.
        /// </summary>
        public AboutBoxTools()
        {
        }

        public AboutBoxTools(string pname, string vname, string bname, 
                string crname, string compname, Stream _aboutboximage)
        {
            program = pname;
            version = vname;
            build = bname;
            copyright = crname;
            compiler = compname;
            aboutboximage = _aboutboximage;
        }

        public string Progam
        {
            get
            {
                return program;
            }
            set
            {
                program = value;
            }

        }
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
            }
        }
        public string Build
        {
            get
            {
                return build;
            }
            set
            {
                build = value;
            }
        }
        public string Copyright
        {
            get
            {
                return copyright;
            }
            set
            {
                copyright = value;
            }
        }
        public string Compiler
        {
            get
            {
                return compiler;
            }
            set
            {
                compiler = value;
            }
        }
        public string WindowsVersion
        {
            get
            {
                // Each read builds and disposes a whole form just to read one value.
                frmAbout a = new frmAbout();
                windowsversion = a.OsDescription;
                a.Dispose();
                return windowsversion;
            }
            set
            {
            }
        }
        /// <summary>
        /// Write-only; the stream goes to frmAbout as is, and this class never disposes it.
        /// </summary>
        public Stream AboutBoxImage
        {
            set
            {
                aboutboximage = value;
            }
        }
        public void UseCustomLicense(string licensertf)
        {
            customlicensertf = licensertf;
        }

        // Invokes About Window.  Controlling parent form must at minimum provide the data
        // strings EXCEPT for the WindowsVersion, which is computed by the class itself.
        // 
        //  Progam: Application name
        //  Version: Application version
        //  Build:  Built datestamp
        //  Copyright: Current copyright line
        //  Compiler: Compiler and build information
        //  aboutboximage: Featured image stream
        //
        public void DisplayAboutBox()
        {
            frmAbout a = new frmAbout(program, version, build, copyright, compiler, aboutboximage);
            if (customlicensertf.Length > 0)
            {
                a.SetCustomLicenseRtf(customlicensertf);
            }
            // ShowDialog blocks, so Dispose runs only after the user closes the window.
            a.ShowDialog();
            a.Dispose();
        }
    }
}
