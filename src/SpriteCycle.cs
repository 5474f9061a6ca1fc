/*
 * Lays sprites end to end and scrolls them as a repeating strip. Setting position divides the
 * value by the X scale and lines the sprites up from local x zero by their widths. It then shifts
 * them by the position modulo the total width and wraps sprites that leave the strip to the other
 * end. Awake and OnValidate set position to zero, so the layout is rebuilt on load and after
 * inspector edits.
 */
using System.Collections.Generic;

using UnityEngine;

[ExecuteInEditMode]
public class SpriteCycle : MonoBehaviour
{
    public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

    [Range(0f, 1f)]
    public float offset = 0f;

    private float mPosition = 0f;

    public float position
    {
        get => mPosition;
        set
        {
            // Dividing by the X scale keeps scrolling in world units; a zero or negative scale
            // leaves the value undivided.
            float sy = transform.localScale.x;
            mPosition = value;

            if (sy > 0f)
            {
                mPosition /= sy;
            }

            float px = 0f;
            totalWidth = 0f;

            // Move all the spirites based on their bounds size.
            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                SpriteRenderer r = spriteRenderers[i];

                if (r && r.sprite)
                {
                    r.transform.localPosition = new Vector3(px, 0f);
                    px += r.sprite.bounds.size.x;
                    totalWidth += r.sprite.bounds.size.x;
                }
            }

            // Three sprites 2 wide give totalWidth 6: position 14 gives diff 2, and -7 gives -1,
            // since % keeps the dividend's sign.
            float diff = mPosition % totalWidth;

            // Make sprites continuous
            for (int i = 0; i < spriteRenderers.Count; i++)
            {
                SpriteRenderer r = spriteRenderers[i];

                if (r && r.sprite)
                {
                    Vector3 localPosition = r.transform.localPosition + (Vector3.right * diff);
                    // A sprite now fully left of zero moves to the right end, and one starting
                    // past totalWidth moves back. Because diff lies within one strip width, a
                    // single wrap suffices.
                    if (localPosition.x <= -r.sprite.bounds.size.x)
                    {
                        localPosition.x += totalWidth;
                    }
                    else if (localPosition.x > totalWidth)
                    {
                        localPosition.x -= totalWidth;
                    }

                    // With offset 0.5 and width 6, every sprite moves 3 units left.
                    localPosition.x -= offset * totalWidth;

                    r.transform.localPosition = localPosition;
                }
            }
        }
    }

    float totalWidth = 1.0f;

    void Awake()
    {
        position = 0f;
    }

    void OnValidate()
    {
        position = 0f;
    }
}
