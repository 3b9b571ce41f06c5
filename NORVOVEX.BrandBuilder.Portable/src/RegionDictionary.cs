/*
 * Builds, once, a lookup from two-letter US state and Canadian province postal codes to a region
 * number from 1 to 4. The static constructor fills a local dictionary first and assigns it to
 * StateByRegion only at the end. The runtime runs it before the first access to the class, so the
 * field goes from null to the full map in one step.
 */
using System.Collections.Generic;

namespace NORVOVEX.BrandBuilder.Portable
{
    public static class RegionDictionary
    {
        /// <summary>
        /// Keys use the default case-sensitive string comparer, so lowercase codes are not found.
        /// The indexer throws KeyNotFoundException for an absent code, while TryGetValue returns
        /// false.
        /// </summary>
        public static Dictionary<string, int> StateByRegion;
        static RegionDictionary()
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            // Add throws on a repeated key. Here that would make the type initializer fail, and
            // every later access to the class would then throw TypeInitializationException, so
            // each code must appear only once.
            dictionary.Add("AL", 3);
            dictionary.Add("AB", 2);
            dictionary.Add("AK", 1);
            dictionary.Add("AZ", 1);
            dictionary.Add("AR", 3);
            dictionary.Add("BC", 1);
            dictionary.Add("CA", 1);
            dictionary.Add("CO", 2);
            dictionary.Add("CT", 4);
            dictionary.Add("DE", 4);
            dictionary.Add("DC", 4);
            dictionary.Add("FL", 4);
            dictionary.Add("GA", 4);
            dictionary.Add("HI", 2);
            dictionary.Add("ID", 1);
            dictionary.Add("IL", 3);
            dictionary.Add("IN", 3);
            dictionary.Add("IA", 3);
            dictionary.Add("KS", 2);
            dictionary.Add("KY", 3);
            dictionary.Add("LA", 3);
            dictionary.Add("ME", 4);
            dictionary.Add("MB", 3);
            dictionary.Add("MD", 4);
            dictionary.Add("MA", 4);
            dictionary.Add("MI", 3);
            dictionary.Add("MN", 3);
            dictionary.Add("MS", 3);
            dictionary.Add("MO", 3);
            dictionary.Add("MT", 2);
            dictionary.Add("NE", 2);
            dictionary.Add("NV", 1);
            dictionary.Add("NB", 4);
            dictionary.Add("NH", 4);
            dictionary.Add("NJ", 4);
            dictionary.Add("NM", 2);
            dictionary.Add("NY", 4);
            dictionary.Add("NL", 4);
            dictionary.Add("NC", 4);
            dictionary.Add("ND", 2);
            dictionary.Add("NT", 2);
            dictionary.Add("NS", 4);
            dictionary.Add("OH", 4);
            dictionary.Add("OK", 2);
            dictionary.Add("ON", 3);
            dictionary.Add("OR", 1);
            dictionary.Add("PA", 4);
            dictionary.Add("PE", 4);
            dictionary.Add("QC", 4);
            dictionary.Add("RI", 4);
            dictionary.Add("SK", 2);
            dictionary.Add("SC", 4);
            dictionary.Add("SD", 2);
            dictionary.Add("TN", 3);
            dictionary.Add("TX", 2);
            dictionary.Add("UT", 1);
            dictionary.Add("VT", 4);
            dictionary.Add("VA", 4);
            dictionary.Add("WA", 1);
            dictionary.Add("WV", 4);
            dictionary.Add("WI", 3);
            dictionary.Add("WY", 2);
            dictionary.Add("YT", 1);

            StateByRegion = dictionary;
                
        }
    }
}
