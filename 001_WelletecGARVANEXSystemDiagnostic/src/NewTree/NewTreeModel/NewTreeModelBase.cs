/*
 * A tree node that carries a name, value and section string, plus expanded, visible and difference
 * flags. Children sit in a private list that callers read through Count, the indexer and Children.
 * AddChild links each child back to its parent. GetChildrenByName searches the subtree for names
 * containing a substring, and ==, != and Equals compare nodes by their three strings.
 */
namespace Welletec.GARVANEX.SystemDiagnosticComparer.NewTree.NewTreeModel
{
    using System.Collections.Generic;

    public class NewTreeModelBase
    {
        private readonly List<NewTreeModelBase> _children;

        public string Name { get; private set; }
        public string Value { get; private set; }
        public string Section { get; private set; }
        public bool IsExpanded { get; private set;}
        public bool IsVisible { get; private set; }
        public bool HasDifferece { get; set; }

        public NewTreeModelBase Parent { get; private set; }

        public int Count => _children.Count;

        public IEnumerable<NewTreeModelBase> Children { get; }

        public NewTreeModelBase this[int index] => _children[index];

        public NewTreeModelBase(
            string rootName,
            string value,
            string section,
            bool isExpanded = true, 
            bool isVisible = true)
        {
            Name = rootName;
            Value = value;
            Section = section;
            IsExpanded = isExpanded;
            IsVisible = isVisible;
            _children = new List<NewTreeModelBase>();
            // Children is the same list instance as _children, so it reflects children added
            // later.
            Children = _children;
            Parent = null;
            HasDifferece = false;
        }
         
        public void AddChild(NewTreeModelBase child)
        {
            // Only the same node is skipped: a sibling equal by name, value and section (two
            // identical processors, two sessions of one user) is a child of its own.
            if (!_children.Exists(c => ReferenceEquals(c, child)))
            {
                _children.Add(child);
                child.Parent = this;
            }
        }

        public void AddChild(List<NewTreeModelBase> children)
        {
            foreach (var item in children)
                AddChild(item);
        }

        /// <summary>
        /// Only the back-link changes; the node is not added to that parent's list, so the parent's
        /// Count and searches won't include it.
        /// </summary>
        public void SetParent(NewTreeModelBase parent) => Parent = parent;
        /// <summary>
        /// List throws ArgumentOutOfRangeException if capacity is below the current Count.
        /// </summary>
        public void SetCapacityChild(int capacity) => _children.Capacity = capacity;

        public List<NewTreeModelBase> GetChildrenByName(string name)
        {
            var returnlist = new List<NewTreeModelBase>();
            // Ordinal, case-sensitive substring test, checking this node before its children. For
            // example, searching "CPU" from root "System" with a child "CPU 0" returns just that
            // child.
            if (Name.Contains(name)) returnlist.Add(this);
            foreach (var i in _children)
            {
                returnlist.AddRange(i.GetChildrenByName(name));
            }
            return returnlist;
        }

        public static bool operator ==(NewTreeModelBase o1, NewTreeModelBase o2)
        {
            // Two nulls are equal; one null is unequal, so the string checks never see null.
            if (o2 is null) return o1 is null;
            if (o1 is null) return o2 is null;
            if (o1.Name != o2.Name) return false;
            if (o1.Value != o2.Value) return false;
            if (o1.Section != o2.Section) return false;
            return true;
        }

        public static bool operator !=(NewTreeModelBase o1, NewTreeModelBase o2) => !(o1 == o2);

        /// <summary>
        /// A non-node obj casts to null, so Equals returns false.
        /// </summary>
        public override bool Equals(object obj) => this == obj as NewTreeModelBase;

        public override int GetHashCode() => base.GetHashCode();
    }
}
