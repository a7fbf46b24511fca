/*
 * Bundles two string-keyed dictionaries, one of RmaImage values and one of strings, into one
 * object; both properties simply get and set their backing fields without copying or null checks.
 */
using System.Collections.Generic;
using System.Windows;

namespace itext_4._2._0
{
    /// <summary>
    /// Threadparma
    /// </summary>
    public class Threadparma
    {
        private Dictionary<string, RmaImage> tempDicValue;
        public Dictionary<string, RmaImage> tempDic { get { return tempDicValue; } set { tempDicValue = value; } }
        private Dictionary<string, string> commentValue;
        public Dictionary<string, string> comment { get { return commentValue; } set { commentValue = value; } }
    }
}
