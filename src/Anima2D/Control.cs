/*
 * Keeps this object's world position and rotation matched to a Bone2D after each frame's updates.
 * It also exposes that bone's colour at full opacity. The bone is stored as a serialized Transform
 * and resolved lazily into a cached Bone2D.
 */
using UnityEngine;

namespace Anima2D
{
    public class Control : MonoBehaviour
    {
        [SerializeField] Transform m_BoneTransform;

        Bone2D m_CachedBone;

        public Color color
        {
            get
            {
                // Resolves the bone through its property, so the colour follows the current bone.
                if (bone)
                {
                    Color c = bone.color;
                    // Alpha is forced to 1 so the control stays opaque even when the bone colour
                    // is translucent.
                    c.a = 1f;
                    return c;
                }

                return Color.white;
            }
        }

        public Bone2D bone
        {
            get
            {
                // Drops the cached bone when the stored transform now points elsewhere, so the
                // next check looks the component up again.
                if (m_CachedBone && m_BoneTransform != m_CachedBone.transform)
                {
                    m_CachedBone = null;
                }

                if (!m_CachedBone && m_BoneTransform)
                {
                    m_CachedBone = m_BoneTransform.GetComponent<Bone2D>();
                }

                return m_CachedBone;
            }

            set
            {
                // Only the transform is stored, so value must not be null; the getter resolves and
                // caches the Bone2D on its next read.
                m_BoneTransform = value.transform;
            }
        }

        void Start()
        {

        }

        void LateUpdate()
        {
            if (bone)
            {
                transform.position = bone.transform.position;
                transform.rotation = bone.transform.rotation;
            }
        }
    }
}
