/*
 * Gives the spring its own bounce and friction, and plays its Spring animation whenever a ball
 * hits it.
 */
using UnityEngine;

public class ItemSpring : MonoBehaviour
{
    public float friction = 0.4f;
    public float bounciness = 0.5f;
    private Collider2D _collider2D;
    Animator _animator;
    private void Awake()
    {
        _collider2D = GetComponent<Collider2D>();
        // Creates a new material for this collider, named after the object, so the values set
        // below change no other collider.
        _collider2D.sharedMaterial = new PhysicsMaterial2D(this.name);
        _animator = GetComponent<Animator>();
        SetMaterial();
    }

    private void SetMaterial()
    {
        _collider2D.sharedMaterial.bounciness = bounciness;
        _collider2D.sharedMaterial.friction = friction;

        _collider2D.isTrigger = true;
        _collider2D.isTrigger = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.collider.CompareTag("Ball"))
        {
            _animator.Play("Spring");
        }
    }
}
