/*
 * Holds a contact deserialized from the members endpoints; Members.GetUser copies its flags into
 * its own profile, taking UserId as UserGuid and ContactKey as Key.
 */
namespace NORVOVEX.BrandBuilder.Portable
{
	public class ContactToImpersonate
	{
		public ContactToImpersonate ()
		{
		}
		public int ContactKey {
			get;
			set;
		}
		public string FullName {
			get;
			set;
		}
		public string UserId {
			get;
			set;
		}
		public bool IsSpecialist {
			get;
			set;
		}
		public bool CanSeeIssueListing {
			get;
			set;
		}
		public int EmploymentRecordKey {
			get;
			set;
		}
		public bool IsStaff {
			get;
			set;
		}
		public bool IsVerified {
			get;
			set;
		}
		public bool IsLinked {
			get;
			set;
		}
		public int PrimaryCoKey {
			get;
			set;
		}
	}
}
