/*
 * Binds billing products to product rows, filling in the title and description and an icon found
 * by name among the app's drawable resources.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Gecko.FenraVel.Contracts.Models;

namespace Gecko.FenraVel.Droid.Presentation.Adapters
{
    public class ProductsAdapter : AbstractRecyclerAdapter<BillingProduct, ProductsViewHolder>
    {
        public ProductsAdapter(Context context, IEnumerable<BillingProduct> items, int resourceId)
            : base(context, items, resourceId)
        {
        }

        protected override void OnBindRecyclerViewHolder(ProductsViewHolder viewHolder, int position)
        {
            var item = Items[position];
            viewHolder.Title = item.Name;
            viewHolder.Description = item.Description;

            // GetIdentifier resolves the name at runtime and returns 0 when no drawable has that
            // name, so an Icon of "premium" needs a drawable named premium.
            var resource = Context.Resources.GetIdentifier(item.Icon, "drawable", Context.PackageName);
            if (resource == 0)
            {
                // Clears the icon explicitly, because a recycled holder could otherwise still show
                // the image of an earlier row.
                viewHolder.Image = null;
                return;
            }

            // The theme-aware GetDrawable overload is used from API 23, and the older overload
            // below that.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
            {
                viewHolder.Image = Context.Resources.GetDrawable(resource, Context.Theme);
            }
            else
            {
                viewHolder.Image = Context.Resources.GetDrawable(resource);
            }
        }
    }
}
