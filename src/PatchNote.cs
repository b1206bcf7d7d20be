/*
 * Pairs a version label with the list of change lines shown for it.
 */
using System.Collections.Generic;

namespace WindowFit
{
    public class PatchNote
    {
        public string Version { get; set; }
        public List<string> Changes { get; set; } = new List<string>();
    }
}
