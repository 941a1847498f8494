/*
 * Moves its GameObject with its own velocity, acceleration and drag on unscaled time, so it keeps
 * moving when Time.timeScale is slowed or zero, and it detects contacts without the engine's
 * physics step. Start registers the object with UnscaledPhysicsController, and
 * SetCollisionDisabled and OnDestroy add it back or take it out. CheckCollision takes a list of
 * objects to test against and picks the 3D or 2D test by Is3D. Both tests check only this object's
 * sphere or circle against the others' bounds, then raycast to find a contact point and normal.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnscaledPhysicsObject : MonoBehaviour
{
    /// <summary>
    /// Chooses which collision test CheckCollision runs: true uses the SphereCollider path, false
    /// the CircleCollider2D path.
    /// </summary>
    [SerializeField]
    bool is3D = true;

    /// <summary>
    /// Velocity, acceleration and drag appear in the inspector, but Awake resets all three to zero,
    /// so starting values must be set through the properties after Awake.
    /// </summary>
    [SerializeField]
    Vector3 _velocity;
    [SerializeField]
    Vector3 _acceleration;
    [SerializeField]
    float _drag;

    [SerializeField]
    Vector3 _localVelocity;

    [SerializeField]
    public float physicsStep = 0.02f;

    /// <summary>
    /// Set by SetCollisionDisabled. While true, both collision checks return an empty list, though
    /// Update still moves the object.
    /// </summary>
    bool isKinematic;

    public bool Is3D
    {
        get
        {
            return is3D;
        }
        set
        {
            is3D = value;
        }
    }

    public Vector3 velocity
    {
        get
        {
            return _velocity;
        }
        set
        {
            _velocity = value;
        }
    }

    public Vector3 acceleration
    {
        get
        {
            return _acceleration;
        }
        set
        {
            _acceleration = value;
        }
    }

    public float drag
    {
        get
        {
            return _drag;
        }
        set
        {
            _drag = value;
        }
    }

    public Vector3 localVelocity
    {
        get
        {
            return _localVelocity;
        }
        set
        {
            _localVelocity = value;
        }
    }
    
    void Awake ()
    {
        isKinematic = false;
        _velocity = Vector3.zero;
        _drag = 0;
        _acceleration = Vector3.zero;
    }
	
	/// <summary>
	/// Registration happens only if the controller exists at Start; an object that starts before
	/// the controller exists is not added here.
	/// </summary>
	void Start ()
    {
        if (UnscaledPhysicsController.instance)
        {
            UnscaledPhysicsController.instance.AddPhysicsObject(this);
        }
	}

    void Update()
    {
        UpdateUnscaledPhysics();
    }

    /// <summary>
    /// Explicit Euler step on unscaled frame time: acceleration is applied first, then drag removes
    /// drag*dt of the current velocity, then the position moves. Example: velocity 10, drag 2, dt
    /// 0.02 gives 10 - 10*2*0.02 = 9.6, and the object then moves 0.192 units. When drag*dt is
    /// above 1, the velocity flips sign.
    /// </summary>
    void UpdateUnscaledPhysics()
    {
        _velocity += _acceleration * Time.unscaledDeltaTime;
        _velocity += -_velocity * _drag * Time.unscaledDeltaTime;
        transform.position += _velocity * Time.unscaledDeltaTime;
    }

    /// <summary>
    /// Draws the same sphere that CheckCollision3D tests: the collider centre in world space, with
    /// its radius scaled by x only.
    /// </summary>
    void OnDrawGizmos()
    {
        if (collider && collider is SphereCollider)
        {
            SphereCollider sphereCollider = collider as SphereCollider;
            float sphereColliderScaledRadius = sphereCollider.radius * transform.lossyScale.x;

            Gizmos.DrawWireSphere(sphereCollider.transform.TransformPoint(sphereCollider.center),
                                  sphereColliderScaledRadius);
        }
    }

    /// <summary>
    /// Passing true removes the object from the controller and marks it kinematic so collision
    /// checks skip it; passing false registers it again. The this check sends a destroyed object to
    /// the remove branch even when re-enabling.
    /// </summary>
    public void SetCollisionDisabled (bool value)
    {
        if (!value && this && UnscaledPhysicsController.instance)
        {
            UnscaledPhysicsController.instance.AddPhysicsObject(this);
        }
        else if (UnscaledPhysicsController.instance)
        {
            UnscaledPhysicsController.instance.RemovePhysicsObject(this);
        }

        isKinematic = value;
    }

    /// <summary>
    /// Takes the object out of the controller on destruction, if the controller still exists.
    /// </summary>
    void OnDestroy()
    {
        if (UnscaledPhysicsController.instance)
        {
            UnscaledPhysicsController.instance.RemovePhysicsObject(this);
        }
    }

    /// <summary>
    /// Returns at most one UnscaledCollision for each other object whose collider bounds overlap
    /// this sphere's bounds and that carries an UnscaledPhysicsObject. The point and normal come
    /// from raycasting the other collider. Only SphereCollider and BoxCollider targets are handled,
    /// and other shapes add nothing. The list is empty when this object has no SphereCollider or is
    /// kinematic.
    /// </summary>
    public List<UnscaledCollision> CheckCollision3D(List<UnscaledPhysicsObject> allPhysicsObjects)
    {
        List<UnscaledCollision> collisions = new List<UnscaledCollision>();

        // Check only for Sphere Collider check.
        if (collider is SphereCollider && isKinematic == false)
        {
            SphereCollider sphereCollider = collider as SphereCollider;
            // World-space centre of the sphere; the collider offset is transformed with the
            // object's rotation and scale.
            Vector3 sphereColliderCenter = sphereCollider.transform.TransformPoint(sphereCollider.center);
            // The radius follows lossyScale.x alone, so the tested sphere assumes uniform scale.
            float sphereColliderScaledRadius = sphereCollider.radius * transform.lossyScale.x;

            foreach (UnscaledPhysicsObject physicsObject in allPhysicsObjects)
            {
                Collider coll = physicsObject.collider;

                // Skips this object's own entry, which the list may contain.
                if (coll != collider)
                {
                    // Only check if the collider overlaps
                    if (sphereCollider.bounds.Intersects(coll.bounds) == true)
                    {
                        // Ok! Those colliders belong to an UnscaledPhysicsObject! 
                        UnscaledPhysicsObject otherUnscaledPhysicsObject = coll.GetComponent<UnscaledPhysicsObject>();

                        if (otherUnscaledPhysicsObject)
                        {
                            if (coll is SphereCollider)
                            {
                                // For Sphere Collision, calculate the hit point between the two spheres.
                                RaycastHit raycastHit;

                                // Uses the direction between the two transforms, not between
                                // collider centres. When both positions coincide it normalizes to
                                // zero, and no contact is reported for a sphere.
                                Vector3 direction = coll.transform.position - transform.position;
                                direction = direction.normalized;

                                // The ray starts one radius behind this sphere's centre and runs
                                // 2r, across the whole diameter, so it meets the other collider
                                // only inside that span. Example: centre (0,0,0), r 0.5, direction
                                // +x gives a ray from (-0.5,0,0) to (0.5,0,0).
                                Ray ray = new Ray(sphereColliderCenter - direction * sphereColliderScaledRadius,
                                    direction);

                                if (ray.direction != Vector3.zero)
                                {
                                    // Collider.Raycast tests only coll, so other colliders in the
                                    // way do not block the result.
                                    if (coll.Raycast(ray, out raycastHit, sphereColliderScaledRadius * 2))
                                    {
                                        // Add the normal and the collision point.
                                        collisions.Add(new UnscaledCollision(raycastHit.point, raycastHit.normal, otherUnscaledPhysicsObject, this));
                                    }
                                }
                            }

                            else if (coll is BoxCollider)
                            {
                                // For Box Collision, calculate the closest point to the box based on the raycast direction.
                                Vector3 closestPoint = coll.ClosestPointOnBounds(sphereColliderCenter);
                                // ClosestPointOnBounds returns the centre itself when the centre
                                // is inside the box, which makes this direction zero.
                                Vector3 direction = (closestPoint - sphereColliderCenter).normalized;

                                Ray ray = new Ray(sphereColliderCenter - direction * sphereColliderScaledRadius,
                                    direction);

                                // False only when the sphere centre lies inside the box bounds.
                                // The else branch then reports the centre as the point and the
                                // vector from the box's pivot to it, unnormalized, as the normal.
                                if (ray.direction != Vector3.zero)
                                {
                                    RaycastHit raycastHit;

                                    if (coll.Raycast(ray, out raycastHit, sphereColliderScaledRadius * 2))
                                    {
                                        // Add the normal and the collision point.
                                        collisions.Add(new UnscaledCollision(raycastHit.point, raycastHit.normal, otherUnscaledPhysicsObject, this));
                                    }
                                }
                                else
                                {
                                    // Rare case: I need to do this because I need to get ray direction, i.e.: I get the normal.
                                    collisions.Add(new UnscaledCollision(closestPoint, closestPoint - coll.transform.position, otherUnscaledPhysicsObject, this));
                                }
                            }
                        }
                    }
                }
            }
        }

        return collisions;
    }

    /// <summary>
    /// 2D counterpart of CheckCollision3D for CircleCollider2D, using Physics2D raycasts. Unlike
    /// the 3D test, it also counts a contact when this object's position lies inside the other
    /// bounds. It reports a placeholder collision (this position as the point, the other's forward
    /// axis as the normal) for collider types other than circle and box, and whenever the box casts
    /// find nothing.
    /// </summary>
    public List<UnscaledCollision> CheckCollision2D(List<UnscaledPhysicsObject> allPhysicsObjects)
    {
        List<UnscaledCollision> collisions = new List<UnscaledCollision>();

        // Check only for Sphere Collider check.
        if (collider2D is CircleCollider2D && isKinematic == false)
        {
            CircleCollider2D sphereCollider2D = collider2D as CircleCollider2D;
            // The 2D offset is cast to Vector2 and transformed as a point with z at 0. Physics2D
            // casts use only x and y of this centre.
            Vector3 sphereColliderCenter = sphereCollider2D.transform.TransformPoint((Vector2)sphereCollider2D.center);
            float sphereColliderScaledRadius = sphereCollider2D.radius * transform.lossyScale.x;

            foreach (UnscaledPhysicsObject physicsObject in allPhysicsObjects)
            {
                Collider2D coll = physicsObject.collider2D;

                if (coll != collider2D)
                {
                    // Only check if the collider overlaps
                    if (sphereCollider2D.bounds.Intersects(coll.bounds) == true 
                        || coll.bounds.Contains(sphereCollider2D.transform.position))
                    {
                        // Ok! Those colliders belong to an UnscaledPhysicsObject! 
                        UnscaledPhysicsObject otherUnscaledPhysicsObject = coll.GetComponent<UnscaledPhysicsObject>();

                        if (otherUnscaledPhysicsObject)
                        {
                            if (coll is CircleCollider2D)
                            {
                                // For Sphere Collision, calculate the hit point between the two spheres.
                                Vector3 direction = coll.transform.position - transform.position;
                                // Zero when both transforms share a position; the else branch then
                                // reports a placeholder contact instead of casting.
                                direction = direction.normalized;

                                Ray ray = new Ray(sphereColliderCenter - direction * sphereColliderScaledRadius,
                                    direction);

                                if (ray.direction != Vector3.zero)
                                {
                                    // RaycastAll returns every collider along the ray on that
                                    // layer, so the loop keeps only the hit on coll. 1 << layer
                                    // builds a mask holding just that layer's bit; for example,
                                    // layer 8 gives 256.
                                    RaycastHit2D[] raycastHits = Physics2D.RaycastAll(ray.origin, ray.direction, sphereColliderScaledRadius * 2, 
                                        1 << coll.gameObject.layer);
                                                       
                                    foreach (RaycastHit2D raycastHit in raycastHits)
                                    {
                                        if (raycastHit.collider == coll)
                                        {
                                           
                                            collisions.Add(new UnscaledCollision(raycastHit.point, raycastHit.normal, otherUnscaledPhysicsObject, this));
                                            // Stops at the first hit on coll, so each object adds
                                            // one collision.
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    collisions.Add(new UnscaledCollision(transform.position, coll.transform.forward, otherUnscaledPhysicsObject, this));
                                }
                            }

                            else if (coll is BoxCollider2D)
                            {
                                // For Box Collision, raycast in four directions until the box is hit.
                                Vector3 direction = Vector3.right;
                                // The box case probes right, down, left and up in that order, each
                                // from one radius behind the centre, and stops at the first cast
                                // that hits coll. A hit from an earlier direction wins even if
                                // another side is closer.
                                Ray ray = new Ray(sphereColliderCenter - direction * sphereColliderScaledRadius,
                                        direction);

                                bool raycastHitFound = false;

                                if (ray.direction != Vector3.zero)
                                {
                                    for (int i = 0; i < 4 && raycastHitFound == false; i++)
                                    {
                                        RaycastHit2D[] raycastHits = Physics2D.RaycastAll(ray.origin, ray.direction, sphereColliderScaledRadius * 2,
                                        1 << coll.gameObject.layer);

                                        foreach (RaycastHit2D raycastHit in raycastHits)
                                        { 
                                            if (raycastHit.collider == coll)
                                            {
                                                collisions.Add(new UnscaledCollision(raycastHit.point, raycastHit.normal, otherUnscaledPhysicsObject, this));
                                                raycastHitFound = true;
                                                break;
                                            }
                                        }

                                        // Chooses the direction for the next pass. After the
                                        // fourth pass the loop ends, so the last origin update is
                                        // not used.
                                        if (i == 0)
                                        {
                                            ray.direction = Vector3.down;
                                        }
                                        else if ( i == 1)
                                        {
                                            ray.direction = Vector3.left;
                                        }
                                        else if ( i == 2)
                                        { 
                                            ray.direction = Vector3.up;
                                        }
                                        // Each cast starts one radius behind the centre, against its own direction.
                                        ray.origin = sphereColliderCenter - ray.direction * sphereColliderScaledRadius;
                                    }
                        
                                    // No side hit the box even though the bounds overlapped, so a
                                    // placeholder contact is still reported rather than none.
                                    if (raycastHitFound == false)
                                    {
                                        collisions.Add(new UnscaledCollision(transform.position, coll.transform.forward, otherUnscaledPhysicsObject, this));
                                    }
                                }
                                else
                                {
                                    // Rare case: I need to do this because I need to get ray direction, i.e.: I get the normal.
                                    collisions.Add(new UnscaledCollision(transform.position, coll.transform.forward, otherUnscaledPhysicsObject, this));
                                }
                            }
                            else
                            {
                                // Another collider type, faked collision!
                                collisions.Add(new UnscaledCollision(transform.position, coll.transform.forward, otherUnscaledPhysicsObject, this));
                            }
                        }
                    }
                }
            }
        }

        return collisions;
    }

    /// <summary>
    /// Dispatches on Is3D; colliders of the other physics dimension are ignored.
    /// </summary>
    public List<UnscaledCollision> CheckCollision(List<UnscaledPhysicsObject> allPhysicsObjects)
    {
        if (Is3D)
        {
            return CheckCollision3D(allPhysicsObjects);
        }
        else
        {
            return CheckCollision2D(allPhysicsObjects);
        }
    }

    /// <summary>
    /// SendMessage reaches every component on this GameObject that has a method of that name, and
    /// DontRequireReceiver keeps it silent when none exists. The message goes only to this object,
    /// not to the other one in the collision.
    /// </summary>
    public void SendUnscaledCollisionEnter(UnscaledCollision collision)
    {
        gameObject.SendMessage("OnUnscaledCollisionEnter", collision, SendMessageOptions.DontRequireReceiver);
    }

    public void SendUnscaledCollisionStay(UnscaledCollision collision)
    {
        gameObject.SendMessage("OnUnscaledCollisionStay", collision, SendMessageOptions.DontRequireReceiver);
    }

    public void SendUnscaledCollisionExit(UnscaledCollision collision)
    {
        gameObject.SendMessage("OnUnscaledCollisionExit", collision, SendMessageOptions.DontRequireReceiver);
    }
}
