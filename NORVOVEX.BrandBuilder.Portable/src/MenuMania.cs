/*
 * Wraps calls to the menumania and members endpoints for one user, sending UserJwt as a Bearer
 * token on each request. The constructor chosen decides which state is set: Lattitude, Longitude
 * and CoKey are read by the methods that build their values into the URL path, while the others
 * use only the token and their arguments. Each query blocks on the response, then deserializes the
 * JSON body into lists of CompanyToImpersonate, MenuNeededCompany, ContactToImpersonate or
 * CompanyToListForUser, and any non-success status comes back as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace NORVOVEX.BrandBuilder.Portable
{
	public class MenuMania
	{
		/// <summary>
		/// One client is shared by every instance, and its default headers belong to that client,
		/// so each method clears Accept and sets the Authorization token just before its own
		/// request.
		/// </summary>
		static HttpClient Client = new HttpClient();

		/// <summary>
		/// Gets or sets the lattitude.
		/// </summary>
		/// <value>The lattitude.</value>
		public double Lattitude{get;set;}

		/// <summary>
		/// Gets or sets the longitude.
		/// </summary>
		/// <value>The longitude.</value>
		public double Longitude{get;set;}
		public string UserJwt { get; set; }
		public int Key { get; set; }
		public int CoKey { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="NORVOVEX.BrandBuilder.Portable.MenuMania"/> class.
		/// </summary>
		/// <param name="lattitude">Lattitude.</param>
		/// <param name="longitude">Longitude.</param>
		/// <param name="userJwt">The member's JWT.</param>
		public MenuMania(double lattitude, double longitude, string userJwt)
		{
			this.Lattitude = lattitude;
			this.Longitude = longitude;
			this.UserJwt = userJwt;
		}

		/// <summary>
		/// Only this constructor sets CoKey; with the others it stays 0, and 0 is then what the URL
		/// path carries.
		/// </summary>
		public MenuMania(double lattitude, double longitude, string userJwt, int coKey)
		{
			this.Lattitude = lattitude;
			this.Longitude = longitude;
			this.UserJwt = userJwt;
			this.CoKey = coKey;
		}

		public MenuMania(int key, string userJwt)
		{
			this.Key = key;
			this.UserJwt = userJwt;
		}

		public MenuMania(string userJwt)
		{
			this.UserJwt = userJwt;
		}


		/// <summary>
		/// Gets the companies with at least one menu set up for the UserJwt provided
		/// </summary>
		/// <returns>The companies to impersonate.</returns>
		public async Task<List<CompanyToImpersonate>> GetCompaniesToImpersonate(string filter)
		{
			Client.DefaultRequestHeaders.Accept.Clear();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", this.UserJwt);
			// The filter text is appended to the query string as given, with no encoding applied
			// here.
			HttpResponseMessage response = Client.GetAsync(ApiSettings.ServiceRoot + "menumania/GetCompaniesToImpersonate?filter=" + filter).Result;
			if(response.IsSuccessStatusCode)
			{
				var allResponse = await response.Content.ReadAsStringAsync();
				return (List<CompanyToImpersonate>)JsonConvert.DeserializeObject(allResponse, typeof(List<CompanyToImpersonate>));
			} 
			else 
			{
				// An empty list is returned for any error status, so a failed call and a search
				// with no matches look the same to the caller.
				return new List<CompanyToImpersonate>();
			}
		}

		public async Task<List<MenuNeededCompany>> GetMenusNeededCompanies()
		{
			Client.DefaultRequestHeaders.Accept.Clear ();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", this.UserJwt);
			// The three values form path segments, for example Lattitude 40.5, Longitude -105.1
			// and CoKey 12 give ServiceRoot + "menumania/40.5/-105.1/12".
			HttpResponseMessage response = Client.GetAsync(ApiSettings.ServiceRoot + "menumania/" + this.Lattitude + "/" + this.Longitude + "/" + this.CoKey).Result;
			if(response.IsSuccessStatusCode)
			{
				var allResponse = await response.Content.ReadAsStringAsync();
				return (List<MenuNeededCompany>)JsonConvert.DeserializeObject(allResponse, typeof(List<MenuNeededCompany>));
			}
			else
			{
				return new List<MenuNeededCompany>();
			}
		}

		public async Task<List<ContactToImpersonate>> GetContactsForCompany(int coKey)
		{
			// A company key of 0 returns an empty list at once, with no request sent.
			if(coKey == 0)
			{
				return new List<ContactToImpersonate>();
			}
			Client.DefaultRequestHeaders.Accept.Clear();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", this.UserJwt);
			HttpResponseMessage response = Client.GetAsync(ApiSettings.ServiceRoot + "members/GetContactsForCompany?companyKey=" + coKey).Result;
			if(response.IsSuccessStatusCode) 
			{
				var allResponse = await response.Content.ReadAsStringAsync();
				return (List<ContactToImpersonate>)JsonConvert.DeserializeObject(allResponse, typeof(List<ContactToImpersonate>));
			} 
			else 
			{
				return new List<ContactToImpersonate> ();
			}
		}

		public async Task<List<CompanyToListForUser>> GetCompaniesToListForUser()
		{
			Client.DefaultRequestHeaders.Accept.Clear();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", this.UserJwt);
			HttpResponseMessage response = Client.GetAsync(ApiSettings.ServiceRoot + "members/GetCompaniesToListForUser").Result;
			if (response.IsSuccessStatusCode) 
			{
				var allResponse = await response.Content.ReadAsStringAsync();
				return (List<CompanyToListForUser>)JsonConvert.DeserializeObject(allResponse, typeof(List<CompanyToListForUser>));
			} 
			else 
			{
				return new List<CompanyToListForUser>();
			}
		}

		public async Task<bool> EmailMenusNeededList()
		{
			Client.DefaultRequestHeaders.Accept.Clear ();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue ("Bearer", this.UserJwt);
			// Uses the same path segments as GetMenusNeededCompanies, with EmailMe placed before
			// them.
			HttpResponseMessage response = await Client.GetAsync (ApiSettings.ServiceRoot + "menumania/EmailMe/" + this.Lattitude + "/" + this.Longitude + "/" + this.CoKey);
			if (response.IsSuccessStatusCode) {
				// The body is read and discarded; only the status code decides the true or false
				// result.
				await response.Content.ReadAsStringAsync ();
				return true;
			} else {
				return false;
			}
		}
	}
}
