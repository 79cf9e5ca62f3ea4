using UnityEngine;

namespace RALNEDEX
{
    /// <summary>
    /// Scene 1: builds the selected map, places the selected car on it, has the camera follow the car
    /// and hides the loading screen.
    /// </summary>
    public class LevelManager : MonoBehaviour
    {
        public Map.Map map;
        public Camera.SmoothFollow smoothFollow;
        public Transform carSpawnPosition;

        private void Start()
        {
            EventManager.StartListening(Map.Map.EventMapLoaded, OnMapLoaded);
            StartCoroutine(Serializable.Map.FromResource(GameManager.instance.mapsList[GameManager.instance.player.selectedMap], map.LoadMap));
        }

        private void OnMapLoaded()
        {
            EventManager.StopListening(Map.Map.EventMapLoaded, OnMapLoaded);

            new Car.Builder()
                .SetOwner(this)
                .SetCarResource(GameManager.instance.carsList[GameManager.instance.player.selectedCar].Clone())
                .SetParent(transform)
                .SetLocalPosition(carSpawnPosition.localPosition)
                .Build(out GameObject carGameObject, out Car.Car car);

            smoothFollow.SetTarget(carGameObject.transform);
            EventManager.TriggerEvent(Canvas.LoadingCanvas.ListenerHideCanvas);
        }
    }
}
