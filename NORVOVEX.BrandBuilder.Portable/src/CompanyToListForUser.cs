/*
 * Carries one company entry that GetCompaniesToListForUser, in both Members and MenuMania,
 * deserializes from JSON; any property missing from the response keeps its default, 0, false or
 * null.
 */
namespace NORVOVEX.BrandBuilder.Portable
{
	public class CompanyToListForUser
	{
		public CompanyToListForUser ()
		{
		}
		public int CoKey {
			get;
			set;
		}
		public string DbaName {
			get;
			set;
		}
		public string DbaNameShort {
			get;
			set;
		}
		public int MenusNeededCount {
			get;
			set;
		}
		public int OpenIssuesCount {
			get;
			set;
		}
		public int CustomersCount {
			get;
			set;
		}
		public string City {
			get;
			set;
		}
		public string State {
			get;
			set;
		}
		public bool IsPrimary {
			get;
			set;
		}
		public string CompanyNameAndKey {
			get;
			set;
		}
	}
}
