/*
 * Binds list items into recycled chapter rows: title and description are copied as they are, and
 * the item's Icon string is looked up by name as a drawable in the app's own package. The drawable
 * is then loaded with the overload that matches the device's platform level.
 */
using Android.Content;
using Android.OS;
using Gecko.FenraVel.Droid.Presentation.ViewHolders;
using System.Collections.Generic;

namespace Gecko.FenraVel.Droid.Presentation.Adapters
{
    public class ChaptersListAdapter : AbstractRecyclerAdapter<ChapterListItem, ChaptersListViewHolder>
    {
        public ChaptersListAdapter(Context context, IEnumerable<ChapterListItem> items, int resourceId)
            : base(context, items, resourceId)
        {
        }

        /// <summary>
        /// Binds text first so a row still shows its title and description when the icon lookup
        /// fails.
        /// </summary>
        protected override void OnBindRecyclerViewHolder(ChaptersListViewHolder viewHolder, int position)
        {
            var item = this.Items[position];

            viewHolder.Title = item.Title;
            viewHolder.Description = item.Description;

            var resourceName = item.Icon;
            // GetIdentifier returns 0 when this package has no drawable with that name, such as a
            // misspelled or empty icon name.
            var resourceIdentifier = this.Context.Resources.GetIdentifier(resourceName, "drawable", this.Context.PackageName);

            //Nothing Found, Clear The Recycled Icon
            if (resourceIdentifier == 0)
            {
                viewHolder.Image = null;
                return;
            }

            //Version 23 and Above
            if (Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                // The theme argument lets theme attributes inside the drawable resolve; the older
                // overload has no such parameter.
                viewHolder.Image = this.Context.Resources.GetDrawable(resourceIdentifier, this.Context.Theme);
            }
            else
            {
                viewHolder.Image = this.Context.Resources.GetDrawable(resourceIdentifier);
            }
        }
    }
}
