using Bunit;
using GalsaVan.InventorWorker;
using GalsaVan.Libs;
using GalsaVan.Pages;

namespace GalsaVan.Tests;

public class InventorTests
{
    /// <summary>
    /// Lazy runs the setup once, however many tests ask for it.
    /// </summary>
    static readonly Lazy<bool> services = new(() =>
    {
        LiveData.setup();
        ServiceOccurrenceReader.setup();
        return true;
    });

    /// <summary>top.iam holds part1.ipt and sub/sub.iam, which holds part2.ipt and part3.ipt.</summary>
    static string TwoLevelAssembly()
    {
        var folder = Directory.CreateTempSubdirectory("assembly").FullName;
        Directory.CreateDirectory(Path.Combine(folder, "sub"));
        // Each line of an .iam names a component relative to that assembly's folder.
        File.WriteAllLines(Path.Combine(folder, "top.iam"), ["part1.ipt", "sub/sub.iam"]);
        File.WriteAllLines(Path.Combine(folder, "sub", "sub.iam"), ["part2.ipt", "part3.ipt"]);
        foreach (var part in new[] { "part1.ipt", "sub/part2.ipt", "sub/part3.ipt" })
            File.WriteAllText(Path.Combine(folder, part), part);
        return Path.Combine(folder, "top.iam");
    }

