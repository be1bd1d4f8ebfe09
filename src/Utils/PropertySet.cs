/*
 * Builds a new L and copies into it the value of each public instance property of T whose name
 * matches one of L's properties.
 */
using System.Reflection;

namespace SimUI
{
    public class PropertySets
    {
        public static L SetProperties<T, L>(T t) where L : new()
        {
            if (t == null)
            {
                return default(L);
            }

            var fi = typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            var fm = typeof(L).GetProperties(BindingFlags.Instance | BindingFlags.Public);
            // Returns default(L) rather than an empty object when the property counts differ or L
            // has none; equal counts do not guarantee equal names, and unmatched destination
            // properties keep their initial values.
            if (fi.Length != fm.Length || fm.Length == 0)
            {
                return default(L);
            }

            var l = new L();
            foreach (var dst in fm)
            {
                foreach (var src in fi)
                {
                    if (dst.Name == src.Name)
                    {
                        var value = src.GetValue(t, null);
                        dst.SetValue(l, value, null);
                    }
                }
            }
            return l;
        }
    }
}
