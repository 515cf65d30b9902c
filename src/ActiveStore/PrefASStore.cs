/*
 * Stores serializable objects in Unity PlayerPrefs, one JSON string per object under its
 * GetStoreKey, plus one integer count per type. Loading a list walks UIDs 0 to count - 1. For each
 * UID it builds a probe instance to compute the key and reads only keys that exist, so gaps left
 * by deletions are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace ActiveStore
{
    public class PrefASStore<T> : IASStore<T> where T : IASSerialize{

        public PrefASStore()
        {
        }

        public void Put (System.Collections.Generic.List<T> items)
        {
            // ToList iterates over a copy of the list.
            items.ToList ().ForEach (e => {
                Put (e);
            });
        }

        public void Get (ref System.Collections.Generic.List<T> items)
        {
            items.Clear ();
            int count = GetCount ();
            for (int i = 0; i < count; i++) {
                // T needs a public parameterless constructor. The probe exists only to compute the
                // key and receive the loaded object.
                T e = (T)Activator.CreateInstance (typeof(T));
                e.UID = i;
                string key = e.GetStoreKey ();
                bool hasKey = UnityEngine.PlayerPrefs.HasKey (key);
                if (hasKey == false) {
                    continue;
                }
                Get (ref e);
                items.Add (e);
            }
        }

        public void Put (T t)
        {
            // If serializing throws, the error is logged and nothing is written.
            try {
                string s = t.Serialize ();
                UnityEngine.PlayerPrefs.SetString (t.GetStoreKey (), s);
            } catch (Exception warn) {
                UnityEngine.Debug.Log (warn);
            }
        }

        public void Get (ref T t)
        {
            try {
                string uid = t.GetStoreKey ();
                string s = UnityEngine.PlayerPrefs.GetString (uid);
                // If reading or parsing throws, the exception is logged and t stays as it was.
                t = t.Deserialize<T> (s);
            } catch (Exception warn) {
                UnityEngine.Debug.Log (warn);
            }
        }

        public void SaveCount (int count)
        {
            UnityEngine.PlayerPrefs.SetInt (ASStoreUtils.GetStoreCountKey<T> (), count);
        }

        public int GetCount ()
        {
            // GetInt returns 0 when the count key is absent, so a type with no saved count loads
            // no items.
            return UnityEngine.PlayerPrefs.GetInt (ASStoreUtils.GetStoreCountKey<T> ());
        }

        public void DeleteCount ()
        {
            UnityEngine.PlayerPrefs.DeleteKey (ASStoreUtils.GetStoreCountKey<T> ());
        }

        public void Remove (T t)
        {
            UnityEngine.PlayerPrefs.DeleteKey (t.GetStoreKey ());
        }

        public void Remove (List<T> items)
        {
            items.ToList ().ForEach (e => {
                Remove (e);
            });
        }
    }
}
