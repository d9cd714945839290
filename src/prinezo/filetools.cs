using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;

namespace prinezo
{
    // Implements file tools subclasses.
    //
    // Contains a basic file tools subclass, a FileExists instance method,
    // and a process directory hierarchy instance method:  (ProcessDirectories).
    //
    //  The ProcessDirectories method is designed to operate against a (possibly empty) 
    //  incoming list of string items.  
    //
    //      If any such string is recognized to be a qualified directory path,
    //  the ProcessDirectories tool traverses the recognized path, adding to the incoming list 
    //  the qualified filenames recorded in the recognized path.  
    //           
    //      Additionally, if subdirectories are to be included, the method traverses
    //  the subdirectory structure and adds the files found there as well.
    //  Directories that cannot be read are added to the locked files list.
    //

    //
    // ----  FileTools subclass
    //
    // Contains simple file operation tools, and a file hash tool class.
    public class FileTools
    {
        public FileTools()
        {
            // (Nothing to do)
        }
        // Relieve path of ambiguity of knowing the physical directory that may contain a filename.
        public string GetShortFilename(string path)
        {
            int i, j;
            string s;
            StringBuilder RevName = new StringBuilder();
            StringBuilder NewName = new StringBuilder();

            // Keeps the characters after the last backslash; a path with none is returned whole,
            // and a trailing backslash gives "".
            i = path.Length;
            j = i - 1;
            // Append forward chars to end of new string
            for (; j >= 0; j--)
            {
                if (path[j] == '\\')
                    break;
                RevName.Append(path[j]);
            }
            // Re-append chars in reverse
            j = RevName.Length - 1;
            for (; j > -1; j--)
            {
                NewName.Append(RevName[j]);
            }

            s = NewName.ToString();

            RevName = null;
            NewName = null;

            return s;
        }
        // Test if passed path is a directory or a file
        public bool FileIsDirectory(string path)
        {
            try
            {
                FileAttributes attr = File.GetAttributes(path);
                // Any failure, such as a missing path or denied access, counts as "not a
                // directory".
                if ((attr & FileAttributes.Directory) == 0)
                    return false;
                return true;
            }
            catch
            {
                return false;
            }
        }
        // Test if passed path is a file
        public bool FileExists(string path)
        {
            try
            {
                FileInfo fi = new FileInfo(path);
                if (fi.Exists)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        // First phase: Determine that the contents of the filelist represent either
        // directory names, or file names. If they are directories, follow the directories
        // down the whole directory tree, and build a list of all the files within, including
        // files in subdirectories.
        public void ProcessDirectories(ref List<string> filelist, ref List<string> lockedfiles, bool IncludeSubdirectories, ref bool CancelFlag)
        {
            bool subdir = IncludeSubdirectories;	// choice whether to recurse into subdirectories
            StringTools.FifoStack fsoldirs = new StringTools.FifoStack();

            // Step 1: Find all the subdirectories and push on a stack
            foreach (string s in filelist)
            {
                if (FileIsDirectory(s))
                {
                    fsoldirs.Push(s);
                }
            }

            // Step 2, collect every directory to process, including subdirectories if requested.
            List<string> fsocompletedirs = new List<string>();
            fsocompletedirs.Clear();
            while ((fsoldirs.Count() > 0) && !CancelFlag)
            {
                string oldir = fsoldirs.Pop();
                fsocompletedirs.Add(oldir);
                DirectoryInfo dinfo = new DirectoryInfo(oldir);
                // Get subdirs of this directory
                if (subdir)
                {
                    try
                    {
                        DirectoryInfo[] sinfo = dinfo.GetDirectories();
                        foreach (DirectoryInfo d in sinfo)
                        {
                            // The child path is built from the parent string, which keeps the
                            // caller's spelling of the root.
                            fsoldirs.Push(oldir + "\\" + (d.Name));
                        }
                    }
                    catch
                    {
                        // A directory whose subfolders can't be read is still queued for its own
                        // files and can be listed in lockedfiles twice.
                        lockedfiles.Add(oldir);	// Failed to get subdirectories
                    }
                }
            }
            //
            // Get all the files from the directories.  Add file descriptors to workarray.
            // 
            //  Note: after this loop, all descriptors of files in encountered subdirs
            //  are already passed into the input list.
            //
            foreach (string i in fsocompletedirs)
            {
                if (CancelFlag)
                    break;
                try
                {
                    DirectoryInfo dinfo = new DirectoryInfo(i);
                    try
                    {
                        FileInfo[] finfo = dinfo.GetFiles();
                        foreach (FileInfo f in finfo)
                        {
                            // Files are appended after all the original entries, so the same file
                            // is added twice if it was also passed in directly.
                            filelist.Add(i + "\\" + (f.Name));
                        }
                    }
                    catch
                    {
                        lockedfiles.Add(i);	//  List file as failed to be retrieved
                    }
                }
                catch
                {
                    lockedfiles.Add(i); // List file as failed to be retrieved
                }
            }
            fsoldirs = null;
        }

        // Wildcard member test method for filenames
        public bool WildcardMatch(string s, string wildcard, bool case_sensitive)
        {
            // Turn the wildcard into a regex
            string pattern = "^" + Regex.Escape(wildcard).Replace(@"\*", ".*").Replace(@"\?", ".") + "$";

            // Compare...
            Regex regex;
            if (case_sensitive)
                regex = new Regex(pattern);
            else
                regex = new Regex(pattern, RegexOptions.IgnoreCase);

            // Return the result
            return regex.IsMatch(s);
        }

        // Subclass: GetFileHash
        //
        // Implements hash methods for md5 and sha1, using file stream input.
        public class GetFileHash
        {

            /// <summary>
            /// One hash instance per object; calls that share an object must not run at the same
            /// time.
            /// </summary>
            private MD5 md5;
            private SHA1 sha;

            public GetFileHash()
            {
                md5 = new MD5CryptoServiceProvider();
                sha = new SHA1CryptoServiceProvider();
            }
            ~GetFileHash()
            {
                md5 = null;
                sha = null;
            }

            // Returns md5 hash on passed filename
            public string GetMD5(string filename)
            {
                try
                {
                    byte[] md5val;
                    using (FileStream fstream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        md5val = md5.ComputeHash(fstream);
                    }
                    StringBuilder sb = new StringBuilder();
                    for (int j = 0; j < md5val.Length; j++)
                    {
                        sb.Append(md5val[j].ToString("x2"));
                    }

                    // Lowercase hex, two chars a byte: 32 chars for MD5 and 40 for SHA1.
                    return sb.ToString();
                }
                catch (Exception)
                {
                    // Errors come back as a sentinel string, so callers have to compare against it
                    // instead of catching.
                    return "GETMD5ERROR";
                }
            }
            // Returns md5 hash on passed file stream
            public string GetMD5(FileStream fstream)
            {
                // Reads from the stream's current position to its end, and leaves the stream open
                // for the caller.
                try
                {
                    byte[] md5val = md5.ComputeHash(fstream);
                    StringBuilder sb = new StringBuilder();
                    for (int j = 0; j < md5val.Length; j++)
                    {
                        sb.Append(md5val[j].ToString("x2"));
                    }
                    return sb.ToString();
                }
                catch (Exception)
                {
                    return "GETMD5ERROR";
                }
            }

            // Returns sha1 hash on supplied filename
            public string GetSHA1(string filename)
            {
                try
                {
                    byte[] shaval;
                    using (FileStream fstream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        shaval = sha.ComputeHash(fstream);
                    }
                    StringBuilder sb = new StringBuilder();
                    for (int j = 0; j < shaval.Length; j++)
                    {
                        sb.Append(shaval[j].ToString("x2"));
                    }
                    return sb.ToString();
                }
                catch (Exception)
                {
                    return "GETSHA1ERROR";
                }
            }
            // Returns sha1 hash on supplied file stream
            public string GetSHA1(FileStream fs)
            {
                try
                {
                    // Leaves the stream open for the caller, as the MD5 stream overload does.
                    byte[] shaval = sha.ComputeHash(fs);
                    StringBuilder sb = new StringBuilder();
                    for (int j = 0; j < shaval.Length; j++)
                    {
                        sb.Append(shaval[j].ToString("x2"));
                    }

                    return sb.ToString();
                }
                catch (Exception)
                {
                    return "GETSHA1ERROR";
                }
            }
        }
    }
}
