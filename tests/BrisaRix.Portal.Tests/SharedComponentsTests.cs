/*
 * Tests DataTableTemplate and DialogBox in a bare bUnit context with loose JS interop, so JS calls
 * the components make return defaults instead of failing. The table gets three fixed rows whose
 * given order (bea, ana, cid) differs from both name and age order, so sorting and its reset are
 * visible. xUnit creates a new instance for each test, and Dispose frees that test's context.
 */
using BrisaRix.Common.Components;
using BrisaRix.Common.Components.DialogBoxComponent;
using BrisaRix.Common.Components.ViewModels;
using Bunit;
using Microsoft.AspNetCore.Components;

namespace BrisaRix.Portal.Tests;

/// <summary>The common components of 001: DataTableTemplate and DialogBox.</summary>
public class SharedComponentsTests : IDisposable
{
    /// <summary>
    /// Gives the table one string, one int, one DateTime and one list property; the chooser test
    /// expects only the first three to be offered.
    /// </summary>
    public class Row
    {
        public string Name { get; set; } = "";
        public int Age { get; set; }
        public DateTime JoinedOn { get; set; }
        public List<string> Tags { get; set; } = [];
    }

    private readonly BunitContext _context = new() { JSInterop = { Mode = JSRuntimeMode.Loose } };
    private readonly List<Row> _rows =
    [
        new() { Name = "bea", Age = 30, JoinedOn = new DateTime(2024, 3, 1) },
        new() { Name = "ana", Age = 40, JoinedOn = new DateTime(2023, 5, 2) },
        new() { Name = "cid", Age = 20, JoinedOn = new DateTime(2022, 7, 3) },
    ];

    public void Dispose() => _context.Dispose();

    private IRenderedComponent<DataTableTemplate<Row>> RenderTable(Action<ComponentParameterCollectionBuilder<DataTableTemplate<Row>>>? more = null,
        params DataTableColumnViewModel[] columns) =>
        _context.Render<DataTableTemplate<Row>>(p =>
        {
            // Without explicit columns, the table shows a single Name column labelled "Student".
            p.Add(t => t.Items, _rows)
             .Add(t => t.DefaultColumns, columns.Length > 0 ? [.. columns] : [new DataTableColumnViewModel { PropertyName = "Name", DisplayText = "Student" }]);
            // Lets a test add parameters after Items and DefaultColumns are set.
            more?.Invoke(p);
        });

    private static string[] Headers(IRenderedComponent<DataTableTemplate<Row>> table) =>
        table.FindAll("th").Select(th => th.TextContent.Trim()).ToArray();

    private static string[] FirstColumn(IRenderedComponent<DataTableTemplate<Row>> table) =>
        table.FindAll("tbody tr").Select(tr => tr.QuerySelector("td")!.TextContent).ToArray();

    [Fact]
    public void ColumnChooserOffersEveryPlainPropertyAndKeepsOneColumn()
    {
        var table = RenderTable();

        Assert.Equal(["Student"], Headers(table));
        // The column chooser offers Name under its DisplayText and JoinedOn as "Joined On".
        Assert.Equal(["Student", "Age", "Joined On"], table.FindAll("li label").Select(l => l.TextContent).ToArray());
        // The only visible column cannot be unchecked, so its checkbox is disabled.
        Assert.True(table.Find("input#Name").HasAttribute("disabled"));

        table.Find("input#JoinedOn").Change(true);
        Assert.Equal(["Student", "Joined On"], Headers(table));
        // The DateTime cell uses ToShortDateString, so the expected text follows the current
        // culture.
        Assert.Equal(new DateTime(2024, 3, 1).ToShortDateString(), table.FindAll("tbody tr td")[1].TextContent);

        table.Find("input#Name").Change(false);
        Assert.Equal(["Joined On"], Headers(table));
        // Once Name is hidden, Joined On becomes the only column and its checkbox is disabled.
        Assert.True(table.Find("input#JoinedOn").HasAttribute("disabled"));
    }

