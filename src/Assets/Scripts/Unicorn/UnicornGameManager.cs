/*
 * Singleton that owns the game's shared assets (status, chosen apparel, inventory, database and
 * language options) and ties them to Unity lifecycle events. On awake it loads saved data into
 * itself, fills the inventory from the database, sets the language and starts the status update
 * cycle. It saves on scene unload, on quit and when the app is paused.
 */
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.Localization;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
  using Apparel;
  using DataModel;

  public class UnicornGameManager : Singleton<UnicornGameManager>
  {
    [SerializeField]
    UnicornStatus _unicornStatus;

    [SerializeField]
    UnicornApparel _unicornEquipment;

    [SerializeField]
    Inventory _inventory;

    [SerializeField]
    UnicornDatabase _unicornDatabase;

    [SerializeField]
    LanguageOptions _languageOptions;

    [SerializeField]
    DataModelPersister _dataModelPersister = new DataModelPersister();

    public UnicornStatus Status {
      get { return _unicornStatus; }
    }

    public UnicornApparel Equipment {
      get { return _unicornEquipment; }
    }

    public Inventory Inventory {
      get { return _inventory; }
    }

    public UnicornDatabase UnicornDatabase {
      get { return _unicornDatabase; }
    }

    public LanguageOptions LanguageOptions {
      get { return _languageOptions; }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps exactly one handler attached while the
    /// manager is enabled.
    /// </summary>
    void OnEnable() {
      UnityEngine
        .SceneManagement
        .SceneManager
        .sceneLoaded += OnSceneLoaded;

      UnityEngine
        .SceneManagement
        .SceneManager
        .sceneUnloaded += OnSceneUnloaded;
    }

    void OnDisable() {
      UnityEngine
      .SceneManagement
      .SceneManager
      .sceneLoaded -= OnSceneLoaded;

      UnityEngine
        .SceneManagement
        .SceneManager
        .sceneUnloaded -= OnSceneUnloaded;
    }

    /// <summary>
    /// The update coroutine starts last, so its first catch-up pass runs on the state as it stands
    /// after LoadPlayerData.
    /// </summary>
    protected override void OnAwake() {
      ApplyGameSettings();

      _dataModelPersister.Init();

      _dataModelPersister.LoadPlayerData(this);

      _inventory.Items = UnicornDatabase.Items;

      _languageOptions.InitLanguage();

      // The coroutine runs on this MonoBehaviour because UnicornStatus is a ScriptableObject and
      // cannot start coroutines itself.
      StartCoroutine(_unicornStatus.StartUpdateCycle());
    }

    void ApplyGameSettings() {
      // Caps rendering at 30 frames per second.
      Application.targetFrameRate = 30;
    }

    /// <summary>
    /// Invokes the persistent save method.
    /// </summary>
    public void SaveGame() {
      _dataModelPersister.SavePlayerData(this);
    }

    void OnSceneLoaded(
      UnityEngine.SceneManagement.Scene scene,
      UnityEngine.SceneManagement.LoadSceneMode mode) {
      // Forces a full garbage collection after every scene load, whatever the load mode.
      System.GC.Collect();
    }

    void OnSceneUnloaded(
      UnityEngine.SceneManagement.Scene scene) {
      _dataModelPersister.SavePlayerData(this);
    }

    void OnApplicationQuit() {
      _dataModelPersister.SavePlayerData(this);
    }

    /// <summary>
    /// Only the pause transition saves; resuming does nothing.
    /// </summary>
    void OnApplicationPause(bool pause) {
      if (pause) {
        _dataModelPersister.SavePlayerData(this);
      }
    }
  }
}
