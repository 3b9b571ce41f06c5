/*
 * Describes one company row returned by MenuMania.GetMenusNeededCompanies, with its shipping
 * address and coordinates, and a wrapper that pairs a list of such rows with a count.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NORVOVEX.BrandBuilder.Portable
{
	public class MenuNeededCompany
	{
		public MenuNeededCompany()
		{

		}

		public int CoKey { set; get; }
		public string DbaName { set; get; }
		public double DistanceFromMyCurrentLocation { set; get; }
		public DateTime MenuReceivedDate { set; get; }
		public string ShipAddress1 { set; get; }
		public string ShipAddress2 { set; get; }
		public string ShipAddress3 { set; get; }
		public string ShipCity { set; get; }
		public string ShipTerritoryDescription { set; get; }
		public string ShipStateCode { set; get; }
		public string ShipZip { set; get; }
		public string ShipCountryDescription { set; get; }
		public int PrimarySupplierKey { set; get; }
		public string CustId { set; get; }
		public string SalesPersonName { set; get; }
		/// <summary>
		/// Coordinates here are decimal, while MenuMania keeps its own as double.
		/// </summary>
		public decimal Latitude { set; get; }
		public decimal Longitude { set; get; }
	}

	public class MenuNeededCompanies
	{
		/// <summary>
		/// Binds the JSON property named companies to this list.
		/// </summary>
		[JsonProperty("companies")]
		public List<MenuNeededCompany> companies { set; get; }
		public int count { set; get; }

		public MenuNeededCompanies(){}
	}

}
