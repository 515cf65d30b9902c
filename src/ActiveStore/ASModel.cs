/*
 * Models save themselves into two places: a per-type in-memory repository and Unity PlayerPrefs.
 * Each PlayerPrefs key is built from the type name and UID, and a per-type count key tells the
 * store how far to scan when reloading. New UIDs come from the repository's current contents, so
 * the repository should be pulled from PlayerPrefs before new models are saved, or fresh UIDs can
 * reuse stored keys. ActiveStorer and the non-generic ASRepository use reflection to reload every
 * concrete model type without naming it at compile time.
 */
using System;
using System.Linq;
using Json.Doodle;

namespace ActiveStore
{
    /// <summary>
    /// Base class for a model whose type argument is its own type. Each instance owns a
    /// PrefASStore, while the item list is shared through the static Repository for T.
    /// </summary>
    public abstract class ASModel<T> : IASModel, IASSerialize where T : IASModel
    {
        public ASModel()
        {
            store = new PrefASStore<T>();
        }

        public int UID
        {
            get { return uid; }
            set { uid = value; }
        }

        /// <summary>
        /// Throws a plain Exception when T is abstract; otherwise returns the lazily created
        /// repository singleton for T.
        /// </summary>
        public static ASRepository<T> Repository { 
            get { 
                if(typeof(T).IsAbstract){
                    throw new Exception();
                }
                return ASRepository<T>.Get();
            }
        }
        private IASStore<T> store;
        /// <summary>
        /// -1 marks a model that has never been saved. Save treats any negative UID as new, and
        /// Pull checks only for -1.
        /// </summary>
        private int uid = -1;

        private T self()
        {
            // Convert.ChangeType hands back this object typed as T and throws when the instance
            // cannot be converted to T.
            return (T) Convert.ChangeType(this,typeof(T));
        }

        /// <summary>
        /// Removes the model from the repository and its key from PlayerPrefs, then rewrites the
        /// count from the remaining items. With UIDs 0, 1 and 2, deleting 2 stores count 2, while
        /// deleting 1 stores 3. The instance keeps its UID, so a later Save appends it again under
        /// the same key.
        /// </summary>
        public void Delete()
        {
            T t = self();
            Repository.Remove(t);
            store.Remove(t);
            store.SaveCount(ASRepositoryUtils.GenId<T>());
        }

        public void Save()
        {
            T t = self();
            if (UID < 0) //Init
            {
                // GenId runs before Add, so in an empty repository the first model gets UID 0 and
                // the second gets 1.
                UID = ASRepositoryUtils.GenId<T>();
                Repository.Add(t);
            }
            else
            {
                // If no entry has this UID, for example after Delete removed it, the model is
                // appended. Otherwise the entry with the same UID is replaced by this instance.
                T old = Repository.Where(e => e.UID == UID).FirstOrDefault();
                // IndexOf runs on a copy, but the position it finds matches the live list, which
                // the indexer then writes into.
                int index = Repository.ToList().IndexOf(old);
                if (index < 0)
                {
                    Repository.Add(t);
                }
                else
                {
                    Repository[index] = t;
                }
            }
            // SaveCount runs after the repository update, so GenId already counts this model and
            // the stored count is at least UID + 1.
            store.Put(t);
            store.SaveCount(ASRepositoryUtils.GenId<T>());
        }

        public void Pull()
        {
            // A model that was never saved has no key to read, so nothing is loaded.
            if (uid == -1) {
                return;
            }
            T t = self();
            // Get hands back a new deserialized object, whose stored properties are copied onto
            // this instance.
            store.Get(ref t);
            // Only public instance properties with setters are copied, UID included. If Get logged
            // a failure, t is still this instance and the copy changes nothing.
            foreach (var p in typeof(T).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
                if (p.CanWrite) p.SetValue(this, p.GetValue(t, null), null);
        }
    
        public override string ToString ()
        {
            return string.Format ("[ID={0}]",UID);
        }

        /// <summary>
        /// The key combines T's simple name and the UID, for example AS#Fuckee@3.
        /// </summary>
        public string GetStoreKey(){
            return ASStoreUtils.GetStoreIdKey<T>(UID);
        }

        /// <summary>
        /// PrefASStore.Put stores this JSON text as the value under GetStoreKey.
        /// </summary>
        public string Serialize()
        {
            return JsonConverter.Serialize(this);
        }

        /// <summary>
        /// Leaves this instance untouched and returns a new object parsed from s; PrefASStore.Get
        /// assigns that object back through its ref parameter.
        /// </summary>
        public T0 Deserialize<T0>(string s){
            T0 t = JsonConverter.Deserialize<T0>(s);
            return t;
        }
    }

