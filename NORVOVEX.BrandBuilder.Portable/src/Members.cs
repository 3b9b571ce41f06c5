using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;

namespace NORVOVEX.BrandBuilder.Portable
{
	public class Members
	{
		/// <summary>
		/// One HttpClient is shared by every instance, so default headers such as Authorization set
		/// by one call stay in place for every later call from any instance.
		/// </summary>
		static HttpClient Client = new HttpClient();

		/// <summary>
		/// Gets or sets the member's email
		/// </summary>
		public string EmailAddress { get; set; }
		/// <summary>
		/// Gets or sets the member's password
		/// </summary>
		public string Password { get; set; }
		public string UserGuid { get; set; }
		public string UserJwt { get; set; }
		/// <summary>
		/// Gets or sets the member's key
		/// </summary>
		public int Key { get; set; }
		/// <summary>
		/// Gets or sets the member's full (first and last) name
		/// </summary>
		public string FullName { get; set; }
		public string Title { get; set; }
		public string CompanyName { get; set; }
		public string NorvovexSpecialist { get; set; }
		public string PhoneNumber { get; set; }
		public bool IsSpecialist { get; set; } = false;
		public bool CanSeeIssueListing { get; set; } = false;
		public int EmploymentRecordKey { get; set; } = 0;
		public bool IsStaff { get; set; } = false;
		public bool IsVerified { get; set; } = false;
		public bool IsLinked { get; set; } = false;
		public int PrimaryCoKey { get; set; } 

		/// <summary>
		/// Initializes a new instance of the <see cref="T:NORVOVEX.BrandBuilder.Portable.Members"/> class.
		/// </summary>
		public Members ()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:NORVOVEX.BrandBuilder.Portable.Members"/> class.
		/// </summary>
		public Members (string userJwt)
		{
			this.UserJwt = userJwt;
			// The constructor waits for the task, so the profile fields are filled in, or its
			// error is thrown, before it returns.
			GetUser().Wait();
		}

