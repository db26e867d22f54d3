/*
 * An item comparable to other T values that also carries a settable integer Index.
 */
using System;
namespace ZalroVex {
    public interface IHeapItem<T> : IComparable<T> {
        int Index { get; set; }
    }
}
