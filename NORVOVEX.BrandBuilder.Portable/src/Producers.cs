using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace NORVOVEX.BrandBuilder.Portable
{
	public class Producers
	{

		/// <summary>
		/// This shared client also keeps headers between calls, and it is separate from the clients
		/// in Members and MenuMania.
		/// </summary>
		static HttpClient Client = new HttpClient ();
		/// <summary>
		/// Gets or sets the Key for the producer
		/// </summary>
		public int Key { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="T:NORVOVEX.BrandBuilder.Portable.Producers"/> class.
		/// </summary>
		public Producers (int key)
		{
			this.Key = key;
		}

		/// <summary>
		/// Gets the rancher profiles for the specified object.
		/// </summary>
		/// <returns>The rancher profiles.</returns>
		public async Task<IEnumerable<RancherProfile>> GetRancherProfiles()
		{
			IEnumerable<RancherProfile> profiles = null;
			Client.DefaultRequestHeaders.Accept.Clear ();
			Client.DefaultRequestHeaders.Accept.Add (new MediaTypeWithQualityHeaderValue ("application/json"));
			// This sets the Basic scheme with an empty parameter.
			Client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue ("Basic", "");
			var response = await Client.GetAsync (string.Format (ApiSettings.ServiceRoot + "producers/{0}", this.Key));

			if (response.IsSuccessStatusCode) {
				profiles = JsonConvert.DeserializeObject<IEnumerable<RancherProfile>> (await response.Content.ReadAsStringAsync ());
			}

			// This returns null, not an empty sequence, when the request fails.
			return profiles;
		}
	}
}
