using Android.Support.V7.Widget;
using Android.Views;

namespace Gecko.FenraVel.Droid.Presentation
{
    /// <summary>
    /// Base of the row holders; AbstractRecyclerAdapter makes them through this constructor.
    /// </summary>
    public abstract class AbstractViewHolder : RecyclerView.ViewHolder
    {
        protected AbstractViewHolder(View view)
            : base(view)
        {
        }
    }
}
