using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Force.DeepCloner;


namespace GalsaVan.Calbeto;

public partial class CalbetoAssemblyFileName
{
	public string _extension;

	public static readonly Regex regexProjectShortNameValidate = RegexProjectShortNameValidate();
	private static readonly Regex regexVer = RegexNumberVerValidate();
	private static readonly Regex regexLinkValidate = RegexLinkValidate();
	private static readonly Regex regexHumanUnderstandNameValidate = RegexHumanUnderstandNameValidate();
	private static readonly Regex regexExtensionValidate = new Regex("^([0-9a-zA-Z]+)$");


	[GeneratedRegex("^([0-9a-zA-Zа-яА-Я_]+)$")]
	private static partial Regex RegexProjectShortNameValidate();

	[GeneratedRegex("^([0-9]+)")]
	private static partial Regex RegexNumberVerValidate();

	/// <summary>
	/// A link is 1 to 5 digits, with no sign or letters.
	/// </summary>
	[GeneratedRegex("^[0-9]{1,5}$")]
	private static partial Regex RegexLinkValidate();

	/// <summary>
	/// The star lets Other be empty, and spaces and hyphens are allowed inside it.
	/// </summary>
	[GeneratedRegex("^([0-9a-zA-Zа-яА-Я_ -]*)$")]
	private static partial Regex RegexHumanUnderstandNameValidate();

	/// <summary>
	/// Сокращённое название проекта
	/// </summary>
	public string ProjectShortName { get; protected set; } = "[uninitialised]";

	/// <summary>
	/// Установить новое имя. А выпадает exception при неверной маске
	/// </summary>
	/// <param name="value">Новое значение</param>
	/// <returns>true, если значение не изменилось</returns>
	/// <exception cref="System.ArgumentException"></exception>
	public bool SetProjectShortName(string value)
	{
        var oldValue = this.ProjectShortName;
        if (!regexProjectShortNameValidate.IsMatch(value))
            throw new System.ArgumentException($"Неправильное сокращённое название проекта: «{value}», оно должно соответствовать: «{regexProjectShortNameValidate.ToString()}»!");
        ProjectShortName = value;
		// Returns true when the value is unchanged, not when the set succeeds. A rejected value
		// throws before the field changes.
		return String.Equals(oldValue, this.ProjectShortName);
    }


	/// <summary>
	/// Цепочка индексов, начиная со старшего, заполненная null до конца массива
	/// </summary>
	public ChainIndexType[] ChainIndexes = new ChainIndexType[5];

    /// <summary>
    /// Связь. Ссылка на какой-то другой объект. Пока только цифра, без букв.
    /// </summary>
    public string NumberLink { get; protected set; } = "[uninitialised]";

	/// <summary>
	/// Установить. А выпадает exception при неверной маске
	/// </summary>
	/// <param name="value">Новое значение. Или null</param>
	/// <returns>true, если значение не изменилось, иначе false</returns>
	/// <exception cref="System.Exception"></exception>
    public bool SetNumberLink(string? value)
    {
		var oldValue = NumberLink;
		if (value == null)
			NumberLink = null;
		else
		{
            if (!regexLinkValidate.IsMatch(value))
                throw new System.Exception("Неправильный линк: «" + value + "»!");
            NumberLink = value;
        }
        return String.Equals(oldValue, NumberLink);
    }

    /// <summary>
    /// Номер версии. null - ещё не версия. Начинается с 2 с буквой В
    /// </summary>
    public int? NumberVer { get; protected set; }


    /// <summary>
    /// Установить номер версии. А выпадает exception при отрицательном значении
    /// </summary>
    /// <param name="value">Новое значение</param>
    /// <returns>true, если значение не изменилось</returns>
    /// <exception cref="System.Exception"></exception>
    public bool SetNumberVer(int? value)
    {
        var oldValue = this.NumberVer;
        if (value == null) NumberVer = null;
        else
        {
            // Zero is accepted, and only negative values are rejected.
            if (value < 0)
                throw new System.Exception($"Версия не может быть отрицательной: «{value}»!");
            NumberVer = value;
        }
        return Object.Equals(oldValue, this.NumberVer);
    }

