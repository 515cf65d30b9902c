/*
 * Contract for an enumerable set of models that can reload itself from storage.
 */
using System.Collections.Generic;

namespace ActiveStore
{
    public interface IASRepository<T> : IEnumerable<T> where T : IASModel
    {
        void Pull();
    }
}
