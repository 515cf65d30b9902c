/*
 * Storage contract for keyed objects: put or get one item or a list, remove items, and save or
 * read a count that bounds list loading.
 */
using System.Collections.Generic;

namespace ActiveStore
{
    public interface IASStore<T> where T : IASSerialize
    {

        void Put(T t);

        void Get(ref T t);

        void Put(List<T> items);

        void Get(ref List<T> items);

        void Remove(T t);

        void Remove(List<T> items);

        void SaveCount(int count);

        int GetCount();
    }
}
