/*
 * Car preview for the selection menu. It builds a silent, non-moving copy of the selected car
 * under this object, and the next and previous buttons step through the car list. While a preview
 * is being built, both buttons are disabled and the name shows a loading string; the builder's
 * completion event turns back on the buttons that stay within range and shows the car's name.
 * Every step reads and changes the selected index in the player data.
 */
using UnityEngine;
using UnityEngine.UI;
using RALNEDEX.Car;

namespace RALNEDEX.Canvas
{
    public class MainMenuObject2 : MonoBehaviour
    {
        public Transform carSpawnPosition;

        public Button buttonNextCar;
        public Button buttonPrevCar;

        public Text carName;

        private GameObject goCar;
        private Car.Car car;

        public MainMenuObject2()
        {

        }

        private void OnEnable()
        {
            // At either end of the list the matching button is disabled; setting enabled turns off
            // only the Button component, so it stays visible but ignores clicks.
            if (GameManager.instance.player.selectedCar == 0)
                buttonPrevCar.enabled = false;

            if (GameManager.instance.player.selectedCar == GameManager.instance.carsList.Count - 1)
                buttonNextCar.enabled = false;

            // A preview that already exists is kept when the object is disabled and enabled again.
            if (goCar == null)
            {
                SpawnCarPreview();
            }
        }

        private void OnDisable()
        {
        }

        private void SpawnCarPreview()
        {
            buttonPrevCar.enabled = false;
            buttonNextCar.enabled = false;

            carName.text = GameManager.instance.language.Get("@loading");

            // The listener is added before Build so the completion event is caught even if it
            // fires during the Build call itself.
            EventManager.StartListening(Builder.EventCarBuilded, OnCarPreviewSpawned);
            new Builder()
                .SetOwner(this)
                .SetCarResource(GameManager.instance.carsList[GameManager.instance.player.selectedCar].Clone())
                .MuteEngine(true)
                .DisableMovement(true)
                .SetParent(transform)
                .SetLocalPosition(carSpawnPosition.localPosition)
                .Build(out goCar, out car);
        }

        private void DestroyCarPreview()
        {
            // Destroy is deferred to the end of the frame, so the old preview still exists while
            // the new one is being built.
            Destroy(goCar);
        }

        private void OnCarPreviewSpawned()
        {
            EventManager.StopListening(Builder.EventCarBuilded, OnCarPreviewSpawned);

            if (GameManager.instance.player.selectedCar > 0)
                buttonPrevCar.enabled = true;

            // With 4 cars, index 3 leaves next off and index 0 leaves previous off; any index
            // between them turns both back on.
            if (GameManager.instance.player.selectedCar < GameManager.instance.carsList.Count - 1)
                buttonNextCar.enabled = true;

            carName.text = car.name;
        }

        /// <summary>
        /// Disabled buttons do not fire, so stepping only happens when a neighbouring car exists,
        /// and the index stays between 0 and Count - 1.
        /// </summary>
        public void SelectNextCarPreview()
        {
            GameManager.instance.player.selectedCar++;
            DestroyCarPreview();
            SpawnCarPreview();
        }

        public void SelectPrevCarPreview()
        {
            GameManager.instance.player.selectedCar--;
            DestroyCarPreview();
            SpawnCarPreview();
        }
    }
}
