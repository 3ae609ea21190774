using System.Linq;
using UnityEngine;
using Xunit;

public class LangManagerTests
{
    static LangManager NewLangManager()
    {
        Engine.Reset();
        return new GameObject("LangManager").AddComponent<LangManager>();
    }

    [Fact]
    public void BothLanguagesHoldTheSameKeys()
    {
        LangManager lm = NewLangManager();
        var en = lm.langs[(int)LangType.en].Keys.OrderBy(k => k);
        var ru = lm.langs[(int)LangType.ru].Keys.OrderBy(k => k);
        Assert.NotEmpty(en);
        Assert.Equal(en, ru);
    }

    [Fact]
    public void GetByKeyReadsTheCurrentLanguageUpperCasedByDefault()
    {
        LangManager lm = NewLangManager();
        lm.currentLanguage = LangType.en;
        Assert.Equal("LOADING", lm.getByKey("loading"));
        Assert.Equal("Loading", lm.getByKey("loading", false));
        lm.currentLanguage = LangType.ru;
        Assert.NotEqual("LOADING", lm.getByKey("loading"));
    }

    [Fact]
    public void AddKeyLangWritesRuOnlyForRuAndEnglishOtherwise()
    {
        LangManager lm = NewLangManager();
        lm.addKeyLang("ru", "k1", "ru value");
        lm.addKeyLang("de", "k2", "en value");
        Assert.Equal("ru value", lm.langs[(int)LangType.ru]["k1"]);
        Assert.False(lm.langs[(int)LangType.en].ContainsKey("k1"));
        Assert.Equal("en value", lm.langs[(int)LangType.en]["k2"]);
        Assert.Throws<System.ArgumentException>(() => lm.addKeyLang("ru", "k1", "again"));
    }
}
