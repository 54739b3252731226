using System.Text.RegularExpressions;

namespace GalsaVan.Calbeto;

/// <summary>
/// One number of an index chain, kept as its text, so "07" is written back as "07".
/// </summary>
public partial class ChainIndexType
{
	[GeneratedRegex("^[0-9]+$")]
	private static partial Regex RegexNumberValidate();

	private readonly string _text;

	/// <exception cref="System.ArgumentException">The text is not a number.</exception>
	public ChainIndexType(string text)
	{
		if (!RegexNumberValidate().IsMatch(text))
			throw new ArgumentException($"Индекс цепи должен быть числом: «{text}»!");
		_text = text;
	}

	public override string ToString() => _text;
}
