/*
 * Calls two library helpers directly, as a caller would: a SerializableDictionary through its
 * serialize and deserialize callbacks, and WaterUtility.ClipPointsAgainstEdge on a polygon held in
 * a SimpleFixedSizedList. After each clip, Points copies the list into an array so the whole
 * polygon can be compared at once.
 */
using Game2DWaterKit.Utils;
using UnityEngine;
using Xunit;

/// <summary>The library pieces that nothing in the game calls, used as their callers would.</summary>
public class LibraryPiecesTests
{
    [Fact]
    public void SerializableDictionarySurvivesARoundTripAndARepeatedKeyKeepsItsLastValue()
    {
        var saved = StringIntDictionary.New<StringIntDictionary>();
        saved.dictionary["cash"] = 5;
        saved.dictionary["day"] = 2;
        // The two callbacks together move the entries out to the keys and values arrays and back,
        // so the count and the value checked below come from the rebuild.
        saved.OnBeforeSerialize();
        saved.OnAfterDeserialize();
        Assert.Equal(2, saved.dictionary.Count);
        Assert.Equal(5, saved.dictionary["cash"]);

        // Both private arrays are set by reflection to stand in for loaded data with a repeated
        // key; the rebuild keeps the later value, 3.
        var keys = typeof(SerializableDictionary<string, int>).GetField("keys", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var values = typeof(SerializableDictionary<string, int>).GetField("values", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        var loaded = new StringIntDictionary();
        keys.SetValue(loaded, new[] { "day", "day" });
        values.SetValue(loaded, new[] { 1, 3 });
        loaded.OnAfterDeserialize();
        Assert.Single(loaded.dictionary);
        Assert.Equal(3, loaded.dictionary["day"]);
    }

    [Fact]
    public void WaterUtilityClipsASquareAgainstAHorizontalThenAVerticalEdge()
    {
        // A capacity of 8 leaves room beyond the square's four corners.
        var points = new SimpleFixedSizedList<Vector2>(8);
        points.Add(new Vector2(0, 0)); points.Add(new Vector2(2, 0)); points.Add(new Vector2(2, 2)); points.Add(new Vector2(0, 2));

        // With these flags the kept part is y ≥ 1: the two bottom corners move up to (0,1) and
        // (2,1).
        Assert.False(WaterUtility.ClipPointsAgainstEdge(points, true, true, 1f));
        Assert.Equal(new[] { new Vector2(0, 1), new Vector2(2, 1), new Vector2(2, 2), new Vector2(0, 2) }, Points(points));

        // The vertical edge at x = 1 keeps the left half: (2,1) and (2,2) become (1,1) and (1,2).
        Assert.False(WaterUtility.ClipPointsAgainstEdge(points, false, false, 1f));
        Assert.Equal(new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 2), new Vector2(0, 2) }, Points(points));

        // At y = 0 the whole remaining polygon is on the kept side, and the call returns true.
        Assert.True(WaterUtility.ClipPointsAgainstEdge(points, true, true, 0f));
    }

    static Vector2[] Points(SimpleFixedSizedList<Vector2> list)
    {
        var result = new Vector2[list.Count];
        for (int i = 0; i < list.Count; i++) result[i] = list[i];
        return result;
    }
}
