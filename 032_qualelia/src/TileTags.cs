using System.Runtime.CompilerServices;

/// <summary>
/// The tag of a tile of the tile panel (lorderel.iomaa): the object the tile stands for (the
/// instance manager iomyo's tiles carry their Codesys request instance, a CCodReqInstanceInfo);
/// null: none. The selected tile's tag is read through the panel's selection (iomaa.Entries).
/// </summary>
internal static class TileTags
{
    static readonly ConditionalWeakTable<lorderel.iomaa.q, object> tags = new ConditionalWeakTable<lorderel.iomaa.q, object>();

    extension(lorderel.iomaa.q tile)
    {
        public object Tag
        {
            get { return tags.TryGetValue(tile, out object tag) ? tag : null; }
            set
            {
                tags.Remove(tile);
                if (value != null)
                    tags.Add(tile, value);
            }
        }
    }

    extension(lorderel.iomaa.Entries selection)
    {
        /// <summary>The selected tile's tag (null: no tile selected).</summary>
        public object Tag
        {
            get
            {
                lorderel.iomaa.q tile = selection;
                return tile == null ? null : tile.Tag;
            }
        }
    }
}
