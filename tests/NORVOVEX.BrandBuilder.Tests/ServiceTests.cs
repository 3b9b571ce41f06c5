/*
 * Calls the portable Members, MenuMania and Producers clients against the running Service and
 * checks their answers for the seeded accounts, companies, restaurants and producers. Most tests
 * first log in through Token and pass the resulting token to the client they exercise. Stopping
 * Service checks failure handling, and Printed reports what the service logged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using NORVOVEX.BrandBuilder.Portable;
using Xunit;

namespace NORVOVEX.BrandBuilder.Tests
{
	public class ServiceTests
	{
		const string Dana = "dana.reyes@frontrange.test";

		/// <summary>
		/// xUnit builds a new instance for every test, so each test starts with the service running
		/// even if another test stopped it.
		/// </summary>
		public ServiceTests() { Service.Start(); }

		/// <summary>A token as the screens hold it: the JSON string without its quotes.</summary>
		static async Task<string> Token(string email, string password) => (await new Members(email, password).Login()).Replace('"', ' ').Trim();

		[Fact]
		public async Task AccountRegistersLogsInAndReadsTheMember()
		{
			// A fresh Guid makes the address unused on every run. The first registration therefore
			// succeeds, and the second, with another password, hits the duplicate check.
			var email = "new." + Guid.NewGuid().ToString("N") + "@steakhouse.test";
			var registered = await new Members("Ana Diaz", "Chef", "Ember - Denver", "Sam Ortiz", "555-010-0100", email, "secret1").Register();
			Assert.StartsWith("\"ey", registered);
			Assert.Equal("Email already used", await new Members("Ana Diaz", "Chef", "Ember - Denver", "Sam Ortiz", "555-010-0100", email, "other1").Register());

			// A wrong password gives an empty string, not an exception.
			Assert.Equal(string.Empty, await new Members(Dana, "wrong-password").Login());
			var jwt = await Token(Dana, "steaks123");
			var member = new Members(jwt);
			Assert.Equal("Dana Reyes", member.FullName);
			Assert.Equal(101, member.Key);
			Assert.Equal("2f6c1a9e-3b7d-4c2a-9e51-7a0d4b8c6e11", member.UserGuid);
			Assert.True(member.IsVerified && member.IsLinked);
			Assert.Equal(5001, member.PrimaryCoKey);

			Service.Stop();
			try
			{
				// The token constructor reads the member from the service, so it throws while the
				// service is down.
				Assert.ThrowsAny<Exception>(() => new Members(jwt));
			}
			finally
			{
				Service.Start();
			}
		}

		[Fact]
		public async Task TokenForUserNeedsAValidToken()
		{
			// The test expects a parameterless client to fetch a user's token only after a member
			// was built from a valid token. After an invalid token is used, the same call answers
			// Need to log in, so the last token is shared across instances.
			new Members(await Token(Dana, "steaks123"));
			Assert.StartsWith("\"ey", await new Members().GetTokenForUser("5e9a2c71-4f8b-4d3e-8a1c-6d7b0f2e9c54"));

			Assert.False(await new Members(0, "not-a-token").GetIsUserSpecialist());
			Assert.Equal("Need to log in", await new Members().GetTokenForUser("5e9a2c71-4f8b-4d3e-8a1c-6d7b0f2e9c54"));
		}

		[Fact]
		public async Task SpecialistAnswersComeFromTheData()
		{
			var sam = await Token("sam.ortiz@norvovex.test", "special123");
			Assert.True(await new Members(0, sam).GetIsUserSpecialist());
			Assert.False(await new Members(0, await Token(Dana, "steaks123")).GetIsUserSpecialist());

			// The answer keeps its JSON quotes, with the addresses joined by semicolons.
			Assert.Equal("\"sam.ortiz@norvovex.test;pat.kim@norvovex.test\"", await new Members(7001, sam).GetSpecialistEmail());

			var info = await new Members(0, sam).GetUserInfo(102);
			Assert.Equal("Uma Novak", info.FullName);
			Assert.False(info.IsVerified);

			var companies = await new Members(0, sam).GetCompaniesToListForUser();
			Assert.Equal(new[] { 5001, 5002 }, companies.Select(c => c.CoKey));
			Assert.True(companies[0].IsPrimary);
			Assert.Equal(3, companies[0].MenusNeededCount);
			Assert.Equal(4, companies[0].CustomersCount);
			Assert.Equal("Front Range Foodservice (5001)", companies[0].CompanyNameAndKey);
		}

		[Fact]
		public async Task MenusNeededAreTheCompanysRestaurantsNearestFirst()
		{
			var jwt = await Token(Dana, "steaks123");
			var menus = await new MenuMania(39.74, -104.99, jwt).GetMenusNeededCompanies();
			// Restaurants come back nearest first from the given coordinates. The first has no
			// received date (DateTime.MinValue), while the third has one.
			Assert.Equal(new[] { 7001, 7002, 7003, 7004 }, menus.Select(m => m.CoKey));
			Assert.InRange(menus[0].DistanceFromMyCurrentLocation, 0.5, 1);
			Assert.Equal("Jordan Blake", menus[0].SalesPersonName);
			Assert.Equal(DateTime.MinValue, menus[0].MenuReceivedDate);
			Assert.NotEqual(DateTime.MinValue, menus[2].MenuReceivedDate);

			Assert.Equal("Wacker Prime", (await new MenuMania(39.74, -104.99, jwt, 5002).GetMenusNeededCompanies()).Single().DbaName);
			// These two accounts each get a single entry whose CoKey is -1 or -2 instead of a
			// company list. An invalid token gets an empty list rather than an exception.
			Assert.Equal(-1, (await new MenuMania(39.74, -104.99, await Token("uma.novak@frontrange.test", "verify123")).GetMenusNeededCompanies()).Single().CoKey);
			Assert.Equal(-2, (await new MenuMania(39.74, -104.99, await Token("lee.park@newaccount.test", "pending123")).GetMenusNeededCompanies()).Single().CoKey);
			Assert.Empty(await new MenuMania(39.74, -104.99, "not-a-token").GetMenusNeededCompanies());
		}

		[Fact]
		public async Task MenuManiaEmailsListsAndFindsCompaniesAndContacts()
		{
			var jwt = await Token(Dana, "steaks123");
			// The call reports true, and the mail it sent is checked against the line the service
			// logged.
			Assert.True(await new MenuMania(39.74, -104.99, jwt, 0).EmailMenusNeededList());
			Assert.True(Service.Printed("mail to " + Dana + ": menus needed: Larimer Chophouse; Aurora Steak & Ale; Bow River Grill"));
			Assert.False(await new MenuMania(39.74, -104.99, "not-a-token", 0).EmailMenusNeededList());

			Assert.Equal(5001, (await new MenuMania(jwt).GetCompaniesToListForUser()).Single().CoKey);
			var found = await new MenuMania(jwt).GetCompaniesToImpersonate("lake");
			Assert.Equal("Lakeshore Provisions (5002)", found.Single().CompanyNameAndKey);
			// Contacts come back in key order, and company key 0 yields none.
			Assert.Equal(new[] { 101, 102, 104 }, (await new MenuMania(jwt).GetContactsForCompany(5001)).Select(c => c.ContactKey));
			Assert.Empty(await new MenuMania(jwt).GetContactsForCompany(0));
		}

		[Fact]
		public async Task ProducersAreTheRegionsActiveOnes()
		{
			// Each region returns only its own producers, in a fixed order, and Directory holds a
			// relative path.
			var profiles = (await new Producers(1).GetRancherProfiles()).ToList();
			Assert.Equal(new[] { "Hart Creek Ranch", "Quill Angus" }, profiles.Select(p => p.RanchName));
			Assert.Equal("/producers/pdfs/", profiles[0].Directory);
			Assert.Equal("Pruitt Hill Angus", (await new Producers(4).GetRancherProfiles()).Single().RanchName);
		}
	}
}
