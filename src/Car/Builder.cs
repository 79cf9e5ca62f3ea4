/*
 * Creates a car object under a given parent at a local position and gives it a Car carrying the
 * resource and the mute and movement flags. It then starts a coroutine on the owner that triggers
 * EventCarBuilded a frame later. Each setter returns the builder so calls chain, and Build reads
 * the owner and the resource, so both must be set before it.
 */
using System.Collections;
using UnityEngine;

namespace RALNEDEX.Car
{
    /// <summary>
    /// Builds a car under a parent; EventCarBuilded follows a frame later, from a coroutine on the owner.
    /// </summary>
    public class Builder
    {
        public static string EventCarBuilded = "RALNEDEX.Car.Builder.EventCarBuilded";

        private MonoBehaviour owner;
        private CarResource carResource;
        private bool muteEngine;
        private bool disableMovement;
        private Transform parent;
        private Vector3 localPosition;

        public Builder SetOwner(MonoBehaviour owner)
        {
            this.owner = owner;
            return this;
        }

        public Builder SetCarResource(CarResource carResource)
        {
            this.carResource = carResource;
            return this;
        }

        public Builder MuteEngine(bool muteEngine)
        {
            this.muteEngine = muteEngine;
            return this;
        }

        public Builder DisableMovement(bool disableMovement)
        {
            this.disableMovement = disableMovement;
            return this;
        }

        public Builder SetParent(Transform parent)
        {
            this.parent = parent;
            return this;
        }

        public Builder SetLocalPosition(Vector3 localPosition)
        {
            this.localPosition = localPosition;
            return this;
        }

        public void Build(out GameObject carGameObject, out Car car)
        {
            // The object takes the resource's name, so a Clone of a list entry still names the car
            // as in the list.
            carGameObject = new GameObject(carResource.name);
            carGameObject.transform.parent = parent;
            carGameObject.transform.localPosition = localPosition;

            car = carGameObject.AddComponent<Car>();
            car.carResource = carResource;
            car.engineMuted = muteEngine;
            car.movementDisabled = disableMovement;

            // The event waits one frame, so a listener that subscribes right after Build returns,
            // in the same frame, still receives it.
            owner.StartCoroutine(Builded());
        }

        private static IEnumerator Builded()
        {
            yield return null;
            EventManager.TriggerEvent(EventCarBuilded);
        }
    }
}
