/*
 * Holds one company entry that MenuMania.GetCompaniesToImpersonate deserializes from its JSON
 * response through these setters.
 */
namespace NORVOVEX.BrandBuilder.Portable
{
	public class CompanyToImpersonate
	{
		public CompanyToImpersonate ()
		{ 
		}
		public int CoKey {
			get;
			set;
		}
		public string dbaName {
			get;
			set;
		}
		public string CompanyNameAndKey {
			get;
			set;
		}
		public string CompanyNameAndKeyAbbreviated {
			get;
			set;
		}
	}
}
