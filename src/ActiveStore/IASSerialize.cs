/*
 * Contract for an object stored under a key: it can produce the key, serialize itself and parse
 * copies, and it carries a UID.
 */
namespace ActiveStore
{
    public interface IASSerialize
    {
        string GetStoreKey();
        string Serialize();
        T Deserialize<T> (string s);

        //Never use IASModel.UID = 1;
        int UID{ get; set;}
    }
}
