/*
 * Checks Backyard helpers by their observable results: joins over int arrays, keyed comparison of
 * two row lists, trees and forests built from parent keys, string splitting, date ranges,
 * key-based equality, argument guards, random ids and file byte ranges. Each fact feeds small
 * literal inputs and asserts exact outputs, so the expected values also serve as worked examples
 * of each helper's rules.
 */
using Backyard.Collections;
using Backyard.Data;
using Backyard.Extentions;
using Backyard.Files;
using Xunit;

namespace Tests.Backyard;

public class CollectionsAndTextTests
{
    private record Row(int Id, string Name);

    private record TreeItem(int Id, int? ParentId);

    [Fact]
    public void Joins_keep_unmatched_sides()
    {
        int[] left = [1, 2];
        int[] right = [2, 3];

        // A side with no match reaches the result selector as default(int), so 0 marks the gap and
        // the selector prints it as empty: 1 has no right partner and gives "1-", and 2 matches
        // and gives "2-2".
        Assert.Equal(["1-", "2-2"], EnumerableExtensions.LeftJoin(left, right, x => x, x => x, (l, r) => $"{l}-{(r == 0 ? "" : r)}"));
        // RightJoin mirrors this and keeps every right item: 2 pairs with 2, 3 has no left partner
        // and gives "-3", and the unmatched left 1 is dropped.
        Assert.Equal(["2-2", "-3"], EnumerableExtensions.RightJoin(left, right, x => x, x => x, (l, r) => $"{(l == 0 ? "" : l)}-{r}"));
        // FullJoin keeps both unmatched sides, with the left-only 1 first and the right-only 3
        // last.
        Assert.Equal(["1-", "2-2", "-3"], left.FullJoin(right, x => x, x => x,
            (l, r) => $"{(l == 0 ? "" : l)}-{(r == 0 ? "" : r)}"));
    }

    [Fact]
    public void Compare_tells_created_updated_and_deleted()
    {
        Row[] now = [new(1, "a"), new(2, "b")];
        Row[] before = [new(2, "old"), new(3, "c")];

        // Rows are paired by Id. Id 1 exists only now and is Created with no old row, Id 2 is in
        // both and is Updated with both rows, and Id 3 exists only before and is Deleted with no
        // new row; a null name marks the missing side.
        var result = now.Compare(before, x => x.Id, x => x.Id).Select(x => (x.Item1, x.Item2?.Name, x.Item3?.Name));

        Assert.Equal([(CompareResult.Created, "a", null), (CompareResult.Updated, "b", "old"), (CompareResult.Deleted, null, "c")], result);
    }

    [Fact]
    public void Trees_are_built_from_parent_keys()
    {
        TreeItem[] items = [new(1, null), new(2, 1), new(3, 2), new(4, 1), new(5, null)];

        // Item 5 is left out because, like 1, it has no parent; with two parentless items
        // CreateTree throws, as asserted below.
        var tree = items.Where(x => x.Id != 5).CreateTree(x => x.Id, x => x.ParentId);
        var forest = items.CreateForest(x => x.Id, x => x.ParentId).ToArray();

        // Enumeration visits children before their parent: 3 under 2, then 2, then 4, then the
        // root 1.
        Assert.Equal([3, 2, 4, 1], tree.Select(x => x.Value.Id));
        // A forest yields only its roots, here the two parentless items 1 and 5.
        Assert.Equal([1, 5], forest.Select(x => x.Value.Id));
        Assert.Throws<InvalidOperationException>(() => items.CreateTree(x => x.Id, x => x.ParentId));
        int[] array = [1];
        // AsArray hands back an array as the same instance, while a list becomes an array of equal
        // elements.
        Assert.Same(array, array.AsArray());
        Assert.Equal([1, 2], new List<int> { 1, 2 }.AsArray());
    }

    [Fact]
    public void Separate_splits_into_parts_of_given_length()
    {
        // The text is cut into parts of the given length and joined with the separator: ABC, DEF
        // and the short rest G. No separator trails when the length divides evenly, and a string
        // not longer than one part comes back unchanged.
        Assert.Equal("ABC-DEF-G", "ABCDEFG".Separate(3, "-"));
        Assert.Equal("ABC-DEF", "ABCDEF".Separate(3, "-"));
        Assert.Equal("AB", "AB".Separate(3, "-"));
        // An empty separator joins the parts back, so the text is unchanged.
        Assert.Equal("ABCD", "ABCD".Separate(2, ""));
        // A part length of zero and a null string are both refused.
        Assert.Throws<ArgumentOutOfRangeException>(() => "ABCD".Separate(0, "-"));
        Assert.Throws<ArgumentNullException>(() => ((string)null!).Separate(1, "-"));
    }

