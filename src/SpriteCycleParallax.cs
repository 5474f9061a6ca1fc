/*
 * Drives a SpriteCycle from a target transform, by default the main camera. Each frame, the
 * target's X times factor.x becomes the strip's scroll position, and its Y times factor.y becomes
 * this object's local Y.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteCycle))]
public class SpriteCycleParallax : MonoBehaviour
{
    public Transform target = null;
    public Vector2 factor;

    private SpriteCycle spriteCicle = null;

    void Awake()
    {
        spriteCicle = GetComponent<SpriteCycle>();
    }

    void Start()
    {
        // Start runs once, so a main camera that appears later is not picked up.
        if (!target && Camera.main)
        {
            target = Camera.main.transform;
        }
    }

    void Update()
    {
        if (target && spriteCicle)
        {
            spriteCicle.position = target.position.x * factor.x;

            Vector3 localPosition = transform.localPosition;
            localPosition.y = target.position.y * factor.y;
            transform.localPosition = localPosition;
        }
    }
}
