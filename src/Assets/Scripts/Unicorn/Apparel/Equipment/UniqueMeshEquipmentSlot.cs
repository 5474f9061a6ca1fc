/*
 * A group of sprite meshes that share one colour. Setting Color stores it and paints every mesh at
 * once, while Apply repaints the meshes from the stored colour and does nothing when no array is
 * set.
 */
using Anima2D;
using System;
using UnityEngine;
namespace Assets.Scripts.Unicorn.Apparel.Equipment
{
    [Serializable]
    public class UniqueMeshEquipmentSlot
    {
        [SerializeField] private SpriteMeshInstance[] _meshes;
        [SerializeField] private Color _color;

        public Color Color
        {
            get { return _color; }
            set
            {
                _color = value;
                for (int i = 0; i < _meshes.Length; i++)
                {
                    _meshes[i].color = value;
                }
            }
        }

        public void Apply()
        {
            if (_meshes != null)
            {
                for (int i = 0; i < _meshes.Length; i++)
                {
                    _meshes[i].color = _color;
                }
            }
        }
    }
}
