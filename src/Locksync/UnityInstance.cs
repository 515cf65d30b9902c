/*
 * Lazily creates one UnityInstance component on a new GameObject the first time Instance is read,
 * and marks that object to survive scene loads.
 */
using UnityEngine;

namespace Locksync
{
    public class UnityInstance : MonoBehaviour
    {
        private static UnityInstance instance;

        public static UnityInstance Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject("UnityInstance").AddComponent<UnityInstance>();
                    DontDestroyOnLoad(instance.gameObject);
                }

                return instance;
            }
        }
    }
}
