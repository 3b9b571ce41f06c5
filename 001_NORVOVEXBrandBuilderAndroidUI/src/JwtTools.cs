using System.IdentityModel.Tokens.Jwt;
using System.Linq;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    public static class JwtTools
    {
        /// <summary>
        /// The member's GUID from the token's "UserId" claim. The token may carry the spaces that
        /// the screens leave where its quotes were.
        /// </summary>
        public static string ExtractGuidFromToken(string token)
        {
            return new JwtSecurityTokenHandler().ReadJwtToken(token.Trim()).Claims.First(c => c.Type == "UserId").Value;
        }
    }
}
