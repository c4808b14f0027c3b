/*
 * Saves and loads the game state as one file in the persistent data folder. A save has each
 * AbstractSerialiser under RootGO, inactive ones included, write into a fresh AllDataContainer,
 * one per frame. The container is then binary-serialised, Base64-encoded, encrypted with
 * StringCypher and written to the name plus fileExt. A load runs these steps backwards and hands
 * the container to the same serialisers. Static events report the end of a save, a file read and a
 * deserialise, and Awake must run first because it sets the folder path.
 */
namespace BrariMex {

	using UnityEngine;
	using System.Runtime.Serialization.Formatters.Binary;
	using System.IO;
	using System.Collections;

	public class BinarySaver : MonoBehaviour {

        /// <summary>
        /// Filled in Awake; every save and load path is combined from it.
        /// </summary>
        [HideInInspector]
        public string pathStart;
        /// <summary>
        /// Appended to each file name on both save and load, so a name such as slot1 maps to
        /// slot1.dat.
        /// </summary>
        [HideInInspector]
        public string fileExt = ".dat";

        /// <summary>
        /// Key passed to StringCypher by both SaveToDisk and Load.
        /// </summary>
        private string phrase = "SAVE_PHRASE_PLACEHOLDER";

        /// <summary>
        /// Raised by SaveToDisk only when the caller asked for notification, with the file name
        /// used.
        /// </summary>
        public static event FinishedSaveFile OnFinishedSaveFile;
        public static event FinishedLoadFile OnFinishedLoadFile;
        public static event FinishedDeserialise OnFinishedDeserialise;

        public delegate void FinishedSaveFile(bool success, string fileName);
        public delegate void FinishedLoadFile(bool success);
        public delegate void FinishedDeserialise(bool success);

        void Awake()
        {
            pathStart = Application.persistentDataPath;
            print(pathStart);
        }

        public void PressLoad(string fileName)
        {
            StartCoroutine(CoPressLoad(fileName));
        }
        
		public void PressSave()
		{
			StartCoroutine(CoPressSave(string.Empty, true));
		}

		/// <summary>
		/// Runs over several frames: each serialiser writes its section and then the coroutine
		/// yields, so ten serialisers take about ten frames before anything reaches disk.
		/// </summary>
		IEnumerator CoPressSave(string fileName, bool notify)
		{
			AllDataContainer allData = new AllDataContainer();

			GameObject rootGo = RootGO.instance.gameObject;
			AbstractSerialiser[] serialisers = rootGo.GetComponentsInChildren<AbstractSerialiser>(true);
			int serCount = serialisers.Length;

			for (int i = 0; i < serCount; i++)
			{
				serialisers[i].OnSerialise(ref allData);
				yield return null;
			}

			// The fallback name is read after the serialisers run, because it comes from the
			// saveGameName they wrote into gameManagerData.
			if (string.IsNullOrEmpty(fileName))
			{
				fileName = allData.gameManagerData.saveGameName;
			}

			byte[] allDataData = ObjectToByteArray(allData);
			string allDataString = System.Convert.ToBase64String(allDataData);

            SaveToDisk(allDataString, fileName, notify);
		}

		/// <summary>
		/// Returns null for null input, or when serialisation throws, after printing the error.
		/// </summary>
		byte[] ObjectToByteArray(object obj)
		{
			byte[] arrBytes = null;

			if (obj == null)
			{
				return null;
			}

			BinaryFormatter bf = new BinaryFormatter();
			using (var ms = new MemoryStream())
			{
				try
				{
					bf.Serialize(ms, obj);
					arrBytes = ms.ToArray();
				}
				catch (System.Exception e)
				{
					print("Failed converting object to byte array: " + e.Message);
				}
			}
			return arrBytes;
		}

		AllDataContainer ByteArrayToObject(byte[] arrBytes)
		{
            AllDataContainer oObject = null;

			using (var memStream = new MemoryStream())
			{
				var binForm = new BinaryFormatter();
				// SaveDataBinder decides how stored type names map to types while deserialising.
				binForm.Binder = new SaveDataBinder();
				try
				{
					memStream.Write(arrBytes, 0, arrBytes.Length);
					// Rewinds to the start so Deserialize reads the bytes just written.
					memStream.Seek(0, SeekOrigin.Begin);

                    oObject = (AllDataContainer)binForm.Deserialize(memStream);
				}
				catch (System.Exception e)
				{
					print("Failed converting byte array to object: " + e.Message);
				}
			}
			return oObject;
		}

		/// <summary>
		/// Load has already raised OnFinishedLoadFile by the time this continues; an empty result
		/// means a missing or unreadable file and ends with success false.
		/// </summary>
		IEnumerator CoPressLoad(string fileName)
		{
            string allDataString = Load(fileName);

            bool success = false;
            if (!string.IsNullOrEmpty(allDataString))
            {
                byte[] allDataData = System.Convert.FromBase64String(allDataString);

                var allData = ByteArrayToObject(allDataData);

                GameObject rootGo = RootGO.instance.gameObject;
                AbstractSerialiser[] serialisers = rootGo.GetComponentsInChildren<AbstractSerialiser>(true);
                // Data that did not deserialise into a container is handed to no serialiser.
                int serCount = allData == null ? 0 : serialisers.Length;

                for (int i = 0; i < serCount; i++)
                {
                    serialisers[i].OnDeserialise(ref allData);
                    yield return null;
                }

                // Success means the container was rebuilt and handed to the serialisers, not that
                // each serialiser applied it.
                success = allData != null;
            }

			// Raised on the missing-file path as well as after the serialisers.
			if (OnFinishedDeserialise != null) {
				OnFinishedDeserialise(success);
			}
		}

		void SaveToDisk(string data, string fileName, bool notify)
		{
			bool success = false;

			string cypheredData = StringCypher.Encrypt(data, phrase);
            string fileNameExt = fileName + fileExt;
			string fullPathName = Path.Combine(pathStart, fileNameExt);

			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Create(fullPathName);
			try
			{
				bf.Serialize(file, cypheredData);
                success = true;
			}
			catch (System.Exception e)
			{
				print("Failed saving to disk: " + e.Message);
			}
			finally
			{
				file.Close();
			}

			// Autosaves pass notify false, so they finish without this event.
			if (notify && OnFinishedSaveFile != null) {
				OnFinishedSaveFile(success, fileName);
			}
		}

        public void AutoSave(string fileName)
        {
            StartCoroutine(CoPressSave(fileName, false));
        }

        /// <summary>
        /// Returns the decrypted Base64 text, or an empty string when the file is missing or
        /// reading fails.
        /// </summary>
        public string Load(string fileName)
        {
            bool success = false;

            string fileNameExt = fileName + fileExt;
            string fullPathName = Path.Combine(pathStart, fileNameExt);

            string locDataString = string.Empty;
            if (File.Exists(fullPathName))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SaveDataBinder();
                FileStream file = File.Open(fullPathName, FileMode.Open);

                string cypheredData = string.Empty;
                try
                {
                    cypheredData = (string)bf.Deserialize(file);
                    locDataString = StringCypher.Decrypt(cypheredData, phrase);
                    success = true;
                }
                catch (System.Exception e)
                {
                    print("Failed loading from disk: " + e.Message);
                }
                finally
                {
                    file.Close();
                }
            }

            if (OnFinishedLoadFile != null)
            {
                OnFinishedLoadFile(success);
            }

            return locDataString;
        }
	}
}
