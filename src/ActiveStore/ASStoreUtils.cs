/*
 * Builds PlayerPrefs keys from a type's simple name, so same-named types in different namespaces
 * share keys; examples are AS#Fuckee@2 and AS#Fuckee@count.
 */
namespace ActiveStore
{
    public static class ASStoreUtils
    {
        public static string GetStoreIdKey<T>(int i) where T : IASSerialize
        {
            string key = "AS#" + typeof(T).Name + "@" + i;
            return key;
        }

        public static string GetStoreCountKey<T>() where T : IASSerialize
        {
            string key = "AS#" + typeof(T).Name + "@count";
            return key;
        }

        public static string GetStoreNamesKey()
        {
            string key = "AS#StoreNames";
            return key;
        }
    }
}
