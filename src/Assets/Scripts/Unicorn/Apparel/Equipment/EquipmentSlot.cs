/*
 * One attachment point on the unicorn. Equip instantiates an apparel prefab as a child of the slot
 * transform, clearing any existing one first, and the colour methods forward to the equipped
 * instance.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel.Equipment
{
    [Serializable]
    public class EquipmentSlot
    {
        [SerializeField] private Transform _slot;
        [SerializeField] public EquippedApparel _equippedApparel;

        public EquippedApparel EquippedApparel
        {
            get { return _equippedApparel; }
        }

        public void Equip(EquippedApparel prefab)
        {
            if (_equippedApparel != null)
            {
                ClearSlot();
            }

            _equippedApparel = UnityEngine.Object.Instantiate(prefab, _slot);
        }

        /// <summary>
        /// The colour methods expect something to be equipped; while the slot is empty,
        /// _equippedApparel is null.
        /// </summary>
        public void SetPrimaryColor(ApparelColor color)
        {
            _equippedApparel.SetPrimaryColor(color);
        }

        public void SetSecondaryColor(ApparelColor color)
        {
            _equippedApparel.SetSecondaryColor(color);
        }

        public void ClearPrimaryColor()
        {
            _equippedApparel.ClearPrimaryColor();
        }

        public void ClearSecondaryColor()
        {
            _equippedApparel.ClearSecondaryColor();
        }

        /// <summary>
        /// Every child of the slot is destroyed as well. Unity's Destroy takes effect at the end of
        /// the frame, so the children remain until then.
        /// </summary>
        public void ClearSlot()
        {
            GameObject.Destroy(_equippedApparel);
            _equippedApparel = null;
            foreach (Transform child in _slot)
            {
                GameObject.Destroy(child.gameObject);
            }
        }
    }
}
