/*
 * Tracks how much of each resource the player holds, keyed by ResourceData asset, and announces
 * every change. Awake seeds the totals from StartCount for each asset under World_Resources. Its
 * early execution order lets scripts that wake later use the static helpers.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace JalroNex.Game.Resources
{
    [DefaultExecutionOrder(-9999)]
    public class ResourceManager : MonoBehaviour
    {
        private const string RESOURCES_DATA_FOLDER_PATH = "World_Resources";

        public static ResourceManager Instance { get; private set; }

        public Action<ResourceData, int> OnResourceChanged;

        public Dictionary<ResourceData, int> Resources;

        public TMP_SpriteAsset ResourcesTmpSprites;

        private void Awake()
        {
            // Lookups use the asset reference as the key, so a ResourceData not loaded from this
            // folder throws on access.
            Resources = new Dictionary<ResourceData, int>();
            ResourceData[] resourceDatas = UnityEngine.Resources.LoadAll<ResourceData>(RESOURCES_DATA_FOLDER_PATH);

            foreach (ResourceData resourceData in resourceDatas)
            {
                Resources.Add(resourceData, resourceData.StartCount);
            }

            Instance = this;
        }

        public static void AddResources(ResourceData ResourceData, int count)
        {
            // Totals are not clamped, so removing more than is held leaves a negative count.
            int resourceCount = Instance.Resources[ResourceData] + count;
            Instance.Resources[ResourceData] = resourceCount;
            // Listeners receive the amount changed, not the new total.
            Instance.OnResourceChanged?.Invoke(ResourceData, count);
        }

        public static void RemoveResources(ResourceData ResourceData, int count)
        {
            int resourceCount = Instance.Resources[ResourceData] - count;
            Instance.Resources[ResourceData] = resourceCount;
            // The amount passed is the count removed, as a positive number.
            Instance.OnResourceChanged?.Invoke(ResourceData, count);
        }

        public static int GetResourcesCount(ResourceData ResourceData)
        {
            return Instance.Resources[ResourceData];
        }
    }
}
