using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
/*This class is used for all of the data and behaviour that a filled bubble has.
 * This includes properties such as:
 * - Death behaviour
 * - Moving behaviour
 * - Changing Data to a prefab if sucked into a wand
 * - Merging if other bubbles colide into each other
 *
 * This class is used for both the bubble shot out of the wand by players and the bubbles spawned in for the players to pickup.
 *
 * To use this class you first need to instantiate it then use the `addIngredient` method to add ingredients to the bubble (max 3) that will be manifested into the corresponding sprite.
 *
 */
public class FilledBubbleScript : MonoBehaviour

{
    public List<GameObject> possibleIngeredients = new List<GameObject>();
    public List<GameObject> ingeredients = new List<GameObject>();
    public List<ResourceType> resourcesInBubble = new List<ResourceType>();

    // Different meshes that are stored within the prefab the script is attached to.
    public GameObject solo;
    public GameObject[] duo;
    public GameObject[] tripple;
    public float creationtime;
    public Material transparantMaterial;

    // Variables that take care of the movement.
    private Vector3 _moveDirection;
    public float Speed;
    public bool moving;
    public bool pickupProtection;

    //Gameobject that holds the prefab, used to spawn the bubbles when splitting.
    public GameObject filledBubblePrefab;

    private void Start()
    {
        // Sets the object to it's correct variables for the moving, picking up and spawn in position once it has been instantiated.
        GetComponent<Rigidbody>().isKinematic = false;
        // Re-arms movement and collision, since a held bubble is left kinematic, still and with
        // its collider off.
        GetComponent<FilledBubbleScript>().moving = true;
        GetComponent<Collider>().enabled = true;
        // Keeps every bubble on the y = 0 plane so merges and pickups happen in one layer of
        // height.
        transform.position = new Vector3(transform.position.x, 0, transform.position.z);

        //Makes the movement of the bubble random
        _moveDirection = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0, UnityEngine.Random.Range(-1f, 1f)).normalized;

