/// <summary>
/// Which GameManager value a CustomLabelData shows.
/// </summary>
public enum LabelDatType
{
		Accorn,
		Coin,
		PriceContinues,
		Mts
}
