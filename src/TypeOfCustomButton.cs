/// <summary>
/// What a CustomButtons click does.
/// </summary>
public enum TypeOfCustomButton
{
		RateUs,
		Watch,
		Mission,
		Gift,
		Char
}
