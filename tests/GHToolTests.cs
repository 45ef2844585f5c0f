/*
 * Exercises GHTool's helpers with xUnit: CSV row parsing, enum and JSON value conversion with
 * their fallbacks, time and string formatting, version and colour helpers, moving a point between
 * cameras, and logging each document's characters. Where a failure is expected, the test runs the
 * call through Log.Of and checks the text it gives for the logged message, then checks the
 * fallback value. The scene objects that a test creates are cleared by Dispose after each test.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GHToolTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so UnloadScene empties
    /// the engine's lists. The cameras made in one test are then never found by a later one.
    /// </summary>
    public void Dispose() { Engine.UnloadScene(); }

    [Fact]
    public void ParseRowSplitsOnCommasKeepingQuotedOnesAndUnquoting()
    {
        string[] row = GHTool.ParseRow("name,\"Smith, John\",\"x\",7");
        // Only the first five slots are compared. The trailing null shows that the array has more
        // slots than fields, with the unused ones left null. The comma inside "Smith, John" stays
        // and the quotes go.
        Assert.Equal(new[] { "name", "Smith, John", "x", "7", null }, row.Take(5));
    }

    [Fact]
    public void ParseRowKeepsEmptyFieldsAndDropsAnUnclosedQuote()
    {
        // Two commas in a row keep an empty field.
        Assert.Equal(new[] { "a", "", "b", null }, GHTool.ParseRow("a,,b").Take(4));
        Assert.Equal(new[] { "", "c", null }, GHTool.ParseRow("\"\",c").Take(3));
        // An unclosed quote drops the whole rest of the row, so only "a" is left before the nulls.
        Assert.Equal(new[] { "a", null }, GHTool.ParseRow("a,\"b,c").Take(2));
        // A quoted field may begin with a comma, which stays part of the field's text.
        Assert.Equal(new[] { ",b", null }, GHTool.ParseRow("\",b\"").Take(2));
    }

    [Fact]
    public void EnumsConvertToAndFromTheirNames()
    {
        Assert.Equal("Jump", GHTool.GetEnumString(Move.Jump));
        Assert.Equal("Walk", GHTool.GetEnumString((object)Move.Walk));
        Assert.Equal(Move.Jump, GHTool.GetEnum<Move>("Jump"));
        Move bad = Move.Walk;
        // An unknown name yields Move.None rather than leaving the old value, and it is logged.
        Assert.Contains("Failed to convert <Fly>", Log.Of(() => bad = GHTool.GetEnum<Move>("Fly")));
        Assert.Equal(Move.None, bad);
        string name = null;
        // A value that is not an enum still gives its ToString text, here "5", after the log line.
        Assert.Contains("<5> is not an enum.", Log.Of(() => name = GHTool.GetEnumString((object)5)));
        Assert.Equal("5", name);
    }

    [Fact]
    public void JsonValuesConvertToTheTypesAsked()
    {
        Assert.Equal(new List<int> { 1, 2, 3 }, GHTool.ParseJsonToList<int>("[1, 2, 3]"));
        Assert.Equal(new List<string> { "a", "b" }, GHTool.ParseJsonToList<string>("[\"a\", \"b\"]"));
        // The values have the types MiniJSON gives: a whole number comes as a long (5L), and other
        // values come as strings.
        Dictionary<string, object> data = new Dictionary<string, object>
        {
            { "count", 5L }, { "ratio", "2.5" }, { "name", "Ann" }, { "when", "2024-03-01" }, { "move", "Jump" }
        };
        Move move;
        Assert.True(GHTool.TryConvert("Jump", out move));
        Assert.Equal(Move.Jump, move);
        // The long 5L comes back as the int 5. A missing key gives the default that was passed in.
        Assert.Equal(5, GHTool.GetValueOrDefault("count", data, -1));
        Assert.Equal(-1, GHTool.GetValueOrDefault("missing", data, -1));
        Assert.Equal(Move.Jump, GHTool.GetValueOrDefault<Move>("move", data));
        Assert.Equal(5, GHTool.GetValueOrEmpty<int>("count", data));
        Assert.Empty(GHTool.GetValueOrEmpty<List<int>>("missing", data));
        Assert.Equal("Ann", GHTool.GetStringFromDict("name", data));
        Assert.Equal(2.5f, GHTool.GetFloatFromDict("ratio", data));
        Assert.Equal(new DateTime(2024, 3, 1), GHTool.GetDateTimeFromDict("when", data));

        Dictionary<string, object> raw = new Dictionary<string, object> { { "1", "true" }, { "2", "7" }, { "3", null } };
        Assert.Equal(new Dictionary<int, string> { { 1, "true" }, { 2, "7" } }, GHTool.ConvertJSONDict<int, string>(new Dictionary<string, object> { { "1", "true" }, { "2", "7" } }));
        // Only "7" parses as an int. Both "true" and null become 0, and their keys are kept.
        Assert.Equal(new Dictionary<string, int> { { "1", 0 }, { "2", 7 }, { "3", 0 } }, GHTool.ConvertToIntDictionary(raw));
        Assert.Equal(new Dictionary<string, bool> { { "1", true }, { "2", false }, { "3", false } }, GHTool.ConvertToBoolDictionary(raw));
        Assert.Equal(new DateTime(2024, 3, 1), GHTool.ConvertToTimeDictionary(data)["when"]);
        // A value that is not a date gives DateTime.MinValue, and its key stays in the dictionary.
        Assert.Equal(DateTime.MinValue, GHTool.ConvertToTimeDictionary(data)["name"]);
        List<object> items = new List<object> { 1.5, "2", "true" };
        // The double 1.5 stays and "2" parses as 2, while "true" gives 0. In the int list, 1.5
        // gives 0 rather than being cut to 1.
        Assert.Equal(new List<double> { 1.5, 2, 0 }, GHTool.ConvertToDoubleList(items));
        Assert.Equal(new List<int> { 0, 2, 0 }, GHTool.ConvertToIntList(items));
        Assert.Equal(new List<bool> { false, false, true }, GHTool.ConvertToBoolList(items));
        // A field that does not parse becomes 0 in its place, so the list keeps one entry for each
        // field.
        Assert.Equal(new List<double> { 1.5, 0, 3 }, GHTool.ParseStringToListDouble("1.5,x,3"));
        CultureInfo culture = CultureInfo.CurrentCulture;
        // Under a culture whose decimal separator is a comma, "1.5,0.25" must still split on the
        // comma and read the dot as a decimal point. The finally block restores the culture so
        // later tests are unaffected.
        CultureInfo commaDecimals = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        commaDecimals.NumberFormat.NumberDecimalSeparator = ",";
        commaDecimals.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = commaDecimals;
        try { Assert.Equal(new List<double> { 1.5, 0.25 }, GHTool.ParseStringToListDouble("1.5,0.25")); }
        finally { CultureInfo.CurrentCulture = culture; }
        Assert.Equal(new List<int> { 4, 0 }, GHTool.ParseStringToListInt("4,y"));
    }

    [Fact]
    public void FailedConversionsFallBackAndAreLogged()
    {
        int number;
        Assert.False(GHTool.TryConvert("abc", out number));
        // A null input fails the conversion instead of giving a default.
        Assert.False(GHTool.TryConvert<int>(null, out number));
        Dictionary<string, object> data = new Dictionary<string, object> { { "name", "Ann" }, { "none", null } };
        // "Ann" cannot become an int, so the default 7 is returned.
        Assert.Equal(7, GHTool.GetValueOrDefault("name", data, 7));
        Move move;
        Assert.False(GHTool.TryConvert("Fly", out move));
        Assert.Equal(Move.Walk, GHTool.GetValueOrDefault("name", data, Move.Walk));
        Assert.Equal(0, GHTool.GetValueOrEmpty<int>("none", data));
        // The string "x" becomes 0, while the list keeps both entries.
        Assert.Equal(new List<int> { 1, 0 }, GHTool.ParseJsonToList<int>("[1, \"x\"]"));

        Dictionary<int, string> converted = null;
        // The entry with the key "x" fails to convert, is logged and is skipped, and the entry
        // with key 2 is still kept.
        string log = Log.Of(() => converted = GHTool.ConvertJSONDict<int, string>(new Dictionary<string, object> { { "x", "a" }, { "2", "b" } }));
        Assert.Contains("ConvertJSONDict failed at entry: [x: a]", log);
        Assert.Equal(new Dictionary<int, string> { { 2, "b" } }, converted);
        // A null value prints as nothing after the colon, and the entry is left out.
        Assert.Contains("ConvertJSONDict failed at entry: [n: ]", Log.Of(() => Assert.Empty(GHTool.ConvertJSONDict<string, int>(new Dictionary<string, object> { { "n", null } }))));
        Assert.Contains("Key does not exist in Dictionary data:age", Log.Of(() => Assert.Equal("", GHTool.GetStringFromDict("age", data))));
        Assert.Contains("Dictionary data is null for age", Log.Of(() => Assert.Equal(0f, GHTool.GetFloatFromDict("age", null))));
    }

    [Fact]
    public void TimesAreShownInTheirFormats()
    {
        // 125 seconds is 2 minutes 5 seconds, giving "02:05s". 3725 seconds is 1 hour 2 minutes 5
        // seconds, giving "01:02m" with the seconds dropped. The suffix tells which of the two
        // forms was used.
        Assert.Equal("02:05s", GHTool.ShowTimeIn_HHMM_AND_MMSS(125));
        Assert.Equal("01:02m", GHTool.ShowTimeIn_HHMM_AND_MMSS(3725));
        // 3900 seconds gives 1h5m. A part that is zero is left out, as with 3600 and 300.
        Assert.Equal("1h5m", GHTool.ShowTimeIn_HHh_MMm(3900));
        Assert.Equal("1h", GHTool.ShowTimeIn_HHh_MMm(3600));
        Assert.Equal("5m", GHTool.ShowTimeIn_HHh_MMm(300));
        // The day count shows only when it is not zero.
        Assert.Equal("1d 02:03:04", GHTool.ShowTimeSpan(new TimeSpan(1, 2, 3, 4)));
        Assert.Equal("02:03:04", GHTool.ShowTimeSpan(new TimeSpan(2, 3, 4)));
        // 26.5 hours prints as 26 hours rather than wrapping into days. Likewise 1 day 2 hours 3
        // minutes prints as 26:03.
        Assert.Equal("26:30:00", GHTool.ShowTimeSpanHoursMinutesSeconds(TimeSpan.FromHours(26.5)));
        Assert.Equal("2:03:04", GHTool.ShowTimeSpanHoursMinutesSecondsNoLeadingZero(new TimeSpan(2, 3, 4)));
        Assert.Equal("26:03", GHTool.ShowTimeSpanHoursMinutes(new TimeSpan(1, 2, 3, 0)));
        Assert.Equal("03:04", GHTool.ShowTimeSpanMinutesSeconds(new TimeSpan(2, 3, 4)));
        // 13:05 shows as 01:05pm, and a morning hour keeps its leading zero.
        Assert.Equal("01:05pm", GHTool.ShowTimeSpanHoursMinutesAMPM(new TimeSpan(13, 5, 0)));
        Assert.Equal("09:30am", GHTool.ShowTimeSpanHoursMinutesAMPM(new TimeSpan(9, 30, 0)));
    }

    [Fact]
    public void TimesOfADayOrMoreAndAroundNoonAndMidnight()
    {
        // 86400 seconds is 24 hours and 174600 seconds is 48.5 hours, so the hours keep counting
        // past a day.
        Assert.Equal("24:00m", GHTool.ShowTimeIn_HHMM_AND_MMSS(86400));
        Assert.Equal("48:30m", GHTool.ShowTimeIn_HHMM_AND_MMSS(48.5f * 3600));
        // Noon counts as pm, and hour 0 shows as 12 with am.
        Assert.Equal("12:00pm", GHTool.ShowTimeSpanHoursMinutesAMPM(new TimeSpan(12, 0, 0)));
        Assert.Equal("12:15am", GHTool.ShowTimeSpanHoursMinutesAMPM(new TimeSpan(0, 15, 0)));
    }

    [Fact]
    public void StringsAreFormattedOrGivenBackAndReplacedOnce()
    {
        Assert.Equal("1-2", GHTool.Format("{0}-{1}", 1, 2));
        Assert.Equal("<a>", GHTool.Format("<{0}>", "a"));
        Assert.Equal("ab", GHTool.Format("{0}{1}", "a", "b"));
        Assert.Equal("abc", GHTool.Format("{0}{1}{2}", "a", "b", "c"));
        string formatted = null;
        // When there are fewer arguments than placeholders, the call logs and gives back the
        // format unchanged.
        Assert.Contains("has missing params", Log.Of(() => formatted = GHTool.Format("{0} {1}", "a")));
        Assert.Equal("{0} {1}", formatted);

        string result;
        Assert.True(GHTool.TryFormat("{0}!", out result, "hi"));
        Assert.Equal("hi!", result);
        // On a failed format, TryFormat returns false and puts the format itself in the result.
        Assert.False(GHTool.TryFormat("{1}", out result, "hi"));
        Assert.Equal("{1}", result);

        // Only the first match is replaced. A search text that is absent or null leaves the input
        // as it is.
        Assert.Equal("a1b{x}", GHTool.ReplaceStringInString("a{x}b{x}", "{x}", "1"));
        Assert.Equal("abc", GHTool.ReplaceStringInString("abc", "{x}", "1"));
        Assert.Equal("abc", GHTool.ReplaceStringInString("abc", null, "1"));
    }

    [Fact]
    public void MajorVersionsAndColoursWithAlpha()
    {
        // The part after the first dot is compared as a number, so 10 ranks above 9. A part that
        // is not a number, a version without a dot, and null all give 0.
        Assert.True(GHTool.GetMajorAppVersion("2.10.3") > GHTool.GetMajorAppVersion("2.9"));
        Assert.True(GHTool.GetMajorAppVersion("2.9") > GHTool.GetMajorAppVersion("2.1"));
        Assert.Equal(0, GHTool.GetMajorAppVersion("2.x"));
        Assert.Equal(0, GHTool.GetMajorAppVersion("7"));
        Assert.Equal(0, GHTool.GetMajorAppVersion(null));
        // Only the alpha changes, and the red, green and blue values are kept.
        Color faded = GHTool.getColorWithAlpha(new Color(0.1f, 0.2f, 0.3f, 1), 0.5f);
        Assert.Equal(new Color(0.1f, 0.2f, 0.3f, 0.5f), faded);
    }

    [Fact]
    public void APointKeepsItsScreenSpotFromOneCameraToAnother()
    {
        // Near has 1080 / (2 * 5) = 108 pixels per unit, so (1,1,0) lands on screen at (1068, 648,
        // 10). Far has 54 pixels per unit at x 10, so that spot maps back to (108/54 + 10, 108/54,
        // 10 - 10) = (12, 2, 0).
        Camera near = new GameObject("Near").AddComponent<Camera>();
        near.transform.position = new Vector3(0, 0, -10);
        Camera far = new GameObject("Far").AddComponent<Camera>();
        far.transform.position = new Vector3(10, 0, -10);
        far.orthographicSize = 10;
        Vector3 moved = GHTool.ConvertCameraPosition(new Vector3(1, 1, 0), near, far);
        Assert.Equal(new Vector3(12, 2, 0), moved);
        Assert.Equal(far.WorldToScreenPoint(moved), near.WorldToScreenPoint(new Vector3(1, 1, 0)));
    }

    [Fact]
    public void EachDocumentsCharactersAreLoggedOnce()
    {
        // The method is passed in as the action. Each label should be followed in the log by its
        // document's distinct characters.
        string log = Log.Of(GHTool.RemoveDuplicateCharFromString);
        string[] labels = { "ASIAN", "KOREAN", "RUSSIAN" };
        // The files pair with the labels by index, so RoWInfo goes with "RUSSIAN".
        string[] files = { "AsianInfo", "KoreanInfo", "RoWInfo" };
        for (int i = 0; i < files.Length; i++)
        {
            string text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Documents", files[i] + ".txt"));
            Assert.Contains(labels[i] + new string(text.Distinct().ToArray()), log);
        }
    }
}
