using Android.Content;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    public static class StoredUserId
    {
        /// <summary>
        /// The "UserId" that a login or a registration stored in the "BrandBuilder" preferences, or
        /// null.
        /// </summary>
        public static string GetStoredUserIdFromDevice(Context context)
        {
            return context.ApplicationContext.GetSharedPreferences("BrandBuilder", FileCreationMode.Private).GetString("UserId", null);
        }
    }
}
