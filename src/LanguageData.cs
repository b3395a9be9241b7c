/// <summary>
/// One row of the language table, one text per language.
/// </summary>
public class LanguageData
{
    public string EN;
    public string CN;
    public string TC;
}
