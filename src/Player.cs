namespace RALNEDEX
{
    /// <summary>
    /// The player's choices, as indexes into GameManager's carsList and mapsList.
    /// </summary>
    [System.Serializable]
    public class Player
    {
        public int selectedCar;
        public int selectedMap;
    }
}
