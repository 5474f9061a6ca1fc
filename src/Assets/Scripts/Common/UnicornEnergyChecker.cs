/*
 * Energy gate for scene loads. LoadScene remembers the target and either transitions at once or,
 * when the unicorn lacks energy, opens a dialog. From the dialog, the player can buy an energy
 * potion through PurchaseManager, which consumes it and continues to the target, or go home. Start
 * caches the router, the dialog panel and the purchase manager, so LoadScene must not run before
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Assets.Scripts.Utils;
using Assets.Scripts.Common.Purchases;
using Assets.Scripts.Unicorn;

namespace Assets.Scripts.Common
{
    [RequireComponent(typeof(Canvas))]
    public class UnicornEnergyChecker : Singleton<UnicornEnergyChecker>
    {
        private Transform _content;

        [SerializeField]
        private UnicornStatus _unicornStatus;

        [SerializeField]
        private Consumable _energyPotion;

        [SerializeField]
        private Text _priceText;

        [SerializeField]
        private GameNavigation _home;

        private PurchaseManager _purchaseManager;

        private SceneRouter _router;

        private string _targetScene;

        public void Start()
        {
            _router = SceneRouter.Instance;
            _content = transform.GetChild(0);
            _content.gameObject.SetActive(false);
            _priceText.text = _energyPotion.Price.ToString();
            _purchaseManager = PurchaseManager.Instance;
        }

        public void ReloadScene()
        {
            LoadScene(null);
        }

        public void LoadScene(string scene)
        {
            _targetScene = scene;

            if (!_unicornStatus.HasEnoughEnergyForMinigame)
            {
                _content.gameObject.SetActive(true);
                return;
            }

            TransitionToTargetScene();
        }

        public void BuyEnergy()
        {
            // The callback runs only after the purchase is approved, and the potion is consumed
            // before the transition.
            _purchaseManager.Purchase(_energyPotion, () =>
            {
                _unicornStatus.Consume(_energyPotion);
                TransitionToTargetScene();
            });
        }

        public void GoToHome()
        {
            // Home is loaded only from other scenes. If the home asset checks energy,
            // GameNavigation routes back through LoadScene here.
            if (SceneManager.GetActiveScene().name != _home.Scene)
            {
                _home.Load();
            }

            _content.gameObject.SetActive(false);
        }

        protected void TransitionToTargetScene()
        {
            // WakeUp runs before every transition, whether or not energy was bought.
            _unicornStatus.WakeUp();

            // A null or empty target, as from ReloadScene, makes the router reload instead.
            if (string.IsNullOrEmpty(_targetScene))
            {
                _router.ReloadScene();
            }
            else
            {
                _router.LoadScene(_targetScene);
            }

            _content.gameObject.SetActive(false);
        }
    }
}