    [Fact]
    public async Task ReadingOccurrencesGivesTheTreeAndStopsOnCancel()
    {
        _ = services.Value;
        var top = TwoLevelAssembly();
        var application = InventorStandIn.Application.Start(top);
        try
        {
            await TestEnvironment.WaitFor(() => ServiceOccurrenceReader.status == ServiceOccurrenceReader.Status.CONNECTED_TO_INVENTOR, "the connection");
            await ServiceOccurrenceReader.readOccurrences(CancellationToken.None);

            var root = Assert.Single(ServiceOccurrenceReader.lastAssemblyOccurrences);
            Assert.Equal("top.iam", root.Name);
            // Occurrence names are the file name without extension plus a 1-based position in the
            // parent.
            Assert.Equal(["part1:1", "sub:2"], root.Children.Select(node => node.Name));
            var sub = root.Children[1];
            Assert.Equal(["part2:1", "part3:2"], sub.Children.Select(node => node.Name));
            Assert.Equal(Path.Combine(Path.GetDirectoryName(top)!, "sub", "part3.ipt"), sub.Children[1].FullFileName);
            Assert.Equal((false, true), (sub.Suppressed, sub.ComponentOccurrence_Enabled));
            // Four occurrences are read: part1, sub, part2 and part3. The root is not counted.
            Assert.Equal((4, 4), (ServiceOccurrenceReader.worker.enumeratedMax, ServiceOccurrenceReader.worker.enumeratedNow));

            // A read started while another runs is refused and leaves the running one's tree and counters.
            var running = ServiceOccurrenceReader.readOccurrences(CancellationToken.None);
            await ServiceOccurrenceReader.readOccurrences(CancellationToken.None);
            Assert.Equal("Уже идёт другое считывание.", ServiceOccurrenceReader.lastWhyNotReadOccurrences.Value);
            await running;
            Assert.Single(ServiceOccurrenceReader.lastAssemblyOccurrences);
            Assert.Equal((4, 4), (ServiceOccurrenceReader.worker.enumeratedMax, ServiceOccurrenceReader.worker.enumeratedNow));
            Assert.Equal(ServiceOccurrenceReader.Status.CONNECTED_TO_INVENTOR, ServiceOccurrenceReader.status);

            // An already cancelled token throws and clears the last tree.
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => ServiceOccurrenceReader.readOccurrences(new CancellationToken(true)));
            Assert.Null(ServiceOccurrenceReader.lastAssemblyOccurrences);
        }
        finally
        {
            InventorApplicationsService.inventorApplications.Remove(application);
        }
        // Only after the application is removed does the reader fall back to disconnected, and
        // then it gives a reason it cannot read.
        await TestEnvironment.WaitFor(() => ServiceOccurrenceReader.status == ServiceOccurrenceReader.Status.DISCONNECTED_TO_INVENTOR, "the disconnection");
        Assert.NotNull(ServiceOccurrenceReader.whyCanNotDoRead());
    }

    [Fact]
    public void AssemblyViewShowsTheDocumentAndWhyItCannot()
    {
        var top = TwoLevelAssembly();
        using var context = new BunitContext();

        var withoutInventor = context.Render<AssemblyView>(parameters => parameters.Add(p => p.fullFileName, top));
        withoutInventor.WaitForAssertion(() => Assert.Contains("Autodesk Inventor не запущено", withoutInventor.Markup));

        // Starting with null opens no document, so the view has to open the file itself.
        var application = InventorStandIn.Application.Start(null);
        try
        {
            var view = context.Render<AssemblyView>(parameters => parameters.Add(p => p.fullFileName, top));
            view.WaitForAssertion(() => Assert.Contains("DisplayName = top.iam", view.Markup));
            Assert.Contains("DocumentType = kAssemblyDocumentObject", view.Markup);
            Assert.Contains("FullFileName = " + top, view.Markup);
            // The thumbnail is inlined as a PNG data URI.
            Assert.StartsWith("data:image/png;base64,", view.Find("img").GetAttribute("src"));

            var missing = context.Render<AssemblyView>(parameters => parameters.Add(p => p.fullFileName, top + ".gone"));
            missing.WaitForAssertion(() => Assert.Contains("Не удалось открыть файл", missing.Find(".errorDiv").TextContent));

            // A copy prepared for the node's file shows the source's folder whole.
            ServiceFileSaving.dictionaryNonDubles[top] = new FileSmartCopier(new FileInfo(top), new FileInfo(top + ".copy"));
            var withCopy = context.Render<AssemblyView>(parameters => parameters.Add(p => p.fullFileName, top).Add(p => p.node, new AssemblyInfoNode { FullFileName = top }));
            Assert.StartsWith(Path.GetDirectoryName(top)!, withCopy.Find("a.ALink").TextContent);
            // The dictionary is shared, so the entry is removed before other tests run.
            ServiceFileSaving.dictionaryNonDubles.Remove(top);
        }
        finally
        {
            InventorApplicationsService.inventorApplications.Remove(application);
        }
    }

    [Fact]
    public async Task ReadingProgressBarStopsTickingOnceRemoved()
    {
        using var context = new BunitContext();
        var ticks = 0;
        // Ticks may come from another thread, hence Interlocked.
        var bar = context.Render<TbrProgressBar>(parameters => parameters.Add(p => p.OnTick, () => Interlocked.Increment(ref ticks)));
        await bar.InvokeAsync(() => bar.Instance.Running = true);
        await TestEnvironment.WaitFor(() => ticks > 0, "a tick");

        await context.DisposeComponentsAsync();
        var removedAt = ticks;
        await Task.Delay(1000);
        // One tick may already be in flight when the bar is removed.
        Assert.InRange(ticks, removedAt, removedAt + 1);
    }

    [Fact]
    public void CopierComparesFilesAndTakesTheDrawingAlong()
    {
        var source = Directory.CreateTempSubdirectory("source").FullName;
        // The destination folder "new" does not exist before copyFile.
        var destination = Path.Combine(Directory.CreateTempSubdirectory("destination").FullName, "new");
        File.WriteAllText(Path.Combine(source, "frame.iam"), "frame");
        File.WriteAllText(Path.Combine(source, "frame.idw"), "drawing");
        var copier = new FileSmartCopier(new FileInfo(Path.Combine(source, "frame.iam")), new FileInfo(Path.Combine(destination, "frame_В2.iam")));
        Assert.False(copier.isFilesLikeEquals);
        // The drawing cannot be taken along before the model is copied.
        Assert.Throws<Exception>(copier.copyFileIdwIfOk);

        copier.copyFile();
        copier.copyFileIdwIfOk();

        Assert.True(copier.isFilesLikeEquals);
        // The drawing takes the copy's new name, frame_В2.idw.
        Assert.Equal("drawing", File.ReadAllText(Path.Combine(destination, "frame_В2.idw")));

        File.AppendAllText(copier.sourceFileInfo.FullName, " changed");
        // FileInfo caches the length, so it must be refreshed to see the change.
        copier.sourceFileInfo.Refresh();
        Assert.False(copier.isSameLength);
    }
}
