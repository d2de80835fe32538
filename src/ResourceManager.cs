using UnityEngine;

/// <summary>
/// Manages the spawning of resources per type.
/// </summary>
/// <remarks>
/// This class requires you to give all the resources a rarity so it may keep track of the spawnnig rate, and what has a certain chance to spawn.
/// </remarks>
public class ResourceManager : MonoBehaviour
{

    [Header("Resources"), Tooltip("Hold the resource data of each resource.")]
    [SerializeField] private Resource[] _resources;
    [Header("SpawnRate"), Tooltip("The rate at which resources spawn.")]
    [SerializeField] private float _tickRate = 1f;
    private float _timer;
    private float _maxRnd;

    [Header("SpawningVariables"),Tooltip("The object that will be the playable map.")]
    [SerializeField] private  GameObject _mapObj;
    [Tooltip("The transform that will hold all the resources that spawn in.")]
    [SerializeField] private Transform _parentTransform;
    public int maxItems;

	public void Update()
    {
        _timer -= Time.deltaTime;
        if(_timer > 0) return;
        _timer = _tickRate;
        CalculateRarity();
        // Integer Range gives 0 to 99, compared to cumulative thresholds that end at 100.
        float rnd = Random.Range(0, 100);
        for (int j = 0; j < _resources.Length; j++)
        {
            if (rnd < _resources[j].ActualRarity)
            {
                // At the cap, no spawn happens on this tick.
                if(_parentTransform.childCount >= maxItems) break;
                SpawnObject(_resources[j].ResourcePrefab);
                break;
            }
        }
    }

    /// <summary>
    /// Calculates the cumulative rarity based on the placement in a list.
    /// </summary>
    private void CalculateRarity()
    {
        _maxRnd = GetMaxRnd();
        for (int i = 0; i < _resources.Length; i++)
        {
            ref Resource resource = ref _resources[i];
            // Each entry gets its share, Rarity / total * 100, added to the previous one. Rarities
            // 1 and 3 give 25 and 100.
            resource.ActualRarity = 100 - (_maxRnd - _resources[i].Rarity) / _maxRnd * 100 + (i > 0 ? _resources[i-1].ActualRarity : 0);
        }
    }
    /// <summary>
    /// Gets the max RND
    /// </summary>
    /// <returns>The total RND.</returns>
    private float GetMaxRnd()
    {
        var total = 0f;
        foreach (var resource in _resources)
        {
            total += resource.Rarity;
        }
        return total;
    }

    /// <summary>
    /// Spawns an object on the maps location.
    /// </summary>
    /// <param name="resourceObj">The prefab that will be spawned.</param>
    /// <remarks>
    /// If it can find a collider on the mapObj, then it will spawn the object at a random x and z within its bounds.
    /// </remarks>
    private void SpawnObject(GameObject resourceObj)
    {
        // Spawns 2 units inside the map collider's x and z bounds, at y -0.5.
        if (_mapObj.TryGetComponent<Collider>(out Collider boxCol))
        {
            Bounds bounds = boxCol.bounds;
            Vector3 randomHit = new Vector3(Random.Range(bounds.min.x + 2, bounds.max.x - 2), -.5f, Random.Range(bounds.min.z + 2, bounds.max.z -2 ));

            if (Physics.BoxCast(new Vector3 (randomHit.x, 2, randomHit.z), new Vector3(.5f,.1f,.5f), Vector3.down, out RaycastHit hit))
            {
                // If an existing resource is below the spot, the timer is reset so another spot is
                // tried next frame.
                if(hit.transform.parent == _parentTransform)
                {
                    _timer = 0;
                    return;
                }

                GameObject g = Instantiate(resourceObj, randomHit, Quaternion.identity);
                g.transform.parent = _parentTransform;
            } else
            {
                GameObject g = Instantiate(resourceObj, randomHit, Quaternion.identity);
                g.transform.parent = _parentTransform;
            }

        }
        else
        {
            Debug.LogError($"{_mapObj} does not have a collider");
        }
    }  
}
