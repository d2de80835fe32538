using UnityEngine;

public class SeaweedBehaviour : ResourceBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Seaweed does not move.
    /// </summary>
    protected override void Movement()
    {
    }
}
