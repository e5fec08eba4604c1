/*
 * Generic RecyclerView adapter that copies the items into a list, inflates one layout resource per
 * row and builds each holder by reflection. The click handler attached at creation looks the item
 * up by the holder's current adapter position, so it reports the item the row shows now rather
 * than the one it showed at creation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;

namespace Gecko.FenraVel.Droid.Presentation.Adapters
{
    /// <summary>
    /// Inflates one row layout per item into a TViewHolder and raises OnItemClick when a row is
    /// tapped; subclasses only bind.
    /// </summary>
    public abstract class AbstractRecyclerAdapter<TItem, TViewHolder> : RecyclerView.Adapter
        where TViewHolder : AbstractViewHolder
    {
        private readonly int resourceId;

        protected AbstractRecyclerAdapter(Context context, IEnumerable<TItem> items, int resourceId)
        {
            this.Context = context;
            this.Items = items.ToList();
            this.resourceId = resourceId;
        }

        public event Action<View, TItem> OnItemClick;

        public Context Context { get; }

        public List<TItem> Items { get; }

        public override int ItemCount => this.Items.Count;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because the RecyclerView adds the row itself; the parent still
            // supplies the layout parameters.
            var view = LayoutInflater.From(this.Context).Inflate(this.resourceId, parent, false);
            // TViewHolder needs a public constructor that takes one View, or this throws at
            // runtime.
            var viewHolder = (TViewHolder)Activator.CreateInstance(typeof(TViewHolder), view);
            view.Click += (sender, e) => this.OnItemClick?.Invoke(view, this.Items[viewHolder.AdapterPosition]);

            return viewHolder;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            this.OnBindRecyclerViewHolder((TViewHolder)holder, position);
        }

        protected abstract void OnBindRecyclerViewHolder(TViewHolder viewHolder, int position);
    }
}
