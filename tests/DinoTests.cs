using System.Globalization;
using Xunit;

public class DinoTests
{
    [Fact]
    public void D1_start_answers_permissions_starts_analytics_and_turns_depth_off()
    {
        using (var s = new Scene("dino"))
        {
            s.Do("answer CAMERA NEVER_ASK\nframe");
            Assert.Contains("analytics: session start", s.Log);
            Assert.Contains("permission: RECORD_AUDIO GRANTED", s.Log);
            Assert.Contains("Tango: depth camera rate DISABLED", s.Log);
            Assert.Contains("host: force camera permission, never ask True", s.Log);
        }
    }

    [Fact]
    public void D20_two_letter_code_of_the_system_language()
    {
        CultureInfo old = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal("de", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
            CultureInfo.CurrentCulture = new CultureInfo("hi-IN");
            Assert.Equal("en", LanguageHelper.Get2LetterISOCodeFromSystemLanguage());
        }
        finally
        {
            CultureInfo.CurrentCulture = old;
        }
    }
}
