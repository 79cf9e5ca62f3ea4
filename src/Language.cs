using System.Collections.Generic;

namespace RALNEDEX
{
    [System.Serializable]
    public class Language
    {
        [System.Serializable]
        public class Entry
        {
            public string key;
            public string value;
        }

        public List<Entry> strings;
        public List<string> loadTitles;

        /// <summary>
        /// The string of an "@" key; a key without one comes back as it is.
        /// </summary>
        public string Get(string key)
        {
            foreach (Entry entry in strings)
            {
                if (entry.key == key)
                {
                    return entry.value;
                }
            }
            return key;
        }
    }
}
