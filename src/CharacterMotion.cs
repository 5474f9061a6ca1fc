/*
 * Reads the horizontal axis each frame, faces the object left (Y 180) or right (Y 0), and sends
 * the axis magnitude to the Animator as Forward.
 */
using UnityEngine;

public class CharacterMotion : MonoBehaviour
{
    Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        float axis = Input.GetAxis("Horizontal");

        Vector3 euler = transform.localEulerAngles;

        // At zero the previous facing is kept.
        if (axis < 0)
        {
            euler.y = 180.0f;
        }
        else if (axis > 0)
        {
            euler.y = 0.0f;
        }

        transform.localRotation = Quaternion.Euler(euler);

        animator.SetFloat("Forward", Mathf.Abs(axis));
    }
}
