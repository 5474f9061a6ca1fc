/*
 * Scene navigation asset. Load sends its scene either through the unicorn energy check or straight
 * to the scene router, and an empty scene name stands for the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Common
{
    [CreateAssetMenu(menuName = "Navigation/GameNavigation")]
    public class GameNavigation : ScriptableObject
    {
        [SerializeField]
        private string _scene;

        // Marks if the navigation command requires unicorn energy.
        [SerializeField]
        private bool _checkEnergy;

        public string Scene => _scene;

        public void Load()
        {
            // An empty scene name always goes through the energy check, even when _checkEnergy is
            // off.
            if (string.IsNullOrEmpty(_scene) || _checkEnergy)
            {
                CheckEnergy(_scene);
            }
            else
            {
                LoadScene(_scene);
            }
        }

        protected void CheckEnergy(string scene)
        {
            // The active scene's name is resolved here, so the checker and router receive a
            // concrete name.
            if (string.IsNullOrEmpty(scene))
            {
                UnicornEnergyChecker.Instance.LoadScene(SceneManager.GetActiveScene().name);
            }
            else
            {
                UnicornEnergyChecker.Instance.LoadScene(scene);
            }
        }

        protected void LoadScene(string scene)
        {
            if (string.IsNullOrEmpty(scene))
            {
                SceneRouter.Instance.LoadScene(SceneManager.GetActiveScene().name);
            }
            else
            {
                SceneRouter.Instance.LoadScene(scene);
            }
        }
    }
}
