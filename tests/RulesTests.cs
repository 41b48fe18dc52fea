using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MyJSONTests
{
    [Fact]
    public void ReadsNestedObjectsArraysNumbersAndNull()
    {
        MyJSON json = new MyJSON().Initialize("{\"status\":\"ok\",\"config\":{\"MAX\":50,\"RATE\":1.5},\"list\":[{\"n\":\"a\"},{\"n\":\"b\"}],\"nothing\":null,\"neg\":-300}");

        Assert.Equal("ok", json.GetObject("status").GetString());
        Assert.Equal(50, json.GetObject("config").GetObject("MAX").GetInt());
        Assert.Equal(1.5f, json.GetObject("config").GetObject("RATE").GetFloat(0f));
        Assert.Equal(new[] { "a", "b" }, json.GetObject("list").GetArray().ConvertAll(o => o.GetObject("n").GetString()));
        Assert.Null(json.GetObject("nothing"));
        Assert.Equal(-300, json.GetObject("neg").GetInt());
        Assert.Equal(7, json.GetObject("status").GetInt(7));
    }
}

public class LanguageManagerTests
{
    [Fact]
    public void FallsBackToEnglishAndUnknownStrings()
    {
        LanguageManager languages = new LanguageManager(42);
        Assert.Null(languages.index);

        languages.ChangeLanguage(LanguageManager.Languages.English);
        Assert.Equal("SPIN", languages.GetLocalizedString(LanguageManager._string.spin));
        Assert.Equal("?????", languages.GetLocalizedString(99));

        languages.ChangeLanguage((int)LanguageManager.Languages.German);
        Assert.Equal("DREHEN", languages.GetLocalizedString(0));
        languages.ChangeLanguage(-1);
        Assert.Equal("DREHEN", languages.GetLocalizedString(LanguageManager._string.spin));
    }
}