    /// <summary>
    /// Reaches ASRepository&lt;T&gt; for a Type that is known only at run time.
    /// </summary>
    public class ASRepository{
        public static void Pull(Type type){
            Type method = typeof (ASRepository<>);
            Type[] param = {type};
            // MakeGenericType throws if type does not meet the IASModel constraint.
            Type specific = method.MakeGenericType(param);
            // PullRepository is looked up by name, so renaming it breaks this call only at run
            // time.
            var pullMethod = specific.GetMethod("PullRepository", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            pullMethod.Invoke(null,null);
        }
        public static System.Collections.IEnumerable GetInternalValue(Type type){
            Type method = typeof (ASRepository<>);
            Type[] param = {type};
            Type specific = method.MakeGenericType(param);
            var m = specific.GetMethod("GetInternalValue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
            // Returns the repository's live List<T>, seen as an untyped IEnumerable.
            var o = m.Invoke(null,null);
            var l = o as System.Collections.IEnumerable;
            return l;
        }
    }

    /// <summary>
    /// Holds the in-memory list of models for one T, reached through the static Get singleton.
    /// </summary>
    public class ASRepository<T> : System.Collections.IEnumerable, IASRepository<T> where T : IASModel {

        //Static
        private static ASRepository<T> sInstance = null;
        /// <summary>
        /// Static, so shared by every instance for T; each constructor call replaces it.
        /// </summary>
        private static IASStore<T> store;
        
        //Repository
        private System.Collections.Generic.List<T> items;
        
        public ASRepository ()
        {
            store = new PrefASStore<T>();
            items = new System.Collections.Generic.List<T>();
        }
        
        #region IEnumerable implementation
        
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator ()
        {
            return GetEnumerator();
        }
        
        #endregion

        /// <summary>
        /// Creates the instance on the first call and returns the same one afterwards. Statics
        /// belong to each closed generic type, so every model type has its own singleton.
        /// </summary>
        public static ASRepository<T> Get(){
            if(sInstance == null){
                sInstance = new ASRepository<T>();
            }
            return sInstance;
        }

        /// <summary>
        /// The index is a position in the list, not a UID.
        /// </summary>
        public T this[int index]  // indexer declaration
        {
            get { return items[index]; }
            set { items[index] = value; }
        } 

        /// <summary>
        /// Returns the list itself rather than a copy, so callers see later changes and Pull
        /// results.
        /// </summary>
        public static System.Collections.Generic.List<T> GetInternalValue(){
            return Get().items;
        }
        
        #region IEnumerable<T> implementation
        
        public System.Collections.Generic.IEnumerator<T> GetEnumerator ()
        {
            return items.GetEnumerator();
        }
        
        #endregion
        
        public void Add (T item)
        {
            items.Add(item);
        }
        
        public void Clear ()
        {
            items.Clear();
        }
        
        public bool Contains (T item)
        {
            return items.Contains(item);
        }
        
        public void CopyTo (T[] array, int arrayIndex)
        {
            items.CopyTo(array,arrayIndex);
        }
        
        public void Insert (int index, T item)
        {
            items.Insert(index,item);
        }
        
        public int Count { 
            get { 
                return items.Count;
            }
        }
        
        public bool Remove (T item)
        {
            return items.Remove(item);
        }

        /// <summary>
        /// PrefASStore clears and refills this same list object, so references obtained from
        /// GetInternalValue stay current.
        /// </summary>
        public void Pull(){
            store.Get(ref items);
        }
        
        /// <summary>
        /// Static wrapper that ASRepository.Pull invokes by reflection.
        /// </summary>
        public static void PullRepository(){
            Get().Pull();
        }
    }

    public class ActiveStorer
    {

        /// <summary>
        /// Reloads, from PlayerPrefs, the repository of every concrete IASModel type found in the
        /// loaded assemblies.
        /// </summary>
        public static void Pull(){
            TypeUtils.FindDerivedTypes<IASModel>().ForEach(e => {
                ASRepository.Pull(e);
            });
        }

        public static void ClearStore(){
            // Deletes every PlayerPrefs key, including keys this store never wrote. In-memory
            // repositories keep their items.
            UnityEngine.PlayerPrefs.DeleteAll();
        }
    }
}
