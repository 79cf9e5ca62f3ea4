namespace RALNEDEX
{
    /// <summary>
    /// A point in double precision, for building hills.
    /// </summary>
    public struct Vector3d
    {
        public double x, y, z;

        public Vector3d(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }
}
