using System;
using System.Reflection;

namespace prinezo
{
    public class DLLInfo
    {
        public DLLInfo()
        {
            // (Nothing to do)
        }
        // Returns current DLL assembly version to calling (user) application
        public string GetVersion()
        {
            // The version of this library's assembly, not the calling application's.
            string versionstring = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return versionstring;
        }
    }
}
