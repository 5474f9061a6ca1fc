/*
 * Command asset whose Execute adds the inspector-set hygiene and pat amounts to the unicorn's
 * secondary stats, hygiene first.
 */
using UnityEngine;

namespace Assets.Scripts.Home.Command
{
    [CreateAssetMenu(menuName = "Unicorn/Home/Commands/Add Secondary Stats")]
    public class AddSecondaryStats : UnicornCommand
    {
        [SerializeField] private float _hygiene;
        [SerializeField] private float _pat;

        public override void Execute()
        {
            Unicorn.SecondaryStats.Hygiene.Add(_hygiene);
            Unicorn.SecondaryStats.Pat.Add(_pat);
        }
    }
}
