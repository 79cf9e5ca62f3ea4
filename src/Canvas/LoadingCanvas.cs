/*
 * Loading screen that persists across scenes, shows a random localized title and is shown or
 * hidden from anywhere through two named events. A duplicate in a newly loaded scene destroys
 * itself in Awake, and the remaining copy subscribes in Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace RALNEDEX.Canvas
{
    public class LoadingCanvas : GUI
    {
        /*
         * Интерфейсная составляющая показа загрузки
         */
        public static string ListenerShowCanvas = "OG.Canvas.LoadingCanvas.ListenerShowCanvas";
        public static string ListenerHideCanvas = "OG.Canvas.LoadingCanvas.ListenerHideCanvas";

        public Text randomText;

        private List<string> titles;

        private void Start()
        {
            // Keeps this canvas across scene loads so the hide event can still reach it after the
            // new scene opens.
            DontDestroyOnLoad(this);

            EventManager.StartListening(ListenerShowCanvas, ShowLoadingCallback);
            EventManager.StartListening(ListenerHideCanvas, HideLoadingCallback);
        }

        private void Awake()
        {
            if (FindObjectsOfType(GetType()).Length > 1)
            {
                Destroy(gameObject);
            }
        }

        protected override void OnLanguageLoaded()
        {
            base.OnLanguageLoaded();

            titles = GameManager.instance.language.loadTitles;
            // Random.Range with int bounds excludes the upper bound, so with 5 titles the index
            // runs from 0 to 4; an empty list has no valid index, and the lookup throws.
            randomText.text = titles[Random.Range(0, titles.Count)];
        }

        public void ShowLoadingCallback()
        {
            // Picks a new title on each show, so repeated loads can show different lines.
            randomText.text = titles[Random.Range(0, titles.Count)];
            gameObject.SetActive(true);
        }

        public void HideLoadingCallback()
        {
            gameObject.SetActive(false);
        }
    }
}
