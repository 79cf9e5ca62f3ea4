/*
 * Map selection canvas that fills a scroll view with one item per map once the map list is
 * available, either right away on enable or when the map-list-loaded event fires. The items are
 * built only once per canvas instance, and the first map is preselected. Escape returns to car
 * selection, and GoToMap shows the loading canvas and loads build index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace RALNEDEX.Canvas
{
    public class MainMenuCanvas3 : GUI
    {
        public GameObject canvasCarSelection;
        public RectTransform scollViewContent;
        public GameObject mapSelectionItemPrefab;

        /// <summary>
        /// Guards OnMapListLoaded so that enabling the canvas again does not add a second set of
        /// items.
        /// </summary>
        private bool mapItemsLoaded;

        public MainMenuCanvas3()
        {
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (GameManager.instance.mapListLoaded)
            {
                OnMapListLoaded();
            }
            else
            {
                EventManager.StartListening(GameManager.EventMapListLoaded, OnMapListLoaded);
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        private void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                GoToCarSelection();
            }
        }

        public void GoToCarSelection()
        {
            gameObject.SetActive(false);
            canvasCarSelection.SetActive(true);
        }

        public void GoToMap()
        {
            EventManager.TriggerEvent(LoadingCanvas.ListenerShowCanvas);

            SceneManager.LoadScene(1);
        }

        public void OnMapListLoaded()
        {
            if (mapItemsLoaded)
            {
                return;
            }

            EventManager.StopListening(GameManager.EventMapListLoaded, OnMapListLoaded);

            // Resets the choice to the first map; item 0 then calls Select below, which sets the
            // same index and raises the selection event.
            GameManager.instance.player.selectedMap = 0;

            scollViewContent.gameObject.SetActive(true);
            // Content height is 200 per map; for example, 3 maps give 600, which matches the
            // 200-high items stacked below.
            scollViewContent.SetHeight(200 * GameManager.instance.mapsList.Count);

            for (int i = 0; i < GameManager.instance.mapsList.Count; i++)
            {
                GameObject go = Instantiate(mapSelectionItemPrefab);
                go.name = "Map #" + i;
                RectTransform rt = go.GetComponent<RectTransform>();
                rt.SetPositionOfPivot(new Vector2(0.5f, 0f));
                rt.SetHeight(200);
                // Setting transform.parent keeps the world transform, so localScale is reset to
                // one afterwards to keep the prefab's size under the canvas scale.
                go.transform.parent = scollViewContent.transform;
                go.transform.localScale = Vector3.one;
                // Items are spaced 200 apart downward in local space: item 0 at y -200, item 2 at
                // y -600.
                go.transform.localPosition = new Vector3(0, -200 * (i + 1), 0);

                MapSelectionItem mapSelectionItem = go.GetComponent<MapSelectionItem>();
                // Load subscribes the item to the selection event, so every earlier item is
                // already listening when item 0 calls Select.
                mapSelectionItem.Load(GameManager.instance.mapsList[i], i);

                if (i == GameManager.instance.player.selectedMap)
                {
                    mapSelectionItem.Select();
                }
            }

            mapItemsLoaded = true;
        }
    }
}
