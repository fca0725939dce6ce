/*
 * Reuses GameObjects per prefab name. GetPooledObject and GetPooledParticle pop a stored instance
 * or create one through the injected PrefabFactory and tag it with a PoolMember. Returning an
 * object sends it through that member back to ReturnPooledObject(prefabName, ...), which
 * deactivates it, parents it under the pool and pushes it. Particle instances get the
 * ReturnParticleToPool subclass, which returns itself once its system has stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class ObjectPool : MonoBehaviour
    {
        [Inject]
        private PrefabFactory prefabFactory;

        readonly Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();

        /// <summary>
        /// Pools are keyed by prefab name alone, so equal names from different asset bundles share
        /// one stack; a stack is created on first use.
        /// </summary>
        private Stack<GameObject> GetPool(string prefabName)
        {
            Stack<GameObject> pool;
            pools.TryGetValue(prefabName, out pool);
            if (pool == null)
            {
                pool = new Stack<GameObject>();
                pools.Add(prefabName, pool);
            }
            return pool;
        }

        public GameObject GetPooledParticle(string assetbundleName, string prefabName)
        {
            return GetPooledObjectInternal<ReturnParticleToPool>(assetbundleName, prefabName);
        }

        public GameObject GetPooledObject(string assetbundleName, string prefabName)
        {
            return GetPooledObjectInternal<PoolMember>(assetbundleName, prefabName);
        }

        private GameObject GetPooledObjectInternal<T>(string assetbundleName, string prefabName) where T : PoolMember
        {
            Stack<GameObject> pool = GetPool(prefabName);
            GameObject retVal;
            if (pool.Count == 0)
            {
                retVal = prefabFactory.Create(assetbundleName, prefabName);
                // The added component records this pool and the key, which is what lets the object
                // find its way back later.
                retVal.AddComponent<T>().Init(this, prefabName);
            }
            else
            {
                retVal = pool.Pop();
            }

            retVal.SetActive(true);
            return retVal;
        }

        public void ReturnPooledObject(GameObject objectToReturn)
        {
            if (objectToReturn == null)
            {
                return;
            }

            // The PoolMember is searched on the object and its children, inactive ones included;
            // an object without one is left untouched.
            PoolMember member = objectToReturn.GetComponentInChildren<PoolMember>(true);
            if (member != null)
            {
                member.ReturnToPool();
            }
        }

        /// <summary>
        /// Deactivates the object and puts it back into the pool of the given prefab
        /// </summary>
        /// <param name="prefabName"></param>
        /// <param name="objectToReturn"></param>
        public void ReturnPooledObject(string prefabName, GameObject objectToReturn)
        {
            if (this.transform == null)
            {
                return;
            }

            if (objectToReturn == null || objectToReturn.transform == null)
            {
                return;
            }

            objectToReturn.SetActive(false);
            // false keeps the local position, rotation and scale rather than the world ones while
            // reparenting under the pool.
            objectToReturn.transform.SetParent(this.transform, false);

            Stack<GameObject> pool = GetPool(prefabName);
            pool.Push(objectToReturn);
        }

        /// <summary>
        /// Return all childrens recurively
        /// </summary>
        /// <param name="container"></param>
        public void ReturnAllPooledClildren(GameObject container)
        {
            if (container == null)
            {
                return;
            }

            // The container's own PoolMember, if any, is returned too.
            PoolMember[] poolMembers = container.GetComponentsInChildren<PoolMember>(true);
            foreach (PoolMember member in poolMembers)
            {
                member.ReturnToPool();
            }
        }
    }

    public class PoolMember : MonoBehaviour
    {
        private ObjectPool objectPool;
        private string prefabName;

        public void Init(ObjectPool objectPool, string prefabName)
        {
            this.objectPool = objectPool;
            this.prefabName = prefabName;
        }

        public void ReturnToPool()
        {
            objectPool.ReturnPooledObject(prefabName, gameObject);
        }
    }

    public class ReturnParticleToPool : PoolMember
    {
        private ParticleSystem particles;

        private void OnEnable()
        {
            if (particles == null)
            {
                particles = GetComponent<ParticleSystem>();
            }

            if (particles != null)
            {
                // The check waits half a second before its first test, so even when OnEnable fires
                // during AddComponent, Init has set the pool before ReturnToPool can run.
                StartCoroutine(CheckIfAlive());
            }
        }

        private System.Collections.IEnumerator CheckIfAlive()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                // IsAlive(false) looks at this system only, not child systems; once it is dead the
                // polling stops and the object goes back to the pool.
                if (!particles.IsAlive(false))
                {
                    StopAllCoroutines();
                    ReturnToPool();
                }
            }
        }
    }
}
