/*
 * Asset listing every apparel, apparel color and consumable, which save loading looks up by Id.
 * RebuildDatabase refills the three arrays from Utils.Repository and then requires the Ids within
 * each array to be unique.
 */
using System;
using System.Linq;
using Assets.Scripts.Unicorn.Apparel;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [CreateAssetMenu(menuName = "Unicorn/Database")]
    public class UnicornDatabase : ScriptableObject
    {
        [SerializeField]
        private Apparel.Apparel[] _apparels;

        [SerializeField]
        private ApparelColor[] _apparelColors;

        [SerializeField]
        private Consumable[] _items;

        public Apparel.Apparel[] Apparels => _apparels;
        public ApparelColor[] ApparelColors => _apparelColors;
        public Consumable[] Items => _items;


        /// <summary>
        /// The arrays are replaced before the check runs, so a duplicate Id throws but leaves the
        /// new arrays in place.
        /// </summary>
        public void RebuildDatabase()
        {
            _apparels = GetAllInstances<Apparel.Apparel>();
            _apparelColors = GetAllInstances<ApparelColor>();
            _items = GetAllInstances<Consumable>();

            CheckRepositoriesIds();
        }

        protected static T[] GetAllInstances<T>() where T : ScriptableObject
        {
            return Utils.Repository.GetAll<T>();
        }

        /// <summary>
        /// Items, apparels and colors are checked in that order, and the first array with a
        /// duplicate throws, so later arrays go unchecked in that call. For example, item Ids a, b,
        /// a yield a message listing only a. Unique Ids matter because lookups use FirstOrDefault,
        /// which would silently pick the first match.
        /// </summary>
        private void CheckRepositoriesIds()
        {
            var repeatedItemIds = _items
                .GroupBy(it => it.Id)
                .Where(it => it.Count() > 1).Select(it => it.Key)
                .ToArray();
            
            if (repeatedItemIds.Any())
            {
                throw new Exception($"Repeated Id in items: {string.Join(", ", repeatedItemIds)}");    
            }

            var repeatedApparelsIds = _apparels
                .GroupBy(it => it.Id)
                .Where(it => it.Count() > 1).Select(it => it.Key)
                .ToArray();
            
            if (repeatedApparelsIds.Any())
            {
                throw new Exception($"Repeated Id in items: {string.Join(", ", repeatedApparelsIds)}");    
            }

            var repeatedColorsIds = _apparelColors
                .GroupBy(it => it.Id)
                .Where(it => it.Count() > 1).Select(it => it.Key)
                .ToArray();
            
            if (repeatedColorsIds.Any())
            {
                throw new Exception($"Repeated Id in items: {string.Join(", ", repeatedColorsIds)}");    
            }
        }
    }
}
