using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Catalyst.Freeway.PlugIns.Objects
{
    /// <summary>
    /// Freeway status encompasses statuses returned along a call stack. Individual FreewayStatusCodes
    /// are pushed on to the stack; each status code may indicate its severity (code of zero, 
    /// or positive integer would indicate success/warning; negative integer would ndicate error)
    /// and whether a human readable version is available or needed (for example, info that the
    /// user could act on to fix a problem).
    /// </summary>
    public class FreewayStatus
    {
        /// <summary>
        /// Is the current status OK?
        /// </summary>
        public bool IsOK()
        {
            // An empty stack counts as OK, so a status with nothing pushed is neither a warning
            // nor an error.
            if (mStatusCodes.Count == 0)
                return true;
            else
                return mStatusCodes.Peek().IsOK();
        }

        /// <summary>
        /// Is the current status a warning?
        /// </summary>
        public bool IsWarning()
        {
            if (mStatusCodes.Count == 0)
                return false;
            else
                return mStatusCodes.Peek().IsWarning();
        }

        /// <summary>
        /// Is the current status an error?
        /// </summary>
        public bool IsError()
        {
            if (mStatusCodes.Count == 0)
                return false;
            else
                return mStatusCodes.Peek().IsError();
        }

        /// <summary>
        /// Add a status code to the status object.
        /// </summary>
        public void AddStatusCode(FreewayStatusCode statusCode)
        {
            // Only the latest code decides IsOK, IsWarning and IsError; an earlier error is hidden
            // once a successful code is pushed after it.
            mStatusCodes.Push(statusCode);
        }

        /// <summary>
        /// Clears the status codes.
        /// </summary>
        public void ClearStatus()
        {
            // After clearing, the status reads as OK again and both string methods return empty
            // text.
            mStatusCodes.Clear();
        }

        /// <summary>
        /// Returns the status as a human-readable string: the StatusString of each status code,
        /// most recent first, each on its own line and indented one level deeper than the previous one.
        /// </summary>
        public string StatusString()
        {
            string result = "";
            string indent = "";

            // Stack enumeration runs from the most recently pushed code to the oldest, so the
            // latest status comes first and the earliest pushed ends up most deeply indented.
            foreach (FreewayStatusCode statusCode in mStatusCodes)
            {
                result = result + indent + statusCode.StatusString() + "\n";
                // Each later line is indented three spaces more than the one before; with three
                // codes the prefixes are "", "   " and six spaces.
                indent = indent + "   ";
            }

            return result;
        }

        /// <summary>
        /// Returns the status string of the most recently added status code, or an empty
        /// string if there are no status codes.
        /// </summary>
        public string TopStatusString()
        {
            if (mStatusCodes.Count > 0)
                return mStatusCodes.First().StatusString();
            else
                return string.Empty;
        }


        #region Private Members

        /// <summary>
        /// Stack of status codes we've seen.
        /// </summary>
        private Stack<FreewayStatusCode> mStatusCodes = new Stack<FreewayStatusCode>();

        #endregion
    };
}
