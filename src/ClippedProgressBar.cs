/// <summary>
/// The shield's countdown bar: a CircleProgressBar drawn with a clipped sprite.
/// </summary>
public class ClippedProgressBar : CircleProgressBar {}
