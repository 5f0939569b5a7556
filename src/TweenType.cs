/// <summary>
/// Which tween pair an ActivateTween plays.
/// </summary>
public enum TweenType
{
		TransformTween,
		AlphaTween,
		ScaleTween
}
