/*
 * Holds one product row's views, each looked up once per holder, and exposes them as properties so
 * the adapter can set the text and icon without touching the views directly.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Gecko.FenraVel.Droid.Presentation.Adapters
{
    public class ProductsViewHolder : AbstractViewHolder
    {
        private readonly ImageView imgIcon;
        private readonly TextView txtDescription;
        private readonly TextView txtTitle;

        public ProductsViewHolder(View view)
            : base(view)
        {
            // The row layout must contain views with the ids chapter_icon, chapter_title and
            // chapter_description. A missing one leaves its field null, and the matching property
            // then throws.
            imgIcon = view.FindViewById<ImageView>(Resource.Id.chapter_icon);
            txtTitle = view.FindViewById<TextView>(Resource.Id.chapter_title);
            txtDescription = view.FindViewById<TextView>(Resource.Id.chapter_description);
        }

        public string Title
        {
            get
            {
                return txtTitle.Text;
            }

            set
            {
                txtTitle.Text = value;
            }
        }

        public string Description
        {
            get
            {
                return txtDescription.Text;
            }

            set
            {
                txtDescription.Text = value;
            }
        }

        /// <summary>
        /// Write-only. Passing null clears the image, which the adapter relies on when no icon
        /// resource exists.
        /// </summary>
        public Drawable Image
        {
            set
            {
                imgIcon.SetImageDrawable(value);
            }
        }
    }
}
