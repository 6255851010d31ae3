namespace Grid
{
	/// <summary>
	/// One bit per neighbour direction; masks of neighbours are ORed together.
	/// </summary>
	[System.Flags]
	public enum Flags
	{
		None		= 0,
		North		= 1 << 0,
		NorthEast	= 1 << 1,
		East		= 1 << 2,
		EastSouth	= 1 << 3,
		South		= 1 << 4,
		SouthWest	= 1 << 5,
		West		= 1 << 6,
		WestNorth	= 1 << 7
	}
}
