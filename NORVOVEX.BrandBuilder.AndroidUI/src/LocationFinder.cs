using System;
using System.Linq;
using Android.Content;
using Android.Locations;
using NORVOVEX.BrandBuilder.Portable;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// Listens to the GPS; each fix sets the position and the state or province it lies in, then
    /// raises LocationHasBeenFound.
    /// </summary>
    public class LocationFinder : ILocationListener
    {
        readonly Context context;
        readonly LocationManager locationManager;

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
        /// <summary>
        /// The two-letter code from StateDictionary, or null where the place is in no listed state.
        /// </summary>
        public string CurrentStateAbbreviation { get; private set; }

        public event EventHandler LocationHasBeenFound;

        public LocationFinder(Context context)
        {
            this.context = context;
            locationManager = (LocationManager)context.GetSystemService(Context.LocationService);
        }

        public void StartLocationFinder()
        {
            locationManager.RequestLocationUpdates(LocationManager.GpsProvider, 0, 0, this);
        }

        public void StopLocationFinder()
        {
            locationManager.RemoveUpdates(this);
        }

        public void OnLocationChanged(Location location)
        {
            Latitude = location.Latitude;
            Longitude = location.Longitude;

            var address = new Geocoder(context).GetFromLocation(Latitude, Longitude, 1).FirstOrDefault();
            string abbreviation = null;
            CurrentStateAbbreviation = address != null && StateDictionary.States.TryGetValue(address.AdminArea ?? string.Empty, out abbreviation) ? abbreviation : null;

            LocationHasBeenFound?.Invoke(this, EventArgs.Empty);
        }
    }
}
