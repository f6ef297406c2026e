/*
 * Reads property values by name at run time. Discover keeps one TDWrapper per type in a concurrent
 * dictionary, and each wrapper holds that type's property descriptors, so later reads skip
 * TypeDescriptor.GetProperties.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;

namespace CodeEx.STypes
{
    public enum FormatType
    {
        None,
        Numeric
    }

    public class TDWrapper
    {
        private readonly PropertyDescriptorCollection _Props;
        public TDWrapper(Type t)
        {
            _Props = TypeDescriptor.GetProperties(t);
        }

        public object GetValue(string propName, object obj)
        {
            // A name that is not a property gives a null descriptor from the indexer, so this
            // throws NullReferenceException.
            return _Props[propName].GetValue(obj);
        }
    }

    public static class Discover
    {
        private static readonly ConcurrentDictionary<Type, TDWrapper> _Wrappers = new ConcurrentDictionary<Type, TDWrapper>();

        /// <summary>
        /// One wrapper per type, kept for the next call.
        /// </summary>
        public static TDWrapper GetWrapper(Type t)
        {
            // Under a race the factory may run twice, but only one wrapper is kept per type.
            return _Wrappers.GetOrAdd(t, x => new TDWrapper(x));
        }
    }
}