	/// <summary>
	/// Принимает само себя в виде строки, или ничего (null | ""). Остальное - исключение.
	/// </summary>
	/// <param name="s">Новое значение</param>
	/// <returns>true, если значение не изменилось</returns>
	/// <exception cref="System.Exception"></exception>
    public bool SetNumberVer(string? s)
    {
        // Both null and "" clear the version.
        if (s == null || s.Length == 0) return SetNumberVer((int?)null);
        
		return SetNumberVer(Int32.Parse(s));
    }



	/// <summary>
	/// Пользовательское имя - то, что удобно пользователю. Может быть "" (пусто)
	/// </summary>
	public string Other { get; protected set; } = "[uninitialised Other]";


    /// <summary>
    /// Установить новое имя. А выпадает exception при неверной маске
    /// </summary>
    /// <param name="value">Новое значение</param>
    /// <returns>true, если значение не изменилось</returns>
    /// <exception cref="System.ArgumentException"></exception>
    public bool SetOther(string value)
    {
        var oldValue = this.Other;
        if (!regexHumanUnderstandNameValidate.IsMatch(value))
            throw new System.ArgumentException($"Неправильное пользовательское название проекта: «{value}», оно должно соответствовать: «{regexHumanUnderstandNameValidate.ToString()}»!");
        Other = value;
        return String.Equals(oldValue, this.Other);
    }

    /// <summary>
    /// Сбрасывает все значения на значения по умолчанию, расширение - txt (без точки).
    /// </summary>
	public void Clear()
	{
		// This goes through the setter, so the default name must itself match
		// regexProjectShortNameValidate.
		SetProjectShortName("_projectShortName");
		for (int i = 0; i < ChainIndexes.Length; ++i)
			ChainIndexes[i] = null;
		NumberVer = null;
		NumberLink = null;
		Other = "clear_name";
		Extension = "txt";
    }

	/// <summary>
	/// Конструктор по умолчанию, вызывает Clear()
	/// </summary>
	public CalbetoAssemblyFileName()
	{
		Clear();
	}

	/// <summary>
	/// Распарсивает данные, записывая в класс. Перед разбором всегда вызывается Clear().
	/// </summary>
	/// <param name="projectName">Название, которое будет парсятся</param>
	/// <exception cref="System.Exception">Если некорректно API парсинга</exception>
	public void parse(string projectName)
	{
		Console.WriteLine("Парсим «" + projectName + "»");
        Clear();
        var temp = projectName;
		// The extension is everything after the last dot, so "P.10.12.a.b.jpg" yields "jpg" and
		// the dots before it stay in the name. A name with no dot throws here.
		var i = temp.LastIndexOf('.');
		if (i == -1) throw new System.Exception("Не удалось в названии распознать расширение файла после точки!");
		// здесь расширение
		Extension = temp.Substring(i + 1); temp = temp.Substring(0, i);
		// далее shortname
		i = temp.IndexOf('.');
		// The project short name ends at the first remaining dot and must match
		// regexProjectShortNameValidate, so it cannot contain dots or hyphens.
		if (i == -1) throw new System.Exception("Не удалось в названии распознать название проекта до точки!");
		// здесь название страны, проекта и иногда других элементов
		SetProjectShortName(temp.Substring(0, i)); temp = temp.Substring(i + 1);

		// далее цепочка - 10.12.12.34.34
		for (int chainIndexCount = 0; chainIndexCount < ChainIndexes.Length; ++chainIndexCount)
		{
			// Any of the four separators ends an index, but only a dot continues the chain. For
			// "10.12-7_В4_x" the chain is 10 and 12, and "7_В4_x" is left for the link and
			// version.
			var closedIndex = temp.IndexOfAny(['.','-','_',' ']);
			if (closedIndex == -1) {
				// If no separator remains, the rest of the text is not taken as an index. Reaching
				// this point with fewer than two indexes is an error.
				if (chainIndexCount >= 2) break; // нет ошибки
				throw new System.Exception("Не может быть меньше 2 чисел цепи индекса.");
            }
			var closedChar = temp[closedIndex];
			if (chainIndexCount >= ChainIndexes.Length)
				throw new System.Exception("Не может быть больше " + ChainIndexes.Length + " чисел цепи индекса.");
            var indexText = temp.Substring(0, closedIndex);
			// Indexes fill the array from position 0, and unused slots keep the null set by
			// Clear().
			ChainIndexes[chainIndexCount] = new ChainIndexType(indexText);
            temp = temp.Substring(closedIndex+1);
			if (closedChar != '.') break;
        }
		//  далее линк
		i = temp.IndexOfAny(['.','-','_',' ']); // обрезаем до первого .-_ пробела. Вдруг после них В?
		if (i != -1)
		{
			var linkText = temp.Substring(0, i);
			// Any exception in this block leaves temp uncut, so the segment is read again as a
			// possible version or as part of Other.
			try
			{
				SetNumberLink(linkText);
				if (linkText.Length == 0) throw new System.Exception("Не может быть В без номера");
				temp = temp.Substring(linkText.Length + 1);
			} catch (System.Exception) { }
		}
		// далее версия
		i = temp.IndexOfAny(['.', '-', '_', ' ']); // обрезаем до первого .-_ пробела. Вдруг после них В?
		if (i != -1)
		{
			var versionText = temp.Substring(0, i);
			try
			{
				// A version segment must start with the letter 'В'. Any other first character
				// leaves the segment to Other.
				if (versionText[0] != 'В') throw new Exception("Это не версия");
				versionText = versionText.Substring(1,versionText.Length-1);
				if (versionText.Length == 0) throw new System.Exception("Не может быть В без номера");
				// Int32.Parse throws on non-digits or on values past Int32.MaxValue. The catch
				// below then keeps the whole segment in Other.
				SetNumberVer(versionText);
				// The +2 skips the letter and the separator. For "В4_x", "4" is parsed and temp
				// becomes "x".
				temp = temp.Substring(versionText.Length + 2);
			}
			catch (System.Exception) { }
		}
		// далее дополнительное имя
		// This assigns the field directly, so the result is not checked against
		// regexHumanUnderstandNameValidate as SetOther would check it.
		Other = temp;
	}