        //If the bubble was split off, keeps it on the protected layer for a little while.
        if (this.gameObject.layer == 11)
        {
            StartCoroutine(GhostTime());
        }
        
    }

    //A method that sets the bubbles layer to default after the protection timer ran out.
    private IEnumerator GhostTime()
    {
        yield return new WaitForSeconds(1f);
        // Layer 10 is the layer that both the merge check and player pickup look for.
        this.gameObject.layer = 10;
    }

    //Method to move the bubble in a direction based on the parameters. This method gets used when the wand shoots.
    public void ShootInDirection(Vector3 dir, float pretectionTime)
    {
        _moveDirection = dir;
    }

    //Moves the bubble in a direction stored in the script.
    void FixedUpdate()
    {
        if (moving)
        {
            GetComponent<Rigidbody>().MovePosition(transform.position + _moveDirection * Speed * Time.deltaTime);
        }
        
    }

    //The method that fires whenever a bubble collides into another bubble. Uses collision layers to determine wether the other bubbles should merge or give it's own resources to the bubble that is being shot.
    private void OnCollisionEnter(Collision collision)
    {
        // Only layer 10 bubbles merge; anything else, including walls and protected bubbles,
        // bounces this one off.
        if (collision.gameObject.layer == 10)
        {
            // Adds the ingredients if it hits a bubble thats in the default layer and merges the other bubble into this one.
            if (creationtime > collision.gameObject.GetComponent<FilledBubbleScript>().creationtime)
            {
                collision.gameObject.GetComponent<FilledBubbleScript>().resourcesInBubble.ForEach(resourceType =>
                {
                    addIngeredient(resourceType);
                });
                Destroy(collision.gameObject);
                SoundManager.Instance.PlayMergeSound();
            }
            
        }
        else
        {
            // Sets the moving direction to a reflecteddirection of the contact normal if this object doesnt hit a bubble.
            _moveDirection = Vector3.Reflect(_moveDirection, collision.contacts[0].normal).normalized;
        }
        
    }

    //Simple Method that links enumerator to resource type.
    private GameObject GOFromType(ResourceType type)
    {
        // First() throws if no entry in possibleIngeredients has this type, so every ResourceType
        // must be listed there.
        return possibleIngeredients.Where(x => x.GetComponent<ResourceBehaviour>().resourceType == type).First();
    }

    // Method that adds the gameObject corresponding to the type that gets recieved by this method, then fills the bubble meshes and renders them accordingly.
    public void addIngeredient(ResourceType newIng)
    {
        //Adds the resources to the correct lists
        resourcesInBubble.Add(newIng);
        ingeredients.Add(GOFromType(newIng));

        //Turns of all the renderers.
        solo.GetComponent<SpriteRenderer>().enabled = false;
        duo[0].GetComponent<SpriteRenderer>().enabled = false; duo[1].GetComponent<SpriteRenderer>().enabled = false ;
        tripple[0].GetComponent<SpriteRenderer>().enabled = false; tripple[1].GetComponent<SpriteRenderer>().enabled = false; tripple[2].GetComponent<SpriteRenderer>().enabled = false ;

        //Enables the renderers accordingly to the amounts of ingredients in the resourceInBubble list with the correct sprite.
        switch (resourcesInBubble.Count)
        {
            case 1:
                solo.GetComponent<SpriteRenderer>().sprite = GOFromType(resourcesInBubble[0]).GetComponentInChildren<SpriteRenderer>().sprite;
                solo.GetComponent<SpriteRenderer>().enabled = true;
                break;
            case 2:
                // Bubble scale grows with content: 1 ingredient keeps its scale, 2 gives 1.5, 3
                // gives 2.
                transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
                duo[0].GetComponent<SpriteRenderer>().sprite = GOFromType(resourcesInBubble[0]).GetComponentInChildren<SpriteRenderer>().sprite;
                duo[1].GetComponent<SpriteRenderer>().sprite = GOFromType(resourcesInBubble[1]).GetComponentInChildren<SpriteRenderer>().sprite;
                
                duo[0].GetComponent<SpriteRenderer>().enabled = true;
                duo[1].GetComponent<SpriteRenderer>().enabled = true;
                break;
            case 3:
                transform.localScale = new Vector3(2f, 2f, 2f);
                tripple[0].GetComponent<SpriteRenderer>().sprite = GOFromType(resourcesInBubble[0]).GetComponentInChildren<SpriteRenderer>().sprite;
                tripple[1].GetComponent<SpriteRenderer>().sprite = GOFromType(resourcesInBubble[1]).GetComponentInChildren<SpriteRenderer>().sprite;
                tripple[2].GetComponent<SpriteRenderer>().sprite = GOFromType(resourcesInBubble[2]).GetComponentInChildren<SpriteRenderer>().sprite;

                tripple[0].GetComponent<SpriteRenderer>().enabled = true;
                tripple[1].GetComponent<SpriteRenderer>().enabled = true;
                tripple[2].GetComponent<SpriteRenderer>().enabled = true;
                break;
            // Splits the bubble into new bubbles if it gets more than three ingredients.
            case >= 4:
                SoundManager.Instance.PlayBubblePopSound();
                SplitBubble();
                break;

        }
    }

    //Small simple method to destroy this object if its FilledBubbleScript component is disabled.
    public void KillIfDisabled()
    {
        if (!this.GetComponent<FilledBubbleScript>().enabled)
        {
            Destroy(this.gameObject);
        }
    }

    //The method that takes care of the bubble splitting behaviour, spawns a bubble for every ingredient in the ResourcesInBubble.
    public void SplitBubble()
    {
        // Protected layer so the new bubbles do not merge straight back into this one before it is
        // destroyed.
        this.gameObject.layer = 11;
        // Past four, the first four have split off already, so only the newest ingredient spawns.
        for (int i = resourcesInBubble.Count > 4 ? resourcesInBubble.Count - 1 : 0; i < resourcesInBubble.Count; i++)
        {
            //Spawns bubbles at the middle of the object for this bubble and resets their ingredients and scale.
            GameObject temp = Instantiate(filledBubblePrefab, transform.position, Quaternion.identity);
            // Clears the lists in case the prefab comes with ingredients, so each split bubble
            // holds exactly one.
            temp.GetComponent<FilledBubbleScript>().ingeredients.Clear();
            temp.GetComponent<FilledBubbleScript>().resourcesInBubble.Clear();
            temp.transform.localScale = Vector3.one;
            temp.GetComponent<FilledBubbleScript>().addIngeredient(resourcesInBubble[i]);

            //Sets data to prevent duplication during the instantiating process.
            temp.GetComponent<FilledBubbleScript>().creationtime = Time.time + i;
            temp.GetComponent<Renderer>().material = GetComponentInChildren<Renderer>().material;
            temp.GetComponent<FilledBubbleScript>().KillIfDisabled();
            // The new bubbles start on layer 11, so their Start runs GhostTime and they stay
            // protected for one second.
            temp.layer = 11;
        }
        Destroy(gameObject);


    }

    private IEnumerator WaitSplit()
    {   //Protection timer    
        yield return new WaitForSeconds(0.1f);

    }
}
