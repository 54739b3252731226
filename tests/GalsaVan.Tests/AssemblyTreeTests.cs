using GalsaVan.GrpcNamespace;
using GalsaVan.InventorWorker;

namespace GalsaVan.Tests;

public class AssemblyTreeTests
{
    static AssemblyInfoNode Node(string name, string? file = null) => new() { Name = name, FullFileName = file };

    [Fact]
    public void FilteredTransportTreeDropsAnUnlistedSubtree()
    {
        var root = Node("A", "/p/a.iam");
        var b = Node("B", "/p/b.iam");
        var c = Node("C", "/p/c.ipt");
        var d = Node("D", "/p/d.ipt");
        root.addChildren(b);
        root.addChildren(c);
        b.addChildren(d);

        // An unlisted node drops its whole subtree. With only D listed, B goes, and D goes with
        // it.
        var kept = Lib.TraverseChildrenRecursiveForward(root, [b, d]);
        // Without a list, every child is kept.
        var whole = Lib.ConvertInventorNodeToGrpcNode(root);

        var child = Assert.Single(kept.Children);
        Assert.Equal("B", child.Name);
        Assert.Equal("D", Assert.Single(child.Children).Name);
        Assert.Empty(Lib.TraverseChildrenRecursiveForward(root, [d]).Children);
        Assert.Equal(2, whole.Children.Count);
    }

    [Fact]
    public void ThreeLevelTreeGivesBreadcrumbsAndRelativeNames()
    {
        var root = Node("top.iam", Path.Combine("/p", "top.iam"));
        var sub = Node("sub:1", Path.Combine("/p", "sub", "sub.iam"));
        var part = Node("part:2", Path.Combine("/p", "sub", "part.ipt"));
        root.addChildren(sub);
        sub.addChildren(part);

        // Breadcrumbs are the names from the root down. The relative name is /p/sub/part.ipt taken
        // against the root file's folder /p.
        Assert.Equal("/top.iam/sub:1/part:2", part.IdBreadcrumbsNames);
        Assert.Equal(Path.Combine("sub", "part.ipt"), part.getRelativeFilename());
        Assert.Equal(2UL, part.calcCountParents());
        Assert.Same(root, part.getRootElement());
        // The count includes the node itself: root, sub and part make 3.
        Assert.Equal(3UL, root.CalcCountChildrenRecursive());
        Assert.Equal(3UL, AssemblyInfoNode.CalcCountChildrenInListRecursive([root]));
    }

    [Fact]
    public void SortByChildrenCountPutsTheLargestSubtreeFirst()
    {
        var small = Node("small");
        var large = Node("large");
        large.addChildren(Node("x"));
        large.addChildren(Node("y"));
        var list = new List<AssemblyInfoNode> { small, large };

        // small counts 1 and large counts 3 (itself, x and y), so the total is 4. The cache keeps
        // large's 2 descendants only.
        Assert.Equal(4UL, AssemblyInfoNode.SortListRecursiveByCountChildren(list));
        Assert.Equal(["large", "small"], list.Select(node => node.Name));
        Assert.Equal(2UL, large.cache_countChildrenRecursive);
    }

    [Fact]
    public void FileInfoCheckSaysTheFirstFailure()
    {
        Assert.Equal("fileInfo is null", WindowsFuncs.WhyNotValidFileInfo(null!));
        // Only the start of the message is fixed.
        Assert.StartsWith("Имя файла не может быть пустым", WindowsFuncs.WhyNotValidFileInfo(new FileInfo("/tmp/ ")));
        Assert.Null(WindowsFuncs.WhyNotValidFileInfo(new FileInfo("/tmp/part.ipt")));
    }
}