	/// <summary>
	/// Точно так же, как и parse
	/// </summary>
	/// <param name="projectName">Название, которое будет парсятся</param>
	/// <exception cref="System.Exception">Если некорректно API парсинга</exception>
	public CalbetoAssemblyFileName(string projectName) {
		parse(projectName);
	}

	/// <summary>
	/// Свойство расширения файла
	/// </summary>
	/// <exception cref="System.Exception">некорректное имя файла</exception>
	public string Extension
	{
		get => _extension;
		set
		{
			// Regex.IsMatch throws ArgumentNullException on null, so a null extension never gets
			// stored.
			if (!regexExtensionValidate.IsMatch(value))
				throw new System.Exception("Неправильное разрешение файла: «" + value + "»!");
			_extension = value;
        }
	}


	/// <summary>
	/// Создать новую версию. Те же символы проекта, но версия - выше. 
	/// Или инкрементируется существующая версия, или если не было номера версии - ставится 2.
	/// </summary>
	/// <returns></returns>
	public CalbetoAssemblyFileName createNewVersion()
	{
        // A shallow clone shares the ChainIndexes array with this instance, so changing an index
        // in one changes the other.
        var newVersion = this.ShallowClone();
        // копирование создаёт нормальную версию, без использования конструктора по умолчанию. Потому нужно всё равно следить, чтобы всё было согласованно и корректно!
        if (!newVersion.NumberVer.HasValue) newVersion.NumberVer = 2; // Если версии не было, то ставится 2.
        else
        {
            newVersion.NumberVer = newVersion.NumberVer.GetValueOrDefault(1) + 1;
        }
        return newVersion;
    }


	/// <summary>
	/// Экспортируем имя в вид:
	/// _projectName.10.12.12.34.В4_Какое-то дополнительное имя экспортированного файла.jpg
	/// </summary>
	/// <returns></returns>
	public string ExportFilename()
	{
		var chainIndexesString = "";
		foreach (var chainIndex in ChainIndexes)
			if (chainIndex != null)
				chainIndexesString += "." + chainIndex.ToString();
        // For project "P", chain 10 and 12, link "7", version 4, Other "x" and extension "jpg",
        // the result is "P.10.12-7_В4_x.jpg". An empty Other still leaves the "_" before the dot.
        return $"{ProjectShortName}{chainIndexesString}{(NumberLink != null ? "-" + NumberLink : "")}{(NumberVer!= null ? $"_В{NumberVer}" : "")}_{Other}.{Extension}";
	}



}
