/*
 * Picks the next UID for T: 0 when the repository is empty, otherwise the highest UID plus one
 * (UIDs 0 and 2 give 3).
 */
using System.Linq;

namespace ActiveStore
{
    public static class ASRepositoryUtils
    {
        public static int GenId<T>() where T : IASModel
        {
            int id = ASRepository<T>.Get().Count == 0 ? 0 : (ASRepository<T>.Get().Select(e => e.UID).Max() + 1);
            return id;
        }
    }
}
