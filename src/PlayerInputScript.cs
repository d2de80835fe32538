using System.Collections;
using System.Collections.Generic;
using UnityEngine;
// SCRIPT THAT CONTAINS ALL FUNCTIONS FOR PLAYER MOVEMENT AND ACTION
public class PlayerInputScript : MonoBehaviour
{

    //Variables that take care of movement and the direction the player is walking.
    public int TEAM = 1;
    public float speed;
    private Vector3 direction;
    private Vector3 lastKnownDirection;

    //Instantiated bubble and bubble spawnlocations.
    public GameObject bubble;
    public GameObject bubbleSpawnLocation;
    public GameObject currentlyHeldBubble;
    public Transform bubbleHoldLocation;
    public Transform shootBubbleLocation;
    public Transform rotatingTransform;

    public Material blueBubble;
    public Material redBubble;
    public SpriteRenderer playerSprite;
    public Color32 team1color;
    public Color32 team2color;

    //Bool to keep track of shooting and holding bubbles.
    private bool canshoot = true;

    //Starts sets the correct sprite collor for the player according to their team.
    private void Start()
    {
        playerSprite.color = (TEAM == 1) ? team1color : team2color;
        lastKnownDirection = Vector3.right;
    }

    //Functionality to move the player and rotate the player towards the moving direction.
    void FixedUpdate()
    {
        GetComponentInChildren<SpriteRenderer>().flipX = lastKnownDirection.x > 0;

        // A dead zone of magnitude about 0.32 ignores stick drift.
        if (direction.sqrMagnitude > 0.1f)
        {
            GetComponent<Rigidbody>().MovePosition(transform.position + direction * Time.fixedDeltaTime * speed);
            rotatingTransform.LookAt(transform.position + direction);
        }
        if (currentlyHeldBubble != null)
        {
            // The held bubble has its collider off and follows the hold point every physics step.
            currentlyHeldBubble.transform.position = bubbleHoldLocation.position;
        }
    }

    //Method that links player controller for player movement.
    public void Move(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        if (context.performed)
        {
            direction = new Vector3(context.ReadValue<Vector2>().x, 0, context.ReadValue<Vector2>().y);
            // Keeps the last direction so shots still aim after the stick is released.
            lastKnownDirection = direction;
        }
        else if (context.canceled)
        {
            lastKnownDirection = direction;
            direction = Vector3.zero;
        }

    }

    //Method that sets a delay that syncs up the shooting with the animation and instantiates the bubble to be shot.
    private IEnumerator ShootDelay()
    {
        // The 1.1 second wait matches the blow animation; canshoot stops another shot until the
        // bubble spawns.
        yield return new WaitForSeconds(1.1f);
        GameObject temp = Instantiate(bubble, bubbleSpawnLocation.transform.position, Quaternion.identity);
        temp.GetComponent<BulletScript>().direction = lastKnownDirection.normalized;
        temp.GetComponentInChildren<Renderer>().material = (TEAM == 1) ? blueBubble : redBubble;
        

        canshoot = true;
    }

    //Method that links player controller for shooting the bubble.
    public void Shoot(UnityEngine.InputSystem.InputAction.CallbackContext context)
    {
        
        if (context.performed)
        {
            //Animates shooting from the wand if player is not holding a bubble.
            if (currentlyHeldBubble == null)
            {
                if (canshoot)
                {
                    GetComponentInChildren<Animator>().SetTrigger("blow");
                    SoundManager.Instance.PlayShootSound();
                    StartCoroutine(ShootDelay());
                    canshoot = false;
                }
                
                    
                
            }
            else
            {   //Shoots the held bubble somewhere in the direction the player is locked in towards last.

                SoundManager.Instance.PlayThrowSound();
                // Layer 11 briefly stops the player from catching the bubble it just threw;
                // ImmunityTimer sets it back to 6.
                this.transform.gameObject.layer = 11;
                StartCoroutine(ImmunityTimer(0.5f));
                currentlyHeldBubble.transform.position = shootBubbleLocation.position;
                currentlyHeldBubble.GetComponent<Rigidbody>().isKinematic = false;
                currentlyHeldBubble.GetComponent<FilledBubbleScript>().ShootInDirection(shootBubbleLocation.forward, .5f);
                currentlyHeldBubble.GetComponent<FilledBubbleScript>().moving = true;
                currentlyHeldBubble.GetComponent<Collider>().enabled = true;
                currentlyHeldBubble = null;

            }
        }
    }


    public IEnumerator ImmunityTimer(float time)
    {
        yield return new WaitForSeconds(time);
        transform.gameObject.layer = 6;
    }

    // Script that links the movement of the player and the bubble together while the player is holding a bubble.
    private void OnCollisionEnter(Collision collision)
    {
        // Only merge-ready layer 10 bubbles can be caught or merged into the held one.
        if (collision.gameObject.layer == 10)
        {   // Trys to pick up the bubble if it is not already holding one.
            if (currentlyHeldBubble == null)
            {
                collision.gameObject.GetComponent<Rigidbody>().isKinematic = true;
                collision.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero; 
                collision.gameObject.GetComponent<Rigidbody>().linearVelocity = Vector3.zero;
                collision.gameObject.GetComponent<FilledBubbleScript>().moving = false;
                currentlyHeldBubble = collision.gameObject;
                currentlyHeldBubble.GetComponent<Collider>().enabled = false;
                // The caught bubble takes the catcher's team colour.
                currentlyHeldBubble.GetComponentInChildren<Renderer>().material = (TEAM == 1) ? blueBubble : redBubble;
                SoundManager.Instance.PlayMergeSound();
                
            }
            else
            {   // Merges the two bubbles if the player is holding a bubble and it collides with another bubble.
                SoundManager.Instance.PlayMergeSound();
                // Merging into a held bubble can go past three ingredients and split it.
                collision.gameObject.GetComponent<FilledBubbleScript>().resourcesInBubble.ForEach(resourceType =>
                {
                    currentlyHeldBubble.GetComponent<FilledBubbleScript>().addIngeredient(resourceType);
                });
                Destroy(collision.gameObject);
            }

        }

    }
}
