// Stand-in for Unity's Object: a name, Destroy, Instantiate and Unity's null rules.
namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // A destroyed object equals null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return o != null; }

        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object o)
        {
            if (o != null)
            {
                o.DestroyNow();
            }
        }

        internal virtual void DestroyNow() { destroyed = true; }

        // Only GameObjects are instantiated by the game.
        public static GameObject Instantiate(GameObject original)
        {
            return original.Copy();
        }
    }
}
