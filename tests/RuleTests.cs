using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class RuleTests
{
    [Fact]
    public void EachLanguageLoadsFromTheShippedXmlAndAnUnknownIdGivesEmpty()
    {
        string[] languages = { "English", "German", "French", "Spanish", "Portuguese", "Italian", "Russian" };
        var exits = languages.Select(language =>
        {
            LocalizationManager.i.init(language);
            Assert.NotEqual("", LocalizationManager.i.GetText(LString.INSTRUCTIONS_TEXT));
            Assert.Equal("", LocalizationManager.i.GetText("NO_SUCH_ID"));
            return LocalizationManager.i.GetText(LString.EXIT);
        }).ToList();
        Assert.Equal("Beenden", exits[1]);
        Assert.Equal(7, exits.Distinct().Count());
    }
}
