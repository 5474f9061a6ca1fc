/*
 * Holds the unicorn's slots: two recolour-only mesh groups for body and eyes, and five prefab
 * slots, all exposed read-only. At start it has the UnicornApparel asset equip itself onto these
 * slots. When _combine is set and a UnicornMeshController sits on the same object, it then asks
 * that controller to combine meshes.
 */
using Assets.Scripts.Unicorn;
using Assets.Scripts.Unicorn.Apparel.Equipment;
using UnityEngine;

namespace Assets.Scripts.Unicorn.Apparel.Equipment
{
    public class UnicornEquipment : MonoBehaviour
    {
        [SerializeField] private UnicornApparel _unicornApparel;
        [SerializeField] private UniqueMeshEquipmentSlot _body;
        [SerializeField] private UniqueMeshEquipmentSlot _eyes;
        [SerializeField] private EquipmentSlot _horn;
        [SerializeField] private EquipmentSlot _tail;
        [SerializeField] private EquipmentSlot _wings;
        [SerializeField] private EquipmentSlot _hair;
        [SerializeField] private EquipmentSlot _mark;

        [SerializeField] private bool _combine;

        public UniqueMeshEquipmentSlot Body
        {
            get { return _body; }
        }

        public UniqueMeshEquipmentSlot Eyes
        {
            get { return _eyes; }
        }

        public EquipmentSlot Horn
        {
            get { return _horn; }
        }

        public EquipmentSlot Tail
        {
            get { return _tail; }
        }

        public EquipmentSlot Wings
        {
            get { return _wings; }
        }

        public EquipmentSlot Hair
        {
            get { return _hair; }
        }

        public EquipmentSlot Mark
        {
            get { return _mark; }
        }

        // Use this for initialization
        void Start()
        {
            _unicornApparel.Equip(this);

            // Runs after Equip, so the combine step sees the parts that were just equipped.
            if (_combine)
            {
                UnicornMeshController controller = this.GetComponent<UnicornMeshController>();
                if (controller)
                {
                    controller.Combine();
                }
            }
        }
    }
}
