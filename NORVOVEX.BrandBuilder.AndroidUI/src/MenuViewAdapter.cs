/*
 * Feeds a list of MenuNeededCompany entries to a ListView as MenuCell rows, reusing a recycled row
 * whenever Android supplies one. The adapter keeps the list it was given, so entries added to that
 * list before binding appear as rows, and each row's id is its position.
 */
using System.Collections.Generic;

using Android.App;
using Android.Views;
using Android.Widget;
using NORVOVEX.BrandBuilder.Portable;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    public class MenuViewAdapter : BaseAdapter<MenuNeededCompany>
    {
        List<MenuNeededCompany> items;
        Activity context;

        public MenuViewAdapter(Activity context, List<MenuNeededCompany> items) : base()
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }


        public override MenuNeededCompany this[int position]
        {
            get { return items[position]; }
        }

        public override int Count
        {
            get { return items.Count; }

        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            MenuNeededCompany item = items[position];

            View view = convertView;

            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.MenuCell, null);
            }
            

            var restaurantName = view.FindViewById<TextView>(Resource.Id.tvName);
            var salesperson = view.FindViewById<TextView>(Resource.Id.tvSalesperson);

            // The CoKey -1 entry shows only its name. Every other entry adds its distance to one
            // decimal place, so a distance of 2.34 reads "Name - 2.3 mi.".
            restaurantName.Text = item.CoKey == -1 ? item.DbaName : item.DbaName + " - " + item.DistanceFromMyCurrentLocation.ToString("N1") + " mi.";
            salesperson.Text = item.SalesPersonName;

            string html = restaurantName.Text;
            // The text is parsed again as legacy-mode HTML, so markup or entities in a company
            // name are rendered rather than shown literally, and the colour is then set to black.
            restaurantName.TextFormatted = Android.Text.Html.FromHtml(html, Android.Text.FromHtmlOptions.ModeLegacy);
            restaurantName.SetTextColor(Android.Graphics.Color.Black);
            

            return view;
        }

    }
}
