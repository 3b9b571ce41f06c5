using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    public static class JwtTools
    {
        /// <summary>
        /// The member's GUID from the token's "UserId" claim.
        /// </summary>
        public static string ExtractGuidFromToken(string token)
        {
            return new JwtSecurityTokenHandler().ReadJwtToken(token).Claims.First(c => c.Type == "UserId").Value;
        }
    }
}
