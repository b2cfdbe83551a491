// Stands in for Infragistics.Win.UltraWinSchedule's owners: the people or rooms whose appointments the day view shows side by side.
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Win.UltraWinSchedule
{
    public class Owner
    {
        private bool _visible = true;
        private readonly UltraCalendarInfo _info;

        internal Owner(UltraCalendarInfo info, string key, string name)
        {
            _info = info;
            Key = key;
            Name = name;
        }

        public string Key { get; private set; }
        public string Name { get; set; }
        public object Tag { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; _info.OnChanged(); }
        }

        public override string ToString() { return Name; }
    }

    /// <summary>
    /// The unassigned owner at index 0 (Clear keeps it), then the owners in the order they were added.
    /// </summary>
    public class OwnersCollection : IEnumerable<Owner>
    {
        private readonly List<Owner> _items = new List<Owner>();
        private readonly UltraCalendarInfo _info;

        internal OwnersCollection(UltraCalendarInfo info)
        {
            _info = info;
            UnassignedOwner = new Owner(info, string.Empty, "(Unassigned)");
            _items.Add(UnassignedOwner);
        }

        public Owner UnassignedOwner { get; private set; }

        public int Count { get { return _items.Count; } }

        public Owner this[int index] { get { return _items[index]; } }

        /// <summary>
        /// Null when no owner has the key.
        /// </summary>
        public Owner this[string key] { get { return _items.Find(o => o.Key == key); } }

        public bool Exists(string key) { return this[key] != null; }

        public Owner Add(string key, string name)
        {
            Owner owner = new Owner(_info, key, name);
            _items.Add(owner);
            _info.OnChanged();
            return owner;
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            _info.OnChanged();
        }

        public void Clear()
        {
            _items.RemoveRange(1, _items.Count - 1);
            _info.OnChanged();
        }

        public IEnumerator<Owner> GetEnumerator() { return _items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
