/*
 * Start menu canvas. On enable it also turns on the shared menu object, and its public methods are
 * button targets for opening a link, sharing, the shop-unavailable alert and switching to the car
 * selection canvas. Escape, which is the Android back key, asks for confirmation before the game
 * quits.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace RALNEDEX.Canvas
{
    public class MainMenuCanvas1 : GUI
    {
        public Text gameName;
        public Text donate;
        public Text startGame;
        public Text share;
        public Text shop;

        public GameObject menuGameObject;

        public GameObject carSelectCanvas;

        public MainMenuCanvas1()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();   
            menuGameObject.SetActive(true);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        /// <summary>
        /// Escape maps to the Android back button.
        /// </summary>
        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                // A null negative callback means the no button only closes the dialog.
                Android.AlertYesNo(GameManager.instance.language.Get("@quitTitle"),
                    GameManager.instance.language.Get("@quitMessage"),
                    QuitAlertPositiveListener,
                    null);
            }
        }

        /// <summary>
        /// The dialog calls this from the Java side, so the quit is queued as a coroutine through
        /// MainThreadManager instead of calling Application.Quit inside the callback.
        /// </summary>
        public void QuitAlertPositiveListener()
        {
            MainThreadManager.Enqueue(QuitGame());
        }

        public IEnumerator QuitGame()
        {
            Application.Quit();
            yield break;
        }

        public void OpenUrl(string url)
        {
            Application.OpenURL(url);
        }

        public void Share()
        {
            Android.Share();
        }

        public void AlertShopNotAvailable()
        {
            Android.Alert(GameManager.instance.language.Get("@storeNotAvailableTitle"),
                GameManager.instance.language.Get("@storeNotAvailableString"));
        }

        /// <summary>
        /// Hides this canvas and the shared menu object before it activates the car selection
        /// canvas.
        /// </summary>
        public void GoToCarSelectionMenu()
        {
            gameObject.SetActive(false);
            menuGameObject.SetActive(false);
            carSelectCanvas.SetActive(true);
        }
    }
}
