using UnityEngine;
using UnityEngine.InputSystem;
// THIS CLASS IS FOR HOLDING ALL DATA FROM THE BULLET OR BUBBLE THAT THE PLAYER SHOOTS OUT OF THE BUBBLE WAND.

public class BulletScript : MonoBehaviour
{
    public float bulletSpeed;
    public Vector3 direction;
    public GameObject filledBubblePrefab;
    private void Start()
    {
    }

    /// <summary>
    /// Moves kinematically every physics step, so the bubble keeps a constant speed along direction
    /// whatever it hits.
    /// </summary>
    void FixedUpdate()
    {
        //Moves the bullet based on the direction that gets instanciated and serialized.
        GetComponent<Rigidbody>().MovePosition(transform.position + direction * bulletSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "wall")
        {
            //Destroys this gameobject if it hits a wall. 
            Destroy(this.gameObject);
        }
        // A resource hit replaces this bubble with a filled bubble holding that resource, tinted
        // with this bubble's team material.
        if (other.tag == "resource")
        {   
            //Instantiates a bubble filled with a resource if the Bullet hits a gameObject with "Resource".
            GameObject bubble = Instantiate(filledBubblePrefab, transform.position, Quaternion.identity);
            bubble.GetComponent<FilledBubbleScript>().addIngeredient(other.GetComponent<ResourceBehaviour>().resourceType);
            bubble.GetComponent<FilledBubbleScript>().creationtime = Time.time;
            bubble.GetComponent<Renderer>().material = GetComponentInChildren<Renderer>().material;
            SoundManager.Instance.PlayHitResourceSound();
            Destroy(other.gameObject);
            Destroy(this.gameObject);
        }

        // Any trigger contact destroys the bubble, even one that is neither a wall nor a resource.
        Destroy(this.gameObject);
    }
}
