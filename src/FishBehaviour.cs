using UnityEngine;

/// <summary>
/// Class to make a 2D fish swim around.
/// </summary>

public class FishBehaviour : ResourceBehaviour
{
    private Vector3 _moveDirection;

    public void Start()
    {
        _moveDirection = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized;
        // The first push; Movement then sets the same impulse again every physics step.
        rb.AddForce(_moveDirection * Speed, ForceMode.Impulse);
    }

    public void FixedUpdate()
    {
        Movement();
    }

    protected override void Movement()
    {
        // Zeroing the velocity before each impulse keeps the speed constant instead of building
        // up.
        rb.linearVelocity = Vector3.zero;
        rb.AddForce(_moveDirection * Speed, ForceMode.Impulse);
    }

    /// <summary>
    /// This method reacts to collision
    /// </summary>
    /// <param name="collisionInfo">Object with a collider that is a collided this object.</param>
    public void OnCollisionEnter(Collision collisionInfo)
    {
        // Bounces off the first contact normal and keeps swimming.
        _moveDirection = Vector3.Reflect(_moveDirection, collisionInfo.contacts[0].normal).normalized;
    }
}
