/// <summary>
/// Wave shapes, numbered 0 to 5: sinus, triangle, square, sawtooth, inverted saw and noise.
/// </summary>
public enum enWaveFunctions
{
	sinus,
	triangle,
	square,
	sawtooth,
	inverted_saw,
	noise
}
