/*
 * Pins down the game's static helpers with fixed inputs and expected outputs: Bezier path math,
 * Unix time stamps and clock strings, StrUtils parsing, StaticDataManger masking, file saving and
 * geometry, MapConfig grid cells, GlobalSettings, DeviceInfoUtil and FilterHelper. Tests that read
 * settings, screens, the device or scene objects call World.Start first, some with arguments that
 * change what it sets up. The rest call static methods directly.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class BezierTests
{
    /// <summary>
    /// Six collinear points one apart on x, from −1 to 4; the first and last only steer, so the
    /// curve runs from x 0 to 3, length 3.
    /// </summary>
    static readonly Vector3[] Line = { new Vector3(-1, 0, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(4, 0, 0) };

    [Fact]
    public void RespacesControlPointsEvenlyBetweenTheEnds()
    {
        // Four points over length 3 give three gaps of 1, landing on x 0, 1, 2 and 3, with a guide
        // at each end making six.
        Vector3[] cps = Bezier.parameterizeCPs(Line, 4, 0.001f);
        Assert.Equal(6, cps.Length);
        Assert.Equal(Vector3.zero, cps[1]);
        Assert.Equal(new Vector3(3, 0, 0), cps[4]);
        // The last argument is decimal precision, so each gap only has to round to 1.0.
        for (int i = 1; i < 4; i++) Assert.Equal(1f, Vector3.Distance(cps[i], cps[i + 1]), 1);
        // The leading guide mirrors the second point through the first: 0 + (0 − 1) puts it at x
        // −1.
        Assert.Equal(cps[1] + (cps[1] - cps[2]), cps[0]);
    }

    [Fact]
    public void GuideEndsMirrorTheirNeighbours()
    {
        // Each end gains a mirrored guide: 0 − (1 − 0) = −1 and 1 + (1 − 0) = 2.
        Vector3[] path = Bezier.controlPointGenerator(new[] { Vector3.zero, new Vector3(1, 0, 0) });
        Assert.Equal(new[] { new Vector3(-1, 0, 0), Vector3.zero, new Vector3(1, 0, 0), new Vector3(2, 0, 0) }, path);
    }

    [Fact]
    public void CurveOfAStraightPolylineRunsFromSecondToSecondLastPoint()
    {
        Assert.Equal(3f, Bezier.curveLength(Line), 3);
        Assert.Equal(Line[1], Bezier.Interp(Line, 0));
        Assert.Equal(Line[4], Bezier.Interp(Line, 1));
    }

    [Fact]
    public void AnglesAndRotations()
    {
        // The angle is taken in the xz plane, ignoring y, and kept in 0 to 360: +z is 90 and −z is
        // 270, not −90.
        Assert.Equal(0f, Bezier.PosAngleofVector(new Vector3(1, 5, 0)), 1);
        Assert.Equal(90f, Bezier.PosAngleofVector(new Vector3(0, 0, 1)), 1);
        Assert.Equal(270f, Bezier.PosAngleofVector(new Vector3(0, 0, -1)), 1);
        // A 90° turn carries (1, 0) to (0, 1), so positive angles turn counterclockwise.
        Vector2 r = Bezier.rotateAlongZAxis(new Vector2(1, 0), 90);
        Assert.Equal(0f, r.x, 2);
        Assert.Equal(1f, r.y, 2);
        // The y part is zeroed and the rest turned 90° from +x to +z.
        Vector3 y0 = Bezier.RotateY0Vector(new Vector3(1, 5, 0), 90);
        Assert.Equal(0f, y0.x, 2);
        Assert.Equal(0f, y0.y);
        Assert.Equal(1f, y0.z, 2);
    }
}

public class DateTimeUtilTests
{
    [Fact]
    public void TimestampOfAKnownDate()
    {
        // The seconds are turned into local time first, so the test passes in any time zone only
        // if GetTimeStamp converts back through UTC.
        DateTime local = DateTimeOffset.FromUnixTimeSeconds(1577836800).LocalDateTime;
        Assert.Equal(1577836800, DateTimeUtil.GetTimeStamp(local));
    }

    [Fact]
    public void TimeStringWrapsAtADay()
    {
        // 3725 s is 1 h, 2 min and 5 s; 90061 s is one day (86400 s) plus 3661 s, and the day is
        // dropped.
        Assert.Equal("01:02:05", DateTimeUtil.TranslateTimeToString(3725));
        Assert.Equal("01:01:01", DateTimeUtil.TranslateTimeToString(90061));
    }
}

public class StrUtilsTests
{
    [Fact]
    public void ShortArrayReadsTheQuotedListAndRejectsALeadingComma()
    {
        // Quotes around the list are stripped before splitting on commas; a leading comma or an
        // empty string gives null rather than an array.
        Assert.Equal(new short[] { 1, 2, 3 }, StrUtils.getShortAry("\"1,2,3\""));
        Assert.Null(StrUtils.getShortAry(",\"1\""));
        Assert.Null(StrUtils.getShortAry(""));
    }

    [Fact]
    public void IntArraysSplitOnTheirSeparators()
    {
        // The cases show only the text before the first comma is read, split on '|': "4|5,9" gives
        // 4 and 5, ",3" gives nothing.
        Assert.Equal(new[] { 4, 5 }, StrUtils.getIntAry2("4|5,9"));
        Assert.Empty(StrUtils.getIntAry2(",3"));
        Assert.Equal(new[] { 7 }, StrUtils.getIntAry2("7"));
        Assert.Equal(new List<int> { 1, 2 }, StrUtils.getIntAry1("1;2"));
        Assert.Equal(new List<int> { 1, 2 }, StrUtils.getIntAry3("1|2"));
    }

    [Fact]
    public void FloatListsTreatALoneZeroAsEmpty()
    {
        // A lone 0, even with spaces around it, stands for an empty list.
        Assert.Empty(StrUtils.getFloatAry3(" 0 "));
        Assert.Equal(new List<float> { 1.5f, 2f }, StrUtils.getFloatAry3("1.5|2"));
    }

    [Fact]
    public void ListsOfListsSplitGroupsOnSemicolonsIncludingASingleGroup()
    {
        // Groups split on ';' and values on '|', giving [[1, 2], [3]]; input without ';' is still
        // one group.
        List<List<float>> floats = StrUtils.getFloatListList("1|2;3");
        Assert.Equal(new List<float> { 1, 2 }, floats[0]);
        Assert.Equal(new List<float> { 3 }, floats[1]);
        Assert.Single(StrUtils.getFloatListList("1|2"));
        Assert.Equal(new List<int> { 1, 2 }, Assert.Single(StrUtils.getIntListList("1|2")));
    }

    [Fact]
    public void SubstringsAroundASeparator()
    {
        // SubStr keeps the part before " - " and throws when it is missing; SubLastStr keeps the
        // part after, or the whole string; getRoleDes keeps the last '|' part.
        Assert.Equal("ab", StrUtils.SubStr("ab - cd"));
        Assert.Throws<ArgumentOutOfRangeException>(() => StrUtils.SubStr("abc"));
        Assert.Equal("cd", StrUtils.SubLastStr("ab - cd"));
        Assert.Equal("abc", StrUtils.SubLastStr("abc"));
        Assert.Equal("c", StrUtils.getRoleDes("a|b|c"));
    }

    [Fact]
    public void StringListsTreatZeroAsEmpty()
    {
        // getStringList splits on ';' and getStringList2 on '|' with trimming; a lone 0 gives an
        // empty list in both.
        Assert.Empty(StrUtils.getStringList("0"));
        Assert.Equal(new List<string> { "a", "b" }, StrUtils.getStringList("a;b"));
        Assert.Empty(StrUtils.getStringList2(" 0 "));
        Assert.Equal(new List<string> { "a", "b" }, StrUtils.getStringList2("a|b"));
    }

    [Fact]
    public void FloatDifferenceIsCutWithOptionalSign()
    {
        // The result is the second value minus the first, cut to the given decimals with trailing
        // zeros dropped; a sign appears only when asked and only for a non-zero difference.
        Assert.Equal("0.2", StrUtils.getFloatToString(0.1f, 0.3f));
        Assert.Equal("+0.2", StrUtils.getFloatToString(0.1f, 0.3f, 2, true));
        Assert.Equal("-0.2", StrUtils.getFloatToString(0.3f, 0.1f, 2, true));
        Assert.Equal("0", StrUtils.getFloatToString(1f, 1f, 2, true));
        // A device whose culture writes decimals with a comma.
        CultureInfo culture = CultureInfo.CurrentCulture, comma = (CultureInfo)culture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Assert.Equal("0.2", StrUtils.getFloatToString(0.1f, 0.3f));
            Assert.Equal(new List<float> { 1.5f, 2f }, StrUtils.getFloatAry3("1.5|2"));
        }
        finally { CultureInfo.CurrentCulture = culture; }
    }

    [Fact]
    public void ReplaceStrFillsTheFirstPlaceholder()
    {
        // Every copy of the first {…} placeholder is replaced, a different later one is left, and
        // a string without braces throws.
        Assert.Equal("hi Bob, Bob {b}", StrUtils.replaceStr("hi {a}, {a} {b}", "Bob"));
        Assert.Throws<ArgumentOutOfRangeException>(() => StrUtils.replaceStr("no braces", "x"));
    }

    [Fact]
    public void SubStrLenKeepsTheLongestPrefixWithinTheByteLimit()
    {
        // ASCII letters count one each and the limit is inclusive (55 of 60 kept), so since 中 fits
        // in 4 but 中文 does not, each such character counts for more than two.
        Assert.Equal(55, StrUtils.subStrLen(new string('a', 60), 55).Length);
        Assert.Equal(10, StrUtils.subStrLen(new string('a', 60), 10).Length);
        Assert.Equal("sho", StrUtils.subStrLen("short", 3));
        Assert.Equal("中", StrUtils.subStrLen("中文字", 4));
    }
}

public class StaticDataMangerTests
{
    [Fact]
    public void SplitDropsQuotesAndBrackets()
    {
        // Brackets and quotes are dropped from the items; the literal null gives an empty list.
        Assert.Equal(new List<string> { "a", "b" }, StaticDataManger.splitByStr("[\"a\",\"b\"]", ","));
        Assert.Empty(StaticDataManger.splitByStr("null", ","));
    }

    [Fact]
    public void MaskedValuesRoundTripAndRawZeroReadsAsZero()
    {
        // The masked form differs from the value and unmasks back to it, while a raw 0 unmasks to
        // 0, so an unset field reads as zero.
        Assert.Equal(42, StaticDataManger.DesValue(StaticDataManger.EnValue(42)));
        Assert.NotEqual(42, StaticDataManger.EnValue(42));
        Assert.Equal(0, StaticDataManger.DesValue(0));
        // The float round trip only has to match 1.234 at three decimals, so the last decimal of
        // 1.2345 may be lost.
        Assert.Equal(1.234f, StaticDataManger.DesFloatValue(StaticDataManger.EnFloatValue(1.2345f)), 3);
        Assert.Equal(0f, StaticDataManger.DesFloatValue(0));
    }

    [Fact]
    public void SavedTextIsReadBackAndOverwritten()
    {
        string path = Path.Combine(World.Dir("files"), "data.txt");
        // The second, shorter save must replace the file, leaving none of the first text behind.
        StaticDataManger.SaveStrDataToFile(path, "1,2,3,4");
        StaticDataManger.SaveStrDataToFile(path, "5,6");
        Assert.Equal("5,6", StaticDataManger.ReadDataWithStrData(path));
    }

    [Fact]
    public void RectsOverlapByCentreAndContainByEdges()
    {
        // Overlap is judged by centres: centres 2 apart with half-widths summing to 2 touch and
        // count; 3 apart do not.
        Assert.True(StaticDataManger.isRectOverlap(new Rect(0, 0, 2, 2), new Rect(2, 0, 2, 2)));
        Assert.False(StaticDataManger.isRectOverlap(new Rect(0, 0, 2, 2), new Rect(3, 0, 2, 2)));
        World.Start();
        RectTransform a = new GameObject("a", typeof(RectTransform)).GetComponent<RectTransform>();
        RectTransform b = new GameObject("b", typeof(RectTransform)).GetComponent<RectTransform>();
        a.sizeDelta = b.sizeDelta = new Vector2(10, 10);
        // Ten-wide rects with centres 10 apart on x just touch, so they overlap; 11 apart on y
        // they do not.
        b.anchoredPosition3D = new Vector3(10, 0, 0);
        Assert.True(StaticDataManger.isRectOverlap(a, b));
        b.anchoredPosition3D = new Vector3(0, 11, 0);
        Assert.False(StaticDataManger.isRectOverlap(a, b));
        // Edges compare inclusively: an equal rect is contained, and a larger one never is.
        Assert.True(StaticDataManger.isRectContainRect(new Rect(0, 0, 10, 10), new Rect(0, 0, 10, 10)));
        Assert.True(StaticDataManger.isRectContainRect(new Rect(0, 0, 10, 10), new Rect(1, 1, 2, 2)));
        Assert.False(StaticDataManger.isRectContainRect(new Rect(1, 1, 2, 2), new Rect(0, 0, 10, 10)));
    }

    [Fact]
    public void CameraViewSizeAtADistance()
    {
        World.Start();
        Camera cam = new GameObject("cam").AddComponent<Camera>();
        cam.aspect = 2;
        Vector2 size = StaticDataManger.get3DWinSize(cam, 10);
        // 11.547 matches 2 × 10 × tan 30°, the height at distance 10 through a 60° vertical field
        // of view; the width is that times the aspect of 2.
        Assert.Equal(11.547f, size.y, 2);
        Assert.Equal(23.094f, size.x, 2);
    }

    [Fact]
    public void ParabolaAndItsInverse()
    {
        // The parabola starts at (0, 0), peaks at top (2, 4) and returns to 0 at x 4; in
        // getBeiserPosX, −1 picks the left root and 1 the right.
        Vector3 top = new Vector3(2, 4, 0);
        Assert.Equal(0f, StaticDataManger.getBeiserPosY(top, 0), 4);
        Assert.Equal(0f, StaticDataManger.getBeiserPosY(top, 4), 4);
        Assert.Equal(4f, StaticDataManger.getBeiserPosY(top, 2), 4);
        Assert.Equal(0f, StaticDataManger.getBeiserPosX(top, 0, -1), 4);
        Assert.Equal(4f, StaticDataManger.getBeiserPosX(top, 0, 1), 4);
    }

    [Fact]
    public void RandomNumberStaysBelowItsUpperBound()
    {
        // The upper bound is exclusive, so 3 to 5 gives 3 or 4; equal bounds give that value.
        for (int i = 0; i < 50; i++) Assert.InRange(StaticDataManger.getRandomNum(3, 5), 3, 4);
        Assert.Equal(5, StaticDataManger.getRandomNum(5, 5));
    }
}

public class MapConfigTests
{
    [Fact]
    public void CellOfAPointInBothModes()
    {
        // The cases fit cells 95 units wide: (100, 200) falls in cell (1, 2). The default mode
        // gives (0, 0) just below the origin, while false floors to (−1, −1), and −95 lands
        // exactly on −1.
        Assert.Equal(new Vector2(1, 2), MapConfig.getUnitPos(new Vector2(100, 200)));
        Assert.Equal(new Vector2(0, 0), MapConfig.getUnitPos(new Vector2(-10, -10)));
        Assert.Equal(new Vector2(-1, -1), MapConfig.getUnitPos(new Vector2(-10, -10), false));
        Assert.Equal(new Vector2(-1, -1), MapConfig.getUnitPos(new Vector2(-95, -95), false));
        Assert.Equal(new Vector2(1, 2), MapConfig.getUnitPos(new Vector2(100, 200), false));
    }

    [Fact]
    public void CellCentreAndIndex()
    {
        // The centre of cell (0, 1) sits half a cell in: 95 / 2 = 47.5 and 95 + 47.5 = 142.5.
        // Index 103 fits rows 50 cells wide: 2 × 50 + 3.
        Assert.Equal(new Vector3(47.5f, 142.5f, 0), MapConfig.getWorldPos(new Vector2(0, 1)));
        Assert.Equal(new Vector2(3, 2), MapConfig.getUnitPosByIndex(103));
    }
}

public class GlobalSettingsTests
{
    [Fact]
    public void ShippedSettingsGiveTheServerResPathAndPlatform()
    {
        World.Start();
        // The shipped server code CN picks the cn resource path and the default platform id.
        Assert.Equal(ServerCode.CN, GlobalSettings.serverCode);
        Assert.Equal("http://bundle.example", GlobalSettings.getSerIpAddr());
        Assert.Equal(ResourcePath.cn, GlobalSettings.getResPath());
        Assert.Equal(ThirdPlaformId.Default, GlobalSettings.getCurPlarformId());
    }

    [Fact]
    public void LocalServerCodeGivesTheLocalAddress()
    {
        // With the server code Local, the address comes from the last of the given values rather
        // than the third.
        World.Start(World.DataWithSettings("\"CN\"", "\"Local\"", "http://192.168.1.39", "http://127.0.0.1:1"));
        Assert.Equal("http://127.0.0.1:1", GlobalSettings.getSerIpAddr());
    }

    [Fact]
    public void LanguageComesFromSettingsUntilTheDeviceAnswers()
    {
        World.Start();
        // Until isLangBack is set, curLan ignores _curLan and returns the settings language,
        // English here.
        GlobalSettings._curLan = SystemLanguage.Chinese;
        Assert.Equal(SystemLanguage.English, GlobalSettings.curLan);
        GlobalSettings.isLangBack = true;
        Assert.Equal(SystemLanguage.Chinese, GlobalSettings.curLan);
    }
}

public class DeviceInfoUtilTests
{
    [Fact]
    public void PlatformNameAndScreenSize()
    {
        World.Start(device: true);
        Assert.Equal("UNITY_ANDROID", DeviceInfoUtil.GetPlatform());
        Screen.width = 640;
        Screen.height = 960;
        Assert.Equal(new Vector2(640, 960), DeviceInfoUtil.GetScreenResolutions());
        World.Start(device: false);
        Assert.Equal("UNITY_EDITOR", DeviceInfoUtil.GetPlatform());
    }
}

public class FilterHelperTests
{
    /// <summary>
    /// Each call reloads the word list, given as alternated groups, into the instance Manager
    /// returns.
    /// </summary>
    static FilterHelper Filter()
    {
        FilterHelper f = FilterHelper.Manager();
        f.InitFliterString(new TextAsset("(bad)|(evil)"));
        return f;
    }

    [Fact]
    public void BannedWordsAreFoundAndReplacedOnlyWhenAsked()
    {
        string text = "a bad evil";
        // With replacing off the text is kept; with it on, each banned word becomes two stars
        // whatever its length.
        Assert.True(Filter().IsStFilter(ref text, false));
        Assert.Equal("a bad evil", text);
        Assert.True(Filter().IsStFilter(ref text, true));
        Assert.Equal("a ** **", text);
        string clean = "fine";
        Assert.False(Filter().IsStFilter(ref clean, true));
    }

    [Fact]
    public void RegexFilterReplacesTheWholeText()
    {
        string text = "so bad";
        // Any match makes the regex filter replace the whole text, not just the word.
        Assert.True(Filter().IsStFilterByRegex(ref text));
        Assert.Equal("**", text);
    }

    [Fact]
    public void SymbolsAndRandomNames()
    {
        Assert.True(Filter().IsFilterSymbol("a b"));
        Assert.False(Filter().IsFilterSymbol("ab"));
        FilterHelper.Manager().InitRandomName(new TextAsset("Tom\nAnn"));
        // The pick is random, so only membership in the newline-separated list is checked.
        Assert.Contains(FilterHelper.Manager().getRandomName(), new[] { "Tom", "Ann" });
    }
}
