/*
 * Serializable resource entry pairing a prefab with an inspector rarity limited to 0.1–100 and a
 * separate actual rarity, plus three resource kinds.
 */
using UnityEngine;

[System.Serializable]
public struct Resource
{
    [Tooltip("The prefab of the resource.")]
    public GameObject ResourcePrefab;
    [Tooltip("The rarity of the resource.")]
    [Header("Rarity variables")]
    [Range(0.1f, 100)]
    public float Rarity;
    [Tooltip("The actual rarity of a resource.")]
    public float ActualRarity;
}


[Tooltip("Each possible type of resource.")]
public enum ResourceType
{
    Fish = 0, Shrimp = 1, Seaweed = 2
}
