/*
 * Keeps one persistent scene object that maps the layer names in LayerNames to their indices. On
 * Awake it pushes a per-pair collision matrix into Unity's 3D and 2D physics. Awake resolves the
 * single instance through I, builds the Layer dictionary, and only then applies the matrix,
 * because setLayerCollision looks up every name through getLayerIndex. layerCollision and
 * layerCollision2D hold one row per LayerNames entry. Lookups by name or index read the Layer
 * dictionary, but getLayerMaskName asks Unity's own layer settings instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace oblera
{
    public class LayerManager : MonoBehaviour
    {

        private const int DefaultLayerLength = 8;

        private static LayerManager instance;

        [HideInInspector]
        public int LayerLength = DefaultLayerLength;

        [HideInInspector]
                public Dictionary<string, int> Layer;

        [HideInInspector]
        public string[] LayerNames = new string[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", ""
        };

        [HideInInspector]
        public LayerCollision[] layerCollision;

        [HideInInspector]
        public LayerCollision[] layerCollision2D;

        [HideInInspector]
        public bool LayerNameFoldOut;

        [HideInInspector]
        public int SelectIndex = 0;

        [HideInInspector]
        public bool LayerCollisionFoldOut;

        [HideInInspector]
        public bool LayerCollisionFoldOut2D;

        [HideInInspector]
        public bool IsCollisionInitialized;

        [SerializeField]
        private bool isUsePhysics = true;
        [SerializeField]
        private bool isUsePhysics2D = true;

        /// <summary>
        /// Lazily finds the first LayerManager in the scene and caches it; if none exists it logs
        /// an error and returns null, so callers must handle a null instance.
        /// </summary>
        public static LayerManager I
        {
            get
            {
                if (instance == null)
                {
                    instance = (LayerManager)FindObjectOfType(typeof(LayerManager));

                    if (instance == null)
                    {
                        Debug.LogError("LayerManager.cs I : LayerManager doesn't exist in Scene:" + Application.loadedLevelName + ".");
                    }
                }
                return instance;
            }
        }

        private void Awake()
        {
            // A second copy in a later scene sees the cached first instance here and removes its
            // own GameObject, keeping one manager alive across scene loads.
            if (this != I)
            {
                Debug.Log("LayerManager.cs Awake() : LayerManager is already instantiated.");
                Destroy(this.gameObject);
                return;
            }
            DontDestroyOnLoad(this.gameObject);

            // The dictionary must exist before setLayerCollision runs, since that method resolves
            // every name through it.
            setLayerDictionary();
            setLayerCollision();
        }

        private void setLayerDictionary()
        {
            Layer = new Dictionary<string, int>();
            try
            {
                for (int i = 0; i < LayerNames.Length; i++)
                {
                    // Unity has 32 layers (0 to 31); the throw ends the loop, so names after index
                    // 31 are never added.
                    if (i > 31)
                    {
                        throw new IndexOutOfRangeException();
                    }
                    else if (LayerNames[i] == string.Empty)
                    {
                        continue;
                    }
                    // A repeated name makes Dictionary.Add throw ArgumentException, which is
                    // caught below; that also stops the loop, leaving later names unmapped.
                    Layer.Add(LayerNames[i], i);
                }
            }
            catch (ArgumentException e)
            {
                Debug.LogError(e.Message);
            }
            catch (IndexOutOfRangeException e)
            {
                Debug.LogError(e.Message);
            }

        }

        private void setLayerCollision()
        {
            for (int i = 0; i < LayerNames.Length; i++)
            {
                //レイヤー名がなければcontinue
                if (LayerNames[i] == string.Empty)
                {
                    continue;
                }

                // j starts at i, so each unordered pair, including a layer with itself, is set
                // once; IgnoreLayerCollision applies to both directions.
                for (int j = i; j < LayerNames.Length; j++)
                {
                    if (LayerNames[j] == string.Empty)
                    {
                        continue;
                    }
                    if (isUsePhysics)
                    {
                        // The column index is mirrored: with 8 names, layer j = 0 reads
                        // targetLayer[7] and j = 7 reads targetLayer[0].
                        Physics.IgnoreLayerCollision(
                            getLayerIndex(LayerNames[i]),
                                getLayerIndex(LayerNames[j]),
                            layerCollision[i].targetLayer[LayerNames.Length - j - 1]);
                    }
                    if (isUsePhysics2D)
                    {
                        Physics2D.IgnoreLayerCollision(
                            getLayerIndex(LayerNames[i]),
                                getLayerIndex(LayerNames[j]),
                                layerCollision2D[i].targetLayer[LayerNames.Length - j - 1]);
                    }
                }

            }
        }

        public int getLayerIndex(string layerName)
        {
            // Returns -1 after logging when the name is not in the dictionary.
            if (Layer.ContainsKey(layerName))
            {
                return Layer[layerName];
            }
            else
            {
                Debug.LogError("LayerManager.cs getLayerIndex() : Not found " + layerName + " in layers.");
                return -1;
            }
        }

        public string getLayerName(int index)
        {
            if (Layer.ContainsValue(index))
            {
                // ContainsValue and FirstOrDefault each scan the whole map; the check above
                // guarantees FirstOrDefault finds a match.
                return Layer.FirstOrDefault(x => x.Value == index).Key;
            }
            else
            {
                Debug.LogError("LayerManager.cs getLayerName() : Layer dictionary does not contain value " + index + ".");
                return null;
            }
        }

        public string getLayerMaskName(string layerName)
        {
            // Resolves the name through the dictionary first, so a name missing from LayerNames is
            // logged there.
            return getLayerMaskName(getLayerIndex(layerName));
        }
        public string getLayerMaskName(int index)
        {
            // Reads Unity's project layer names, which need not match LayerNames; an unnamed layer
            // is returned as null instead of an empty string.
            string layerName = LayerMask.LayerToName(index);
            if (layerName == string.Empty)
            {
                return null;
            }
            return layerName;
        }

        public bool getIsUsePhysics()
        {
            return isUsePhysics;
        }

        public bool getIsUsePhysics2D()
        {
            return isUsePhysics2D;
        }

        [Serializable]
        public class LayerCollision
        {
            /// <summary>
            /// One flag per layer, in mirrored order (see layerCollision).
            /// </summary>
            public bool[] targetLayer;
        }
    }
}
