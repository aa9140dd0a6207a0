// Stand-in for Unity's LayerMask (UnityEngine): a layer bit mask, and layer names given indices as they are first asked for.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        public int value;

        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        private static int nextUserLayer = 8;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (layers)
            {
                if (layers.TryGetValue(layerName, out int layer))
                {
                    return layer;
                }
                // This stub gives an unknown name the next free index from 8 up, while Unity
                // returns -1 for any layer name not defined in the project.
                if (nextUserLayer > 31)
                {
                    return -1;
                }
                layers[layerName] = nextUserLayer;
                return nextUserLayer++;
            }
        }
    }
}
