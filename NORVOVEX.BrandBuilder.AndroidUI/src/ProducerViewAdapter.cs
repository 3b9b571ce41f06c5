using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace NORVOVEX.BrandBuilder.AndroidUI
{
    /// <summary>
    /// List adapter for rancher profiles. Each row's buttons carry their target link in Hint, and
    /// the click goes to the shared listener passed in.
    /// </summary>
    public class ProducerViewAdapter : BaseAdapter<NORVOVEX.BrandBuilder.Portable.RancherProfile> 
    {
        List<NORVOVEX.BrandBuilder.Portable.RancherProfile> items;
        Activity context;
        Android.Views.View.IOnClickListener clickListener;
        /// <summary>
        /// Each thumbnail is downloaded once for this list, whatever the number of redraws.
        /// </summary>
        Dictionary<string, Task<Bitmap>> thumbnails = new Dictionary<string, Task<Bitmap>>();
        public ProducerViewAdapter(Activity context, List<NORVOVEX.BrandBuilder.Portable.RancherProfile> items, Android.Views.View.IOnClickListener clickListener) : base()
        {
            this.context = context;
            this.items = items;
            this.clickListener = clickListener;
        }
        public override long GetItemId(int position)
        {
            // The row position doubles as the id, so ids change whenever the list order changes.
            return position;
        }
        public override NORVOVEX.BrandBuilder.Portable.RancherProfile this[int position]
        {
            get { return items[position]; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override Android.Views.View GetView(int position, Android.Views.View convertView,
        ViewGroup parent)
        {
            var item = items[position];
            View view = convertView;

            if (view == null) // no view to re-use, create new
                view = context.LayoutInflater.Inflate(Resource.Layout.ProducerListView, null);

            // The PDF link is the site root plus Directory plus pdfLocation, so Directory must
            // begin with "/" and pdfLocation must follow it without a gap.
            var pdfLink = "https://www.brandsite.example" + item.Directory + item.pdfLocation;

            // A recycled row's old image is cleared first, so an item without a thumbnail shows
            // none.
            view.FindViewById<ImageView>(Resource.Id.imCattle).SetImageBitmap(null);
            if (!string.IsNullOrEmpty(item.ThumbLocation))
            {
                // Thumbnail names are rewritten from "-car" to "-alt" under /producers/alt/. The
                // download runs off the UI thread, and the image is set only if the row still
                // shows this item's PDF link by then.
                var url = "http://www.brandsite.example/producers/alt/" + item.ThumbLocation.Replace("-car", "-alt");
                Task<Bitmap> thumbnail;
                if (!thumbnails.TryGetValue(url, out thumbnail))
                    thumbnails[url] = thumbnail = GetImageBitmapFromUrl(url);
                thumbnail.ContinueWith(t =>
                {
                    if (view.FindViewById<Button>(Resource.Id.btnPdfLink).Hint == pdfLink)
                        view.FindViewById<ImageView>(Resource.Id.imCattle).SetImageBitmap(t.Result);
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            view.FindViewById<TextView>(Resource.Id.tvRanchName).Text = item.RanchName;
            view.FindViewById<TextView>(Resource.Id.tvLocation).Text = item.ProducerCity + ", " + item.ProducerState;
            view.FindViewById<TextView>(Resource.Id.tvVideoLink).Text = item.VideoLink;
            Button btnPdfLink = view.FindViewById<Button>(Resource.Id.btnPdfLink);
            btnPdfLink.Text = item.ProducerName;
            btnPdfLink.Hint = pdfLink;

            // A click handler is attached only once per row view. Because the link sits in Hint, a
            // recycled row still passes its current item's link.
            if (!(btnPdfLink.HasOnClickListeners)) { btnPdfLink.Click += (object sender, EventArgs args) => { clickListener.OnClick(btnPdfLink); }; }
            Button btnVideoLink = view.FindViewById<Button>(Resource.Id.btnVideoLink);
            btnVideoLink.Text = "Play Video>>";
            btnVideoLink.Hint = item.VideoLink;
            if (!(btnVideoLink.HasOnClickListeners)) { btnVideoLink.Click += (object sender, EventArgs args) => { clickListener.OnClick(btnVideoLink); }; }

            // Only an exact empty string hides the video button; a null VideoLink leaves it
            // visible.
            if (item.VideoLink == string.Empty)
            {
                view.FindViewById<Button>(Resource.Id.btnVideoLink).Visibility = ViewStates.Invisible;
            }
            else
            {
                view.FindViewById<Button>(Resource.Id.btnVideoLink).Visibility = ViewStates.Visible;
            }
            return view;
        }

        /// <summary>
        /// Returns null when the download gives no bytes or the data cannot be decoded. Network
        /// errors from DownloadDataTaskAsync are not caught here.
        /// </summary>
        private async Task<Bitmap> GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new System.Net.WebClient())
            {
                var imageBytes = await webClient.DownloadDataTaskAsync(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return imageBitmap;
        }
    }
}