    [Fact]
    public void HeaderClickOrdersAscendingThenDescendingThenAsGiven()
    {
        var table = RenderTable(null, new DataTableColumnViewModel { PropertyName = "Name" }, new DataTableColumnViewModel { PropertyName = "Age" });
        Assert.Equal(["bea", "ana", "cid"], FirstColumn(table));

        // The second header is Age. The first click sorts ascending: cid 20, bea 30, ana 40.
        table.FindAll("th")[1].Click();
        Assert.Equal(["cid", "bea", "ana"], FirstColumn(table));
        Assert.Contains("oi-caret-top", table.FindAll("th")[1].InnerHtml);

        table.FindAll("th")[1].Click();
        // The second click sorts descending: ana 40, bea 30, cid 20.
        Assert.Equal(["ana", "bea", "cid"], FirstColumn(table));
        Assert.Contains("oi-caret-bottom", table.FindAll("th")[1].InnerHtml);

        table.FindAll("th")[1].Click();
        // The third click restores the given order and removes the caret icon.
        Assert.Equal(["bea", "ana", "cid"], FirstColumn(table));
        Assert.DoesNotContain("oi-caret", table.FindAll("th")[1].InnerHtml);
        // _rows[0] still being bea shows that sorting never reordered the source list.
        Assert.Equal("bea", _rows[0].Name);
    }

    [Fact]
    public void RowClickSelectsTheRowAndReportsItOnce()
    {
        var clicked = new List<Row>();
        var table = RenderTable(p => p
            .Add(t => t.HasClickableRows, true)
            .Add(t => t.ProvideSelectedItem, () => _rows[2])
            .Add(t => t.OnRowClicked, row => clicked.Add(row)));
        Assert.Contains("table-secondary", table.FindAll("tbody tr")[2].ClassName);

        table.FindAll("tbody tr")[0].Click();
        // A second click on the already selected row must not report it again.
        table.FindAll("tbody tr")[0].Click();

        Assert.Equal([_rows[0]], clicked);
        Assert.Contains("table-secondary", table.FindAll("tbody tr")[0].ClassName);
        Assert.DoesNotContain("table-secondary", table.FindAll("tbody tr")[2].ClassName);
    }

    [Theory]
    [InlineData(false, false)]
    [InlineData(true, true)]
    public void DialogBoxShowsAndClosesOnEscapeOrOutsideClick(bool stopPropagation, bool staysOpenAfterOutsideClick)
    {
        var closed = new List<bool>();
        var dialog = _context.Render<DialogBox>(p => p
            .Add(d => d.StopPropagationOnClickEvent, stopPropagation)
            .Add(d => d.CloseEventCallback, closed.Add)
            .Add(d => d.Header, (RenderFragment)(b => b.AddContent(0, "Title")))
            .Add(d => d.Body, (RenderFragment)(b => b.AddContent(0, "Body text"))));
        // Before Show, the dialog renders nothing.
        Assert.Empty(dialog.Markup.Trim());

        // Show runs on the renderer's dispatcher, so the dialog re-renders before the next lines
        // run.
        dialog.InvokeAsync(dialog.Instance.Show);
        Assert.Contains("Body text", dialog.Find(".modal-body").TextContent);
        Assert.Contains("Title", dialog.Find(".modal-title").TextContent);

        // Leaving the content with the mouse and then clicking the backdrop is the outside-click
        // sequence.
        dialog.Find(".modal-content").TriggerEvent("onmouseout", new Microsoft.AspNetCore.Components.Web.MouseEventArgs());
        dialog.Find(".modal").Click();
        Assert.Equal(staysOpenAfterOutsideClick, dialog.FindAll(".modal-body").Count == 1);

        dialog.InvokeAsync(dialog.Instance.Show);
        // Escape closes the dialog in both cases.
        dialog.Find(".modal").KeyDown("Escape");
        Assert.Empty(dialog.FindAll(".modal"));
        Assert.All(closed, Assert.True);
        // Each close reports true: the count is one (Escape only) when the outside click kept the
        // dialog open, and two otherwise.
        Assert.Equal(staysOpenAfterOutsideClick ? 1 : 2, closed.Count);
    }
}
