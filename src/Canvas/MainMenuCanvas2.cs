/*
 * Car selection canvas that sits between the start menu and map selection. Escape goes back to the
 * start menu, and the buttons go forward to map selection or load the test scene directly.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RALNEDEX.Canvas
{
    public class MainMenuCanvas2 : GUI
    {
        public Text vehicleSelection;
        public Text back;
        public Text next;

        public GameObject menuGameObject;

        public GameObject startMenuCanvas;
        public GameObject mapSelectionCanvas;

        public MainMenuCanvas2()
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
            
        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                GoToStartMenu();
            }
        }

        /// <summary>
        /// Turns off the shared menu object as well as this canvas before it shows the start menu.
        /// </summary>
        public void GoToStartMenu()
        {
            gameObject.SetActive(false);
            menuGameObject.SetActive(false);
            startMenuCanvas.SetActive(true);
        }

        /// <summary>
        /// Unlike GoToStartMenu, this leaves menuGameObject active while the map list is shown.
        /// </summary>
        public void GoToMapSelection()
        {
            gameObject.SetActive(false);
            mapSelectionCanvas.SetActive(true);
        }

        /// <summary>
        /// Raises the show-loading event before LoadScene so the persistent loading canvas is
        /// visible while the scene at build index 2 loads.
        /// </summary>
        public void StartTestLevel()
        {
            EventManager.TriggerEvent(LoadingCanvas.ListenerShowCanvas);
            SceneManager.LoadScene(2);
        }
    }
}
