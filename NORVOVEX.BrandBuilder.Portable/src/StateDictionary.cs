/*
 * Provides a fixed lookup from full state or province name to its two-letter code. It covers 63
 * entries: the 50 US states, the District of Columbia and 12 Canadian provinces and territories.
 */
using System.Collections.Generic;

namespace NORVOVEX.BrandBuilder.Portable {
	public static class StateDictionary {
		/// <summary>
		/// A dictionary of US and Canadian states with Key State name and Value State Abbreviation
		/// </summary>
		public static Dictionary<string, string> States;

		/// <summary>
		/// The static constructor runs once, before the first use of States, so the table is always
		/// filled when read.
		/// </summary>
		static StateDictionary ()
		{
			// The default string comparer is used, so keys match only with exact spelling and
			// case, for example "Texas" finds TX but "texas" does not. Adding a name twice makes
			// Add throw, and that error surfaces as a TypeInitializationException on the first
			// access.
			var stateDict = new Dictionary<string, string> ();

			stateDict.Add ("Alabama", "AL");
			stateDict.Add ("Alaska", "AK");
			stateDict.Add ("Alberta", "AB");
			stateDict.Add ("Arizona", "AZ");
			stateDict.Add ("Arkansas", "AR");
			stateDict.Add ("British Columbia", "BC");
			stateDict.Add ("California", "CA");
			stateDict.Add ("Colorado", "CO");
			stateDict.Add ("Connecticut", "CT");
			stateDict.Add ("Delaware", "DE");
			stateDict.Add ("District of Columbia", "DC");
			stateDict.Add ("Florida", "FL");
			stateDict.Add ("Georgia", "GA");
			stateDict.Add ("Hawaii", "HI");
			stateDict.Add ("Idaho", "ID");
			stateDict.Add ("Illinois", "IL");
			stateDict.Add ("Indiana", "IN");
			stateDict.Add ("Iowa", "IA");
			stateDict.Add ("Kansas", "KS");
			stateDict.Add ("Kentucky", "KY");
			stateDict.Add ("Louisiana", "LA");
			stateDict.Add ("Maine", "ME");
			stateDict.Add ("Manitoba", "MB");
			stateDict.Add ("Maryland", "MD");
			stateDict.Add ("Massachusetts", "MA");
			stateDict.Add ("Michigan", "MI");
			stateDict.Add ("Minnesota", "MN");
			stateDict.Add ("Mississippi", "MS");
			stateDict.Add ("Missouri", "MO");
			stateDict.Add ("Montana", "MT");
			stateDict.Add ("Nebraska", "NE");
			stateDict.Add ("Nevada", "NV");
			stateDict.Add ("New Brunswick", "NB");
			stateDict.Add ("New Hampshire", "NH");
			stateDict.Add ("New Jersey", "NJ");
			stateDict.Add ("New Mexico", "NM");
			stateDict.Add ("New York", "NY");
			stateDict.Add ("Newfoundland", "NL");
			stateDict.Add ("North Carolina", "NC");
			stateDict.Add ("North Dakota", "ND");
			stateDict.Add ("Northwest Territories", "NT");
			stateDict.Add ("Nova Scotia", "NS");
			stateDict.Add ("Ohio", "OH");
			stateDict.Add ("Oklahoma", "OK");
			stateDict.Add ("Ontario", "ON");
			stateDict.Add ("Oregon", "OR");
			stateDict.Add ("Pennsylvania", "PA");
			stateDict.Add ("Prince Edward Island", "PE");
			stateDict.Add ("Quebec", "QC");
			stateDict.Add ("Rhode Island", "RI");
			stateDict.Add ("Saskatchewan", "SK");
			stateDict.Add ("South Carolina", "SC");
			stateDict.Add ("South Dakota", "SD");
			stateDict.Add ("Tennessee", "TN");
			stateDict.Add ("Texas", "TX");
			stateDict.Add ("Utah", "UT");
			stateDict.Add ("Vermont", "VT");
			stateDict.Add ("Virginia", "VA");
			stateDict.Add ("Washington", "WA");
			stateDict.Add ("West Virginia", "WV");
			stateDict.Add ("Wisconsin", "WI");
			stateDict.Add ("Wyoming", "WY");
			stateDict.Add ("Yukon", "YT");

			// The field is assigned only after all entries are added, so it never points to a
			// partly built table.
			States = stateDict;
		}
	}
}
