/*
 * One row in the map list. Load shows placeholder text, starts loading the map's details in a
 * coroutine and subscribes to the shared selection event; OnMapLoaded then fills in the fields
 * that are not empty. Selecting a row tints it, stores its index as the player's map and raises
 * the event, and each other subscribed row answers by resetting its own tint.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEDEX.Serializable;

namespace RALNEDEX.Canvas
{
    using Map = RALNEDEX.Serializable.Map;

    public class MapSelectionItem : MonoBehaviour
    {
        public static string EventItemSelected = "OG.Canvas.MapSelectionItem.EventItemSelected";

        public Text mapName;
        public Text authorName;
        public Text mapDescription;

        public int index;

        /// <summary>
        /// Set by Select so the row that raises the selection event skips the Unselect call it gets
        /// from its own event.
        /// </summary>
        private bool ignoreOneUnselect;

        public MapSelectionItem()
        {

        }

        public void Load(Map.Resource mapResource, int index)
        {
            mapName.text = GameManager.instance.language.Get("@loading");
            authorName.text = string.Empty;
            mapDescription.text = string.Empty;
            this.index = index;

            StartCoroutine(Map.FromResource(mapResource,OnMapLoaded));

            EventManager.StartListening(EventItemSelected, Unselect);
        }

        public void OnMapLoaded(Map map)
        {
            // Empty fields keep the loading placeholder or the empty strings set in Load.
            if (!string.IsNullOrEmpty(map.name))
            {
                mapName.text = map.name;
            }

            if (!string.IsNullOrEmpty(map.authorName))
            {
                authorName.text = map.authorName;
            }

            if (!string.IsNullOrEmpty(map.description))
            {
                mapDescription.text = map.description;
            }
        }

        public void Select()
        {
            Image im = GetComponent<Image>();
            im.color = new Color(0, 255, 0, 255);
            // Set before the event is triggered because this row is also subscribed and will
            // receive it.
            ignoreOneUnselect = true;

            GameManager.instance.player.selectedMap = index;

            EventManager.TriggerEvent(EventItemSelected);

            Debug.Log("Selected map index = " + GameManager.instance.player.selectedMap);
        }

        public void Unselect()
        {
            // Other rows, and this row on any later event, reset their tint here.
            if(ignoreOneUnselect)
            {
                ignoreOneUnselect = false;
                return;
            }

            Image im = GetComponent<Image>();
            im.color = new Color(255, 255, 255, 125);
        }

        /// <summary>
        /// Releasing the pointer always selects, so tapping a row that is already selected raises
        /// the event again.
        /// </summary>
        public void OnPointerUp()
        {
            Select();
        }
    }
}
