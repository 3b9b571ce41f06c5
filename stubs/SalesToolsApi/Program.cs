// Stand-in for the sales-tools web service (https://api.salestools.example/salestoolsapp/): a small
// working replacement that serves every route the Portable library calls, from data.json and from
// what is registered while it runs. It also answers the brand site's producer thumbnails
// (/producers/alt/{file}), which the app reaches through http_proxy.
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;

// Loads members, companies, restaurants and producers from data.json once at start and keeps them
// in memory, so members added through /members/register last only as long as the process. Login
// and registration return a JWT signed with a key drawn at random on each start, so tokens from an
// earlier run fail validation. Every route in the caller group then finds its member by the
// token's UserId claim. The menus-needed list and the email route both go through MenusNeeded,
// which puts each restaurant's haversine distance in miles on a copy of its record.
var data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.json")));
var members = data["members"].AsArray();
var companies = data["companies"].AsArray();
var restaurants = data["restaurants"].AsArray();
var producers = data["producers"].AsArray();
var key = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
var blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGD4DwABBAEAwS2OUAAAAABJRU5ErkJggg==");

var builder = WebApplication.CreateBuilder(args);
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
builder.Services.AddAuthorization();
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(o =>
{
	o.MapInboundClaims = false;
	o.TokenValidationParameters = new TokenValidationParameters { ValidateIssuer = false, ValidateAudience = false, IssuerSigningKey = key };
});
var app = builder.Build();
var api = app.MapGroup("/salestoolsapp");
var caller = api.MapGroup("").RequireAuthorization();

string Token(JsonNode member) => new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(
	claims: new[] { new Claim("UserId", (string)member["UserId"]) }, expires: DateTime.UtcNow.AddDays(1),
	signingCredentials: new SigningCredentials(key, SecurityAlgorithms.HmacSha256)));
JsonNode Caller(HttpContext c) => members.First(m => (string)m["UserId"] == c.User.FindFirst("UserId").Value);
JsonNode Member(string email) => members.FirstOrDefault(m => string.Equals((string)m["EmailAddress"], email, StringComparison.OrdinalIgnoreCase));
JsonObject Contact(JsonNode member)
{
	var contact = member.DeepClone().AsObject();
	contact.Remove("EmailAddress");
	contact.Remove("Password");
	return contact;
}
int Int(JsonNode node, string name) => (int?)node[name] ?? 0;
double Miles(double lat1, double lon1, double lat2, double lon2)
{
	double Rad(double d) => d * Math.PI / 180;
	var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
	return 3958.8 * 2 * Math.Asin(Math.Sqrt(a));
}
// An unverified caller gets one row with CoKey -1, a verified but unlinked one a row with CoKey -2;
// otherwise the restaurants of the coKey given, or of the caller's company, nearest first.
IEnumerable<JsonNode> MenusNeeded(HttpContext c, double lat, double lon, int coKey)
{
	var me = Caller(c);
	if ((bool?)me["IsVerified"] != true) return new[] { new JsonObject { ["CoKey"] = -1 } };
	if (coKey == 0 && (bool?)me["IsLinked"] != true) return new[] { new JsonObject { ["CoKey"] = -2 } };
	var company = coKey != 0 ? coKey : Int(me, "PrimaryCoKey");
	return restaurants.Where(r => Int(r, "PrimarySupplierKey") == company).Select(r =>
	{
		var row = r.DeepClone();
		row["DistanceFromMyCurrentLocation"] = Miles(lat, lon, (double)r["Latitude"], (double)r["Longitude"]);
		return row;
	}).OrderBy(r => (double)r["DistanceFromMyCurrentLocation"]).ToList();
}

