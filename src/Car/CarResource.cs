namespace RALNEDEX.Car
{
    /// <summary>
    /// An entry of the car list.
    /// </summary>
    [System.Serializable]
    public class CarResource
    {
        public string name;

        public CarResource Clone()
        {
            return (CarResource)MemberwiseClone();
        }
    }
}
