using System;
using System.Collections.Generic;
using System.Linq;

namespace prinezo
{
    // Implements complete system tools subclasses.
    //
    // Contains a string tools subclass.  Contains an FIFO stack class,
    // used to implement iterative processing of multi-layer arbitrary subdirectory structures.

    //
    // ----  StringTools subclass
    //
    // Contains sorting tools, FIFO stack tools
    public class StringTools
    {
        public StringTools()
        {
        }

        /// <summary>
        /// Sorts in place with culture-sensitive string comparison. Returns false instead of
        /// throwing, e.g. when a null list sits in an s that needs sorting.
        /// </summary>
        public bool Alphabetize(ref List<string> s)
        {
            Boolean returnVal;

            // c# Lambda expression, used to sort listings
            // alphabetically before returning to calling (form) class.
            try
            {
                // With a null entry, s1.CompareTo throws, so the method returns false.
                s.Sort((s1, s2) => s1.CompareTo(s2));
                returnVal = true;
            }
            catch (Exception)
            {
                returnVal = false;
            }
            return returnVal;
        }

        // FIFO stack class for processing of directory lists
        public class FifoStack
        {
            // Class variables
            private List<string> StackItems;

            // Constructor
            public FifoStack()
            {
                StackItems = new List<string>();
            }
            // Destructor
            ~FifoStack()
            {
                StackItems = null;
            }

            // Method:  Add passed string to stack
            public bool Push(string s)
            {
                StackItems.Add(s);
                return true;
            }

            // Method:  Return first-in string
            public string Pop()
            {
                // Removing at index 0 shifts the whole list, so each Pop costs O(n).
                if (StackItems.Count() > 0)
                {
                    string popstring = (StackItems[0].ToString());
                    StackItems.RemoveAt(0);
                    return popstring;
                }
                else
                {
                    // Null signals an empty queue; null entries pushed earlier also come out as
                    // null.
                    return null;
                }
            }
            // Method:  Return current count of stack entities
            public int Count()
            {
                return StackItems.Count();
            }
        }
    }
}