api.MapPost("/members/login", async (HttpRequest request) =>
{
	var form = await request.ReadFormAsync();
	var member = Member(form["emailAddress"]);
	return member != null && (string)member["Password"] == form["password"] ? Results.Json(Token(member)) : Results.Unauthorized();
});
api.MapPost("/members/register", async (HttpRequest request) =>
{
	var form = await request.ReadFormAsync();
	if (Member(form["emailAddress"]) != null) return Results.BadRequest();
	var member = new JsonObject { ["ContactKey"] = members.Max(m => Int(m, "ContactKey")) + 1, ["UserId"] = Guid.NewGuid().ToString() };
	foreach (var field in new[] { "FullName", "Title", "CompanyName", "NorvovexSpecialist", "PhoneNumber", "EmailAddress", "Password" })
		member[field] = (string)form[char.ToLowerInvariant(field[0]) + field.Substring(1)];
	members.Add(member);
	Console.WriteLine("registered " + member["EmailAddress"]);
	return Results.Json(Token(member));
});
caller.MapGet("/members/GetUser", (HttpContext c) => Contact(Caller(c)));
caller.MapGet("/members/gettokenforuser", (string userId) =>
	members.FirstOrDefault(m => (string)m["UserId"] == userId) is JsonNode member ? Results.Json(Token(member)) : Results.NotFound());
caller.MapGet("/members/GetSpecialistEmail", (int restaurantCoKey) =>
{
	var supplier = Int(restaurants.FirstOrDefault(r => Int(r, "CoKey") == restaurantCoKey) ?? new JsonObject(), "PrimarySupplierKey");
	var company = companies.FirstOrDefault(co => Int(co, "CoKey") == supplier);
	return company == null ? Results.NotFound() : Results.Json(string.Join(";", company["Specialists"].AsArray().Select(s => (string)s)));
});
caller.MapGet("/members/GetSpecialistStatus", (HttpContext c) => Results.Json((bool?)Caller(c)["IsSpecialist"] == true));
caller.MapGet("/members/GetCompaniesToListForUser", (HttpContext c) =>
{
	var me = Caller(c);
	return companies.Where(co => Int(co, "CoKey") == Int(me, "PrimaryCoKey") || co["Specialists"].AsArray().Any(s => (string)s == (string)me["EmailAddress"])).Select(co =>
	{
		var customers = restaurants.Where(r => Int(r, "PrimarySupplierKey") == Int(co, "CoKey")).ToList();
		return new
		{
			CoKey = Int(co, "CoKey"), DbaName = (string)co["DbaName"], DbaNameShort = (string)co["DbaNameShort"], City = (string)co["City"], State = (string)co["State"],
			MenusNeededCount = customers.Count(r => r["MenuReceivedDate"] == null), CustomersCount = customers.Count,
			IsPrimary = Int(co, "CoKey") == Int(me, "PrimaryCoKey"), CompanyNameAndKey = co["DbaName"] + " (" + co["CoKey"] + ")"
		};
	}).ToList();
});
caller.MapGet("/members/GetUserInfo", (int contactKey) =>
	members.FirstOrDefault(m => Int(m, "ContactKey") == contactKey) is JsonNode member ? Results.Json(Contact(member)) : Results.NotFound());
caller.MapGet("/members/GetContactsForCompany", (int companyKey) => members.Where(m => Int(m, "PrimaryCoKey") == companyKey).Select(Contact).ToList());
caller.MapGet("/menumania/GetCompaniesToImpersonate", (string filter) =>
	companies.Where(co => ((string)co["DbaName"]).Contains(filter ?? "", StringComparison.OrdinalIgnoreCase)).Select(co => new
	{
		CoKey = Int(co, "CoKey"), dbaName = (string)co["DbaName"], CompanyNameAndKey = co["DbaName"] + " (" + co["CoKey"] + ")",
		CompanyNameAndKeyAbbreviated = co["DbaNameShort"] + " (" + co["CoKey"] + ")"
	}).ToList());
caller.MapGet("/menumania/{lat:double}/{lon:double}/{coKey:int}", (HttpContext c, double lat, double lon, int coKey) => MenusNeeded(c, lat, lon, coKey));
caller.MapGet("/menumania/EmailMe/{lat:double}/{lon:double}/{coKey:int}", (HttpContext c, double lat, double lon, int coKey) =>
{
	var rows = MenusNeeded(c, lat, lon, coKey).Where(r => Int(r, "CoKey") > 0 && r["MenuReceivedDate"] == null).Select(r => (string)r["DbaName"]);
	Console.WriteLine("mail to " + Caller(c)["EmailAddress"] + ": menus needed: " + string.Join("; ", rows));
	return Results.Json(true);
});
api.MapGet("/producers/{region:int}", (int region) => producers.Where(p => Int(p, "regionCode") == region && (bool?)p["Active"] == true).ToList());
app.MapGet("/producers/alt/{file}", (string file) => Results.File(blankPng, "image/png"));

app.Run();
