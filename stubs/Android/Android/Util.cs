// Stand-in for Android.Util of Mono.Android.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Util
{
    [Register("android/util/AttributeSet", "", "")]
    public interface IAttributeSet : IJavaObject
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);
        string GetAttributeValue(string namespaceUri, string name);
    }

    [Register("android/util/SparseArray", DoNotGenerateAcw = true)]
    public class SparseArray : Java.Lang.Object
    {
        readonly SortedDictionary<int, Java.Lang.Object> _items = new SortedDictionary<int, Java.Lang.Object>();

        public SparseArray() { }
        protected SparseArray(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }

        public int Size() => _items.Count;
        public Java.Lang.Object Get(int key) => _items.TryGetValue(key, out var value) ? value : null;
        public void Put(int key, Java.Lang.Object value) => _items[key] = value;
    }
}
