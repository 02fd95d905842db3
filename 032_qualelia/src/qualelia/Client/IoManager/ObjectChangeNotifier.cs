using System;

namespace qualelia.Client.IoManager
{
    /// <summary>Tells the listeners (the tree, the open pages) that an object of the I/O configuration was changed in a page.</summary>
    public static class ObjectChangeNotifier
    {
        public static event Action<object> Changed;

        public static void ObjectChanged(object changedObject)
        {
            Changed?.Invoke(changedObject);
        }
    }
}
