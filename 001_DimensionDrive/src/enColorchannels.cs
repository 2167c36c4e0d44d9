/// <summary>
/// Colour channel choice: all channels together, or only red, blue or green.
/// </summary>
public enum enColorchannels
{
	all,
	red,
	blue,
	green
}
