/*
 * Holds the three views of one chapter list row, looked up once in the constructor, and exposes
 * them as properties. The adapter can then fill a recycled row without searching the view tree
 * again. Title and Description read and write the TextViews directly, with no separate copy kept.
 */
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace Gecko.FenraVel.Droid.Presentation.ViewHolders
{
    public class ChaptersListViewHolder : AbstractViewHolder
    {
        private readonly ImageView chapterIcon;
        private readonly TextView chapterTitle;
        private readonly TextView chapterDescription;

        public ChaptersListViewHolder(View view)
            : base(view)
        {
            // If the row layout lacks one of these ids, FindViewById returns null, and the
            // property that uses that view fails on first access.
            this.chapterIcon = view.FindViewById<ImageView>(Resource.Id.ChapterIcon);
            this.chapterTitle = view.FindViewById<TextView>(Resource.Id.ChapterTitle);
            this.chapterDescription = view.FindViewById<TextView>(Resource.Id.ChapterDescription);
        }

        public string Title
        {
            get
            {
                return this.chapterTitle.Text;
            }

            set
            {
                this.chapterTitle.Text = value;
            }
        }

        public string Description
        {
            get
            {
                return this.chapterDescription.Text;
            }

            set
            {
                this.chapterDescription.Text = value;
            }
        }

        /// <summary>
        /// Write-only; callers set the icon but never read it back.
        /// </summary>
        public Drawable Image
        {
            set
            {
                // Passing a null drawable clears the icon.
                this.chapterIcon.SetImageDrawable(value);
            }
        }
    }
}
