namespace USBSpect
{
	/// <summary>
	/// Basic point. No getters or setters to make it faster.
	/// </summary>
	public struct Point2D
	{
		public double X;
		public double Y;

		public Point2D(double x, double y)
		{
			X = x;
			Y = y;
		}
	}

	/// <summary>
	/// Basic 3d point. No getters or setters to make it faster.
	/// </summary>
	public struct Point3D
	{
		public double X;
		public double Y;
		public double Z;

		public Point3D(double x, double y, double z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}
