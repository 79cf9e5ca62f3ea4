using UnityEngine;

namespace RALNEDEX.Car
{
    /// <summary>
    /// A built car; its object bears the car's name.
    /// </summary>
    public class Car : MonoBehaviour
    {
        public CarResource carResource;
        public bool engineMuted;
        public bool movementDisabled;
    }
}
