/*
 * Saves and restores a pet's state by copying it between the game manager and one serializable
 * model, which is written to a single file as JSON through JsonUtility. When a key string is
 * configured, the JSON is AES-encrypted and stored as Base64. Init must run first, because both
 * load and save use the paths it computes. Loading deserializes the file into _model, or resets
 * the database flags when no file exists, and then MapManager pushes the model into the manager.
 * Saving runs the other way: MapModel copies the manager into the same _model instance, which is
 * then serialized and written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Assets.Scripts.Unicorn.Apparel;
using Assets.Scripts.Unicorn.DataModel;
using UnityEngine;

namespace Assets.Scripts.Unicorn
{
    [Serializable]
    public class DataModelPersister
    {
        /// <summary>
        /// Only the file name is configured here; Init joins it to the platform base path.
        /// </summary>
        [SerializeField]
        private string _saveFilename = "PlayerData.dat";
        /// <summary>
        /// A null or empty key makes load and save use plain JSON. Otherwise Encrypt and Decrypt
        /// derive the AES key from this string, so a file written under one key cannot be read back
        /// under another.
        /// </summary>
        [SerializeField]
        private string _encryptationKey = "ENCRYPTION_KEY_PLACEHOLDER";

        /// <summary>
        /// Kept between calls: a load replaces it, and a save overwrites its fields in place before
        /// serializing it.
        /// </summary>
        [SerializeField]
        private UnicornModel _model;
        
        private string _directoryPath;
        private string _filePath;

        /// <summary>
        /// Must be called before LoadPlayerData or SavePlayerData, since both read _filePath and
        /// the save also reads _directoryPath.
        /// </summary>
        public void Init()
        {
            _directoryPath = GetBasePath();
            _filePath = Path.Combine(_directoryPath, _saveFilename);
        }

        /// <summary>
        /// Android and iOS use Unity's writable persistentDataPath. Every other platform, the
        /// editor included, writes next to the game's data folder.
        /// </summary>
        protected string GetBasePath()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return Application.persistentDataPath;
            }

            return Application.dataPath;
        }

        public void LoadPlayerData(UnicornGameManager unicorn)
        {
            if (File.Exists(_filePath))
            {
                var fileContent = File.ReadAllText(_filePath);
                // The key setting decides the format on both sides, so a file saved with the key
                // empty is read as plain text only while the key is still empty.
                var json = string.IsNullOrEmpty(_encryptationKey) ? fileContent : Decrypt(fileContent);
                
                // FromJson builds a new model object and drops the old one; fields absent from the
                // JSON keep their default values.
                _model = JsonUtility.FromJson<UnicornModel>(json);
            }
            else
            {
                // With no save file, the elapsed time of this new game is measured from now, and
                // the other fields keep whatever _model already holds.
                _model.lastUpdateTime = DateTime.UtcNow.Ticks; 
                // Resets purchase and unlock flags and item quantities in the shared database, so
                // MapManager starts from a blank inventory.
                ClearEquipAndItems(unicorn);
            }

            // Runs in both branches, so the manager always ends up matching _model.
            MapManager(unicorn);
        }

        /// <summary>
        /// Only apparel flags and item quantities are reset; item Unlocked flags are left as they
        /// are.
        /// </summary>
        protected void ClearEquipAndItems(UnicornGameManager unicorn)
        {
            foreach (var it in unicorn.UnicornDatabase.Apparels)
            {
                it.IsPurchased = false;
                it.IsUnlocked = false;
            }
            
            foreach (var it in unicorn.UnicornDatabase.Items)
            {
                it.Quantity = 0;
            }
        }

        public void SavePlayerData(UnicornGameManager unicorn)
        {
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(_directoryPath))
            {
                Directory.CreateDirectory(_directoryPath);
            }

            // Must come before ToJson, otherwise the file would hold the state from the last load
            // or save.
            MapModel(unicorn);
            
            var json = JsonUtility.ToJson(_model);
            var fileContent = string.IsNullOrEmpty(_encryptationKey) ? json : Encrypt(json);
            
            // Replaces the whole file each time; nothing is appended.
            File.WriteAllText(_filePath, fileContent);
        }

        private void MapModel(UnicornGameManager unicorn)
        {
            _model.food = unicorn.Status.Stats.Food.Value;
            _model.happiness = unicorn.Status.Stats.Happiness.Value;
            _model.energy = unicorn.Status.Stats.Energy.Value;
            _model.hygiene = unicorn.Status.SecondaryStats.Hygiene.Value;
            _model.pat = unicorn.Status.SecondaryStats.Pat.Value;
            _model.lastUpdateTime = unicorn.Status.LastUpdateTime;
            _model.timeWhenFellAsleep = unicorn.Status.TimeWhenFellAsleep;
            _model.lastTimeWakeUp = unicorn.Status.LastTimeWakeUp;
            _model.coins = unicorn.Status.Coins.Amount;
            _model.isAsleep = unicorn.Status.IsAsleep;

            // The list is grown or cut to the database's length and written by index, so entry i
            // always mirrors database item i and no entry of a longer earlier list stays in the file.
            if (_model.items == null)
            {
                _model.items = new List<UnicornModelItem>();
            }

            for (var i = _model.items.Count; i < unicorn.UnicornDatabase.Items.Length; i++)
            {
                _model.items.Add(new UnicornModelItem());
            }
            // Removes whatever lies past the database length. For example, a list of 5 with 3
            // database items removes 2 entries from index 3. A list of 2 first grows to 3 in the
            // loop above, then removes 0.
            _model.items.RemoveRange(unicorn.UnicornDatabase.Items.Length, _model.items.Count - unicorn.UnicornDatabase.Items.Length);

            for (var i = 0; i < unicorn.UnicornDatabase.Items.Length; i++)
            {
                _model.items[i].id = unicorn.UnicornDatabase.Items[i].Id;
                _model.items[i].unlocked = unicorn.UnicornDatabase.Items[i].Unlocked;
                _model.items[i].quantity = unicorn.UnicornDatabase.Items[i].Quantity;
            }

            // Apparels use the same grow, trim and index-copy scheme as items.
            if (_model.apparels == null)
            {
                _model.apparels = new List<UnicornModelApparel>();
            }
            
            for (var i = _model.apparels.Count; i < unicorn.UnicornDatabase.Apparels.Length; i++)
            {
                _model.apparels.Add(new UnicornModelApparel());
            }
            _model.apparels.RemoveRange(unicorn.UnicornDatabase.Apparels.Length, _model.apparels.Count - unicorn.UnicornDatabase.Apparels.Length);
            
            for (var i = 0; i < unicorn.UnicornDatabase.Apparels.Length; i++)
            {
                _model.apparels[i].id = unicorn.UnicornDatabase.Apparels[i].Id;
                _model.apparels[i].unlocked = unicorn.UnicornDatabase.Apparels[i].IsUnlocked;
                _model.apparels[i].purchased = unicorn.UnicornDatabase.Apparels[i].IsPurchased;
            }

            // _model.equipment and each of its slot objects must already exist, because the helper
            // writes into them rather than creating them.
            SesionEquipmentSlotToModelEquipmentSlot(_model.equipment.bodyColor, unicorn.Equipment.Body);
            SesionEquipmentSlotToModelEquipmentSlot(_model.equipment.eyesColor, unicorn.Equipment.Eyes);
            SesionEquipmentSlotToModelEquipmentSlot(_model.equipment.wings, unicorn.Equipment.Wings);
            SesionEquipmentSlotToModelEquipmentSlot(_model.equipment.hair, unicorn.Equipment.Hair);
            SesionEquipmentSlotToModelEquipmentSlot(_model.equipment.horn, unicorn.Equipment.Horn);
            SesionEquipmentSlotToModelEquipmentSlot(_model.equipment.mark, unicorn.Equipment.Mark);
            SesionEquipmentSlotToModelEquipmentSlot(_model.equipment.tail, unicorn.Equipment.Tail);
        }

        /// <summary>
        /// A null session slot leaves the model slot as it was. Otherwise all three ids are
        /// overwritten, with null standing for an empty choice.
        /// </summary>
        protected void SesionEquipmentSlotToModelEquipmentSlot(UnicornModelEquipmentSlot model, UnicornApparelSlot session)
        {
            if (session is null)
            {
                return;
            }

            model.id = session.Apparel == null ? null : session.Apparel.Id;
            model.primaryColorId = session.PrimaryColor == null ? null : session.PrimaryColor.Id;
            model.secondaryColorId = session.SecondaryColor == null ? null : session.SecondaryColor.Id;
        }

        /// <summary>
        /// Reverse of MapModel. Every saved item and apparel id must still exist in the database,
        /// or loading throws, so removing an asset breaks older saves that list it.
        /// </summary>
        private void MapManager(UnicornGameManager unicorn)
        {
            unicorn.Status.Stats.Food.Value = _model.food;
            unicorn.Status.Stats.Happiness.Value = _model.happiness;
            unicorn.Status.Stats.Energy.Value = _model.energy;
            unicorn.Status.SecondaryStats.Hygiene.Value = _model.hygiene;
            unicorn.Status.SecondaryStats.Pat.Value = _model.pat;
            unicorn.Status.LastUpdateTime = _model.lastUpdateTime;
            unicorn.Status.TimeWhenFellAsleep = _model.timeWhenFellAsleep;
            unicorn.Status.LastTimeWakeUp = _model.lastTimeWakeUp;
            unicorn.Status.Coins.Amount = _model.coins;
            unicorn.Status.IsAsleep = _model.isAsleep;

            // Database items that are not listed in the model keep their current values.
            for (var i = 0; i < _model.items.Count; i++)
            {
                var item = unicorn.UnicornDatabase.Items.FirstOrDefault(it => it.Id == _model.items[i].id);
                if (item == null)
                {
                    throw new Exception($"Invalid item with Id = {_model.items[i].id}");
                }
                item.Unlocked = _model.items[i].unlocked;
                item.Quantity = _model.items[i].quantity;
            }
            
            foreach (var apparel in _model.apparels)
            {
                var sesionApparel = unicorn.UnicornDatabase.Apparels.FirstOrDefault(it => it.Id == apparel.id);
                if (sesionApparel  == null)
                {
                    throw new Exception($"Invalid apparel with Id = {apparel.id}");
                }
                sesionApparel.IsUnlocked = apparel.unlocked;
                sesionApparel.IsPurchased = apparel.purchased;
            }
            
            // The slot order differs from MapModel, but each slot is mapped on its own, so the
            // order has no effect.
            ModelEquipmentSlotToSesionEquipmentSlot(unicorn, unicorn.Equipment.Body, _model.equipment.bodyColor);
            ModelEquipmentSlotToSesionEquipmentSlot(unicorn, unicorn.Equipment.Eyes, _model.equipment.eyesColor);
            ModelEquipmentSlotToSesionEquipmentSlot(unicorn, unicorn.Equipment.Hair, _model.equipment.hair);
            ModelEquipmentSlotToSesionEquipmentSlot(unicorn, unicorn.Equipment.Tail, _model.equipment.tail);
            ModelEquipmentSlotToSesionEquipmentSlot(unicorn, unicorn.Equipment.Horn, _model.equipment.horn);
            ModelEquipmentSlotToSesionEquipmentSlot(unicorn, unicorn.Equipment.Mark, _model.equipment.mark);
            ModelEquipmentSlotToSesionEquipmentSlot(unicorn, unicorn.Equipment.Wings, _model.equipment.wings);
        }

        /// <summary>
        /// A missing or empty saved id clears the whole slot, colors included.
        /// </summary>
        protected void ModelEquipmentSlotToSesionEquipmentSlot(UnicornGameManager manager, UnicornApparelSlot session, UnicornModelEquipmentSlot model)
        {
            if (model is null || string.IsNullOrEmpty(model.id))
            {
                session.Apparel = null;
                session.PrimaryColor = null;
                session.SecondaryColor = null;
                return;
            }

            // An unknown apparel id throws instead of leaving the slot empty.
            session.Apparel = manager.UnicornDatabase.Apparels.FirstOrDefault(it => it.Id == model.id);
            if (session.Apparel == null)
            {
                throw new Exception($"Apparel not found: {model.id}");
            }

            // A color is assigned only when the apparel allows changing it and an id was saved;
            // otherwise the slot's current color stays. First throws if no color has that id.
            if (session.Apparel.CanChangePrimaryColor && !string.IsNullOrEmpty(model.primaryColorId))
            {
                session.PrimaryColor = manager.UnicornDatabase.ApparelColors.First(it => it.Id == model.primaryColorId);
            }
            
            if (session.Apparel.CanChangeSecondaryColor && !string.IsNullOrEmpty(model.secondaryColorId))
            {
                session.SecondaryColor = manager.UnicornDatabase.ApparelColors.First(it => it.Id == model.secondaryColorId);
            }
        }

        /// <summary>
        /// Turns the text into UTF-16 bytes, encrypts them with AES, and returns Base64, so
        /// WriteAllText can store the result as text.
        /// </summary>
        public string Encrypt(string clearText)
        {
            byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
            
            using Aes encryptor = Aes.Create();
            // PBKDF2 derivation from the key string with a constant salt. Decrypt repeats exactly
            // this call and the same GetBytes order: 32 bytes for an AES-256 key, then the next 16
            // for the IV. Both must stay in step, or the derived key and IV differ.
            var pdb = new Rfc2898DeriveBytes(_encryptationKey, new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});
            encryptor.Key = pdb.GetBytes(32);
            encryptor.IV = pdb.GetBytes(16);
            using MemoryStream ms = new MemoryStream();
            
            using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateEncryptor(), CryptoStreamMode.Write))
            {
                cs.Write(clearBytes, 0, clearBytes.Length);
                // Close flushes the last padded block into ms, so ToArray must come after it.
                cs.Close();
            }
            
            clearText = Convert.ToBase64String(ms.ToArray());
            
            return clearText;
        }
        /// <summary>
        /// Reverse of Encrypt: Base64 text in, UTF-16 text out.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            // Base64 never contains spaces, so any space here stands for a '+' that was altered in
            // transit.
            cipherText = cipherText.Replace(" ", "+");
            
            // Throws FormatException when the text is not valid Base64.
            byte[] cipherBytes = Convert.FromBase64String(cipherText);
            using Aes encryptor = Aes.Create();
            var pdb = new Rfc2898DeriveBytes(_encryptationKey, new byte[] {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00});
            
            encryptor.Key = pdb.GetBytes(32);
            encryptor.IV = pdb.GetBytes(16);
            
            using MemoryStream ms = new MemoryStream();
            
            using (CryptoStream cs = new CryptoStream(ms, encryptor.CreateDecryptor(), CryptoStreamMode.Write))
            {
                cs.Write(cipherBytes, 0, cipherBytes.Length);
                // The final block and its padding are processed on Close, so that is where a
                // mismatched key or damaged data usually fails.
                cs.Close();
            }
            
            // Must use the same encoding as Encrypt, or the JSON comes back garbled.
            cipherText = Encoding.Unicode.GetString(ms.ToArray());
            
            return cipherText;
        }
    }
}
