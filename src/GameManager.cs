/*
 * Loads the game's data in a coroutine spread over three frames and shares it through the static
 * instance. Code that starts later checks languageLoaded and mapListLoaded, while code already
 * listening gets EventLanguageLoaded and EventMapListLoaded.
 */
using System.Collections;
using System.Collections.Generic;
using RALNEDEX.Canvas;
using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// Starts the game in scene 0 and lives through every scene: loads the language, the car list and
    /// the map list, announcing each, then hides the loading screen.
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        public static string EventLanguageLoaded = "RALNEDEX.GameManager.EventLanguageLoaded";
        public static string EventMapListLoaded = "RALNEDEX.GameManager.EventMapListLoaded";

        public static GameManager instance;

        public Language language;
        public bool languageLoaded;

        public List<Car.CarResource> carsList;

        public List<Serializable.Map.Resource> mapsList;
        public bool mapListLoaded;

        public Player player = new Player();

        /// <summary>
        /// The car and map files hold an object with an items array, the wrapper JsonUtility needs
        /// around a list.
        /// </summary>
        [System.Serializable]
        private class Items<T>
        {
            public List<T> items;
        }

        private void Awake()
        {
            // The last GameManager to wake becomes instance, and DontDestroyOnLoad keeps it
            // through scene changes.
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        private IEnumerator Start()
        {
            language = Load<Language>("Language/ru");
            languageLoaded = true;
            EventManager.TriggerEvent(EventLanguageLoaded);
            // carsList gets no flag or event; it is set before mapListLoaded, so that flag also
            // means the cars are there.
            yield return null;

            carsList = Load<Items<Car.CarResource>>("cars").items;
            yield return null;

            mapsList = Load<Items<Serializable.Map.Resource>>("maps").items;
            mapListLoaded = true;
            EventManager.TriggerEvent(EventMapListLoaded);

            EventManager.TriggerEvent(LoadingCanvas.ListenerHideCanvas);
        }

        private static T Load<T>(string path)
        {
            // The path is relative to Resources and has no extension; a missing file throws here
            // and ends the Start coroutine.
            return JsonUtility.FromJson<T>(Resources.Load<TextAsset>(path).text);
        }
    }
}
