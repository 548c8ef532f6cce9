// Stand-in for the EZ_Pooling object pool: Spawn reuses a despawned copy of that prefab or
// instantiates one; Despawn deactivates the copy and keeps it for reuse.
using System.Collections.Generic;
using UnityEngine;

namespace EZ_Pooling
{
    public static class EZ_PoolManager
    {
        static Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
        static Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

        public static Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation)
        {
            if (despawned.TryGetValue(prefab, out var free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0)
                {
                    var item = free[0];
                    free.RemoveAt(0);
                    item.position = position;
                    item.gameObject.SetActive(true);
                    return item;
                }
            }
            var copy = Object.Instantiate(prefab, position, rotation);
            prefabOf[copy] = prefab;
            return copy;
        }

        public static void Despawn(Transform item)
        {
            item.gameObject.SetActive(false);
            if (!prefabOf.TryGetValue(item, out var prefab)) return;
            if (!despawned.TryGetValue(prefab, out var free)) despawned[prefab] = free = new List<Transform>();
            if (!free.Contains(item)) free.Add(item);
        }
    }
}
