/*
 * Moves a shrimp in bursts: on each physics step while allowed, it gets a fresh impulse in its
 * current direction, and each time the countdown runs out it picks a new random direction and
 * resumes.
 */
using UnityEngine;

public class ShrimpBehaviour : ResourceBehaviour
{
    [SerializeField] private float _maxTimer = 2f;
    private Vector3 _moveDirection;


    [SerializeField] private float _timer;
    private bool _canMove = true;

    public void FixedUpdate() {
        _timer -= Time.deltaTime;
        if (_canMove)
        {
            Movement();
        }
        if (_timer > 0) return;

        _timer = _maxTimer;
        _canMove = true;
        _moveDirection = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized;
    }

    protected override void Movement()
    {
        rb.linearVelocity = Vector3.zero;
        rb.AddForce(_moveDirection * Speed, ForceMode.Impulse);
    }

    public void OnCollisionEnter(Collision collisionInfo)
    {
        // A hit halts it until the timer next expires.
        _canMove = false;
        rb.linearVelocity = Vector3.zero;
    }
}
