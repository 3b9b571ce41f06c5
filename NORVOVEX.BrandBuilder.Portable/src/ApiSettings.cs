namespace NORVOVEX.BrandBuilder.Portable
{
	/// <summary>
	/// The one setting every request of Members, MenuMania and Producers is built from: the
	/// sales-tools service root, taken from SALESTOOLS_API_URL when that is set.
	/// </summary>
	public static class ApiSettings
	{
		public static readonly string ServiceRoot = System.Environment.GetEnvironmentVariable("SALESTOOLS_API_URL") ?? "https://api.salestools.example/salestoolsapp/";
	}
}