		/// <summary>
		/// Gets the User Info into the memeber by using the UserJwt property.
		/// </summary>
		/// <returns>The user.</returns>
		private async Task<bool> GetUser()
		{
			Client.DefaultRequestHeaders.Accept.Clear();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue ("Bearer", this.UserJwt);
			// .Result blocks the calling thread until the response arrives, unlike the awaited
			// read that follows.
			HttpResponseMessage response = Client.GetAsync(ApiSettings.ServiceRoot + "members/GetUser").Result;
			if(response.IsSuccessStatusCode)
			{
				var allResponse = await response.Content.ReadAsStringAsync();
				// A null body or JSON "null" leaves contact null, and the next lines then throw
				// NullReferenceException.
				ContactToImpersonate contact = (ContactToImpersonate)JsonConvert.DeserializeObject(allResponse, typeof(ContactToImpersonate));

				// These fields are cleared because this response does not carry them.
				this.EmailAddress = string.Empty;
				this.Password = string.Empty;
				this.UserGuid = contact.UserId;
				this.FullName = contact.FullName;
				this.Title = string.Empty;
				this.CompanyName = string.Empty;
				this.NorvovexSpecialist = string.Empty;

				this.Key = contact.ContactKey;
				this.IsSpecialist = contact.IsSpecialist;
				this.CanSeeIssueListing = contact.CanSeeIssueListing;
				this.EmploymentRecordKey = contact.EmploymentRecordKey;
				this.IsStaff = contact.IsStaff;
				this.IsVerified = contact.IsVerified;
				this.IsLinked = contact.IsLinked;
				this.PrimaryCoKey = contact.PrimaryCoKey;

				// This is true only when the raw body is exactly "true", which a JSON contact
				// object is not.
				return (allResponse == "true");
			}
			else
			{
				return false;
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="T:NORVOVEX.BrandBuilder.Portable.Members"/> class.
		/// </summary>
		/// <param name="emailAddress">The member's email</param>
		/// <param name="password">The member's password</param>
		public Members (string emailAddress, string password)
		{
			this.EmailAddress = emailAddress;
			this.Password = password;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:NORVOVEX.BrandBuilder.Portable.Members"/> class.
		/// </summary>
		/// <param name="key">The member's key</param>
		public Members (int key, string userJwt)
		{
			this.Key = key;
			this.UserJwt = userJwt;
		}

		public Members (
			string fullName,
			string title,
			string companyName,
			string norvovexSpecialist,
			string phoneNumber,
			string emailAddress,
			string password
		)
		{
			this.FullName = fullName;
			this.Title = title;
			this.CompanyName = companyName;
			this.NorvovexSpecialist = norvovexSpecialist;
			this.PhoneNumber = phoneNumber;
			this.EmailAddress = emailAddress;
			this.Password = password;

		}

		/// <summary>
		/// Returns the login JWT token.
		/// </summary>
		/// <returns>The login.</returns>
		public async Task<string> Login()
		{
			Client.DefaultRequestHeaders.Accept.Clear();
			// No Authorization is set here, so whatever bearer token an earlier call left on the
			// shared client goes out with this request.
			var request = new HttpRequestMessage(HttpMethod.Post, ApiSettings.ServiceRoot + "members/login");

			var keyValues = new List<KeyValuePair<string,string>>();
			keyValues.Add( new KeyValuePair<string, string>("emailAddress", this.EmailAddress));
			keyValues.Add( new KeyValuePair<string, string>("password", this.Password));
			request.Content = new FormUrlEncodedContent(keyValues);
			var response = await Client.SendAsync(request);
			if (response.IsSuccessStatusCode)
			{
				// On success the raw response body is returned, and an empty string means the
				// login failed.
				return await response.Content.ReadAsStringAsync();
			}
			else
			{
				return string.Empty;
			}
		}

		public async Task<string> GetTokenForUser (string encodedGuid)
		{
			Client.DefaultRequestHeaders.Accept.Clear();
			// encodedGuid is added to the URL as given, so the caller must escape it first.
			HttpResponseMessage response = Client.GetAsync(ApiSettings.ServiceRoot + "members/gettokenforuser?userId=" + encodedGuid).Result;
			if(response.IsSuccessStatusCode)
			{
				return await response.Content.ReadAsStringAsync();
			}
			else
			{
				// A 401 gives the fixed text "Need to log in", and any other failure gives an
				// empty string, so callers must compare against that text.
				return (HttpStatusCode.Unauthorized == response.StatusCode) ? "Need to log in" : string.Empty;
			}
		}

		/// <summary>
		/// Returns the member's NORVOVEX specialist email.
		/// </summary>
		/// <returns>The specialist email.</returns>
		public async Task<string> GetSpecialistEmail()
		{
			Client.DefaultRequestHeaders.Accept.Clear ();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", this.UserJwt);
			// The member's Key is sent as the restaurantCoKey query value.
			HttpResponseMessage response = await Client.GetAsync(ApiSettings.ServiceRoot + "members/GetSpecialistEmail?restaurantCoKey=" + this.Key);
			if(response.IsSuccessStatusCode)
			{
				return await response.Content.ReadAsStringAsync();
			}
			else
			{
				return string.Empty;
			}
		}

		/// <summary>
		/// Returns if the member is a NORVOVEX specialist
		/// </summary>
		/// <returns>The user is specialist.</returns>
		public async Task<bool> GetIsUserSpecialist()
		{
			Client.DefaultRequestHeaders.Accept.Clear();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", this.UserJwt);
			HttpResponseMessage response = await Client.GetAsync(ApiSettings.ServiceRoot + "members/GetSpecialistStatus/");
			// bool.Parse throws FormatException on a body other than "true" or "false", case
			// ignored, and on a null body it throws ArgumentNullException.
			return (response.IsSuccessStatusCode) ? bool.Parse(await response.Content.ReadAsStringAsync()) : false;
		}

		public async Task<List<CompanyToListForUser>> GetCompaniesToListForUser()
		{
			Client.DefaultRequestHeaders.Accept.Clear ();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue ("Bearer", this.UserJwt);
			HttpResponseMessage response = Client.GetAsync (ApiSettings.ServiceRoot + "members/GetCompaniesToListForUser").Result;
			if (response.IsSuccessStatusCode) 
			{
				var allResponse = await response.Content.ReadAsStringAsync ();
				return (List<CompanyToListForUser>)JsonConvert.DeserializeObject (allResponse, typeof(List<CompanyToListForUser>));
			} 
			else 
			{
				// A failed call gives an empty list, so it looks the same as a user with no
				// companies.
				return new List<CompanyToListForUser>();
			}
		}

		public async Task<ContactToImpersonate> GetUserInfo(int contactKey)
		{
			Client.DefaultRequestHeaders.Accept.Clear ();
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue ("Bearer", this.UserJwt);
			HttpResponseMessage response = Client.GetAsync (ApiSettings.ServiceRoot + "members/GetUserInfo?contactKey=" + contactKey).Result;
			if (response.IsSuccessStatusCode) 
			{
				var allResponse = await response.Content.ReadAsStringAsync ();
				return (ContactToImpersonate)JsonConvert.DeserializeObject (allResponse, typeof(ContactToImpersonate));
			} 
			else 
			{
				// On failure an empty contact comes back, with ContactKey 0 and null strings, not
				// null.
				return new ContactToImpersonate ();
			}
		}

		/// <summary>
		/// Creates a new member record and registers that member.
		/// </summary>
		/// <returns>The user guid that needs to passed through url as encoded string.</returns>
		public async Task<string> Register()
		{
			Client.DefaultRequestHeaders.Accept.Clear ();
			var request = new HttpRequestMessage(HttpMethod.Post, ApiSettings.ServiceRoot + "members/register");

			var keyValues = new List<KeyValuePair<string,string>>();
			keyValues.Add( new KeyValuePair<string, string>("fullName", this.FullName));
			keyValues.Add( new KeyValuePair<string, string>("title", this.Title));
			keyValues.Add( new KeyValuePair<string, string>("companyName", this.CompanyName));
			keyValues.Add( new KeyValuePair<string, string>("norvovexSpecialist", this.NorvovexSpecialist));
			keyValues.Add ( new KeyValuePair<string, string>("phoneNumber", this.PhoneNumber));
			keyValues.Add( new KeyValuePair<string, string>("emailAddress", this.EmailAddress));
			keyValues.Add( new KeyValuePair<string, string>("password", this.Password));
			request.Content = new FormUrlEncodedContent(keyValues);

			var response = await Client.SendAsync(request);
			if (response.IsSuccessStatusCode)
			{
				return await response.Content.ReadAsStringAsync(); 
			}
			else
			{
				// A 400 is reported as "Email already used", while a success returns the body, so
				// callers must check for that text before using the body as a guid.
				return HttpStatusCode.BadRequest == response.StatusCode ? "Email already used" : string.Empty;
			}
		}


	}
}
