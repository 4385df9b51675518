/// <summary>
/// Screen aspect ratios by index, with 255 meaning no ratio.
/// </summary>
public enum ScreenAspect : byte
{
	None = 255,
	ASPECT_5_4 = 0,
	ASPECT_4_3 = 1,
	ASPECT_3_2 = 2,
	ASPECT_16_10 = 3,
	ASPECT_5_3 = 4,
	ASPECT_16_9 = 5
}