    [Fact]
    public void Date_helpers_count_days_and_weeks()
    {
        var first = new DateTime(2024, 2, 27);
        var last = new DateTime(2024, 3, 1);

        // Both ends are included, and the leap day appears: 27 February, 28 February, 29 February,
        // then 1 March.
        Assert.Equal([first, first.AddDays(1), first.AddDays(2), last], DateTimeHelper.GetDatesSegment(first, last));
        // With the later date given first, the dates run backwards from it and the other end is
        // excluded: 1 March, 29 February and 28 February, but not 27 February.
        Assert.Equal([last, last.AddDays(-1), last.AddDays(-2)], DateTimeHelper.GetDatesRightHalfOpenInterval(last, first));
        // With the earlier date, one tick past midnight, given first, ArgumentException is
        // expected.
        Assert.Throws<ArgumentException>(() => DateTimeHelper.GetDatesRightHalfOpenInterval(first.AddTicks(1), last));
        // The bounds are the first and last day of the month, the 29th because 2024 is a leap
        // year.
        Assert.Equal((new DateTime(2024, 2, 1), new DateTime(2024, 2, 29)), DateTimeHelper.GetMonthBounds(2024, 2));
        // ToISO counts from Monday as 0 to Sunday as 6, while DayOfWeek itself puts Sunday at 0.
        Assert.Equal(0, DayOfWeek.Monday.ToISO());
        Assert.Equal(6, DayOfWeek.Sunday.ToISO());
    }

    [Fact]
    public void Helpers_compare_by_key_check_arguments_and_generate_ids()
    {
        // Equality goes through the Name key only, so rows with different Ids but the same name
        // are equal.
        var comparer = new LambdaEqualityComparer<Row, string?>(x => x.Name);
        Assert.True(comparer.Equals(new Row(1, "a"), new Row(2, "a")));
        // A null key equals only another null key and hashes to 0.
        Assert.False(comparer.Equals(new Row(1, "a"), new Row(1, null!)));
        Assert.True(comparer.Equals(new Row(1, null!), new Row(2, null!)));
        Assert.Equal(0, comparer.GetHashCode(new Row(1, null!)));

        Assert.Throws<ArgumentNullException>(() => Requires.ArgumentNotNull(null!, "arg"));
        // An empty string is expected to fail with NullReferenceException, and a non-null object
        // passes ObjectNotNull without throwing.
        Assert.Throws<NullReferenceException>(() => Requires.StringNotNullOrEmpty("", "text"));
        Requires.ObjectNotNull(new object(), "obj");

        // Ids have the requested length and use only characters of the chosen charset; the call
        // without arguments gives six ASCII letters or digits.
        Assert.Matches("^[0-9]{12}$", IdGenerator.Generate(IdGenerator.Charsets.DigitsOnly, 12));
        Assert.Matches("^[0-9A-Za-z]{6}$", IdGenerator.Generate());
        var buffer = new char[8];
        // Fill writes into every slot of the given buffer, so all eight chars must be letters
        // afterwards.
        IdGenerator.Fill(IdGenerator.Charsets.LettersOnly, buffer);
        Assert.All(buffer, c => Assert.True(char.IsAsciiLetter(c)));
    }

    [Fact]
    public void File_ranges_check_their_bounds()
    {
        // To is the index of the last byte, so for a length of 500 it may be at most 499. A To of
        // 500, a To before From and a negative From are all out of range.
        Assert.Equal(499, new ContentRange(0, 499, 500).To);
        Assert.Throws<ArgumentOutOfRangeException>(() => new ContentRange(0, 500, 500));
        Assert.Throws<ArgumentOutOfRangeException>(() => new ContentRange(5, 4, null));
        Assert.Throws<ArgumentOutOfRangeException>(() => new ContentRange(-1));
        // A file range may start and end on the same byte, but it needs at least one bound and
        // From no greater than To.
        Assert.Equal(5, new FileRange(5, 5).From);
        Assert.Throws<ArgumentException>(() => new FileRange(null, null));
        Assert.Throws<ArgumentOutOfRangeException>(() => new FileRange(6, 5));

        var meta = new Dictionary<string, string>();
        // FileName is the last segment of a path that has folders, and null when the path has no
        // folder part.
        Assert.Equal("report.pdf", new global::Backyard.Files.FileInfo("docs/a/report.pdf", "application/pdf", 1, DateTime.UtcNow, meta).FileName);
        Assert.Null(new global::Backyard.Files.FileInfo("report.pdf", "application/pdf", 1, DateTime.UtcNow, meta).FileName);
    }
}
