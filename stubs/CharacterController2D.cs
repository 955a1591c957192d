// Stands in for the CharacterController2D package (a 2D character controller built on the engine's
// physics). The ground is y = 0; every object's box is 1 x 1 around its position.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    public event Action<RaycastHit2D> onControllerCollidedEvent;
    public event Action<Collider2D> onTriggerEnterEvent;
    public event Action<Collider2D> onTriggerExitEvent;

    public bool isGrounded;
    public Vector3 velocity;

    private readonly HashSet<Collider2D> touching = new HashSet<Collider2D>();

    public void move(Vector3 deltaMovement)
    {
        Vector3 from = transform.position;
        Vector3 to = from + deltaMovement;
        isGrounded = to.y <= 0;
        if (isGrounded)
        {
            to.y = 0;
            onControllerCollidedEvent?.Invoke(new RaycastHit2D { normal = new Vector2(0, 1) });
        }
        transform.position = to;
        velocity = (to - from) / Time.deltaTime;

        // Trigger events here come from a one-unit box test against every active, enabled
        // Collider2D, not from physics callbacks on trigger colliders as in the package.
        foreach (var other in Engine.Active<Collider2D>())
        {
            Vector3 position = transform.position;
            bool overlaps = other.gameObject != gameObject
                && Mathf.Abs(other.transform.position.x - position.x) < 1 && Mathf.Abs(other.transform.position.y - position.y) < 1;
            if (overlaps && touching.Add(other))
                onTriggerEnterEvent?.Invoke(other);
            else if (!overlaps && touching.Remove(other))
                onTriggerExitEvent?.Invoke(other);
        }
    }
}
