/*
 * Holds one node of a tree of assembly components, each optionally tied to a live Inventor
 * ComponentOccurrence, and gives the tree operations the program needs: linking and unlinking
 * nodes, counting, path building, copying, sorting and walking it. addChildren keeps Parent and
 * Children in step, and all upward walks follow Parent links with a cap of 200 levels. The
 * Inventor reads copy Enabled and the document file name from componentOccurrence into plain
 * properties. Whole subtrees are handled by running these reads through the parallel traversals,
 * which visit children before parents (backward) or parents before children (forward).
 */
namespace GalsaVan.InventorWorker;

/// <summary>
/// Nodes are matched by reference throughout (List.Contains, Remove, filters), since this class
/// declares no Equals override.
/// </summary>
public class AssemblyInfoNode
{






    /// <summary>
    /// Live Inventor occurrence behind this node; the Inventor read methods throw when it is null,
    /// and the file-name reads take FullFileName from its definition's document.
    /// </summary>
    public Inventor.ComponentOccurrence? componentOccurrence;



    /// <summary>
    /// Descendant count stored by recalculateNodesCount; null until that is first called, and not
    /// refreshed when children change later.
    /// </summary>
    private int? lastNodesCount = null;

    /* Локальные кэши */


    public InventorDocumentLocal document { get; set; } = new InventorDocumentLocal();

    /// <summary>
    /// Written by SortListRecursiveByCountChildren as the number of descendants below this node,
    /// not counting the node itself; a node with two leaf children gets 2.
    /// </summary>
    public ulong? cache_countChildrenRecursive;
    public ulong? cacheCountSelectedChildrens;
    public bool? cache_isThisNodeSelected;
    public string? errorText;
    public bool? fileExists;
    public string? fileExistsInfo;
    #region Дочерние и родительские элементы

    /// <summary>
    /// Counts with a pre-order walk that also visits this node, so a leaf gives 1 and a node with
    /// two leaf children gives 3.
    /// </summary>
    public ulong CalcCountChildrenRecursive()
    {
        ulong result = 0;
        TraverseChildrenRecursiveForward(node =>
        {
            result++;
        });
        return result;
    }


    public static ulong CalcCountChildrenInListRecursive(List<AssemblyInfoNode> nodes)
    {
        ulong result = 0;

        // Each node's own count already includes the node itself.
        foreach (var assemblyInfoNode in nodes)
        {
            result += assemblyInfoNode.CalcCountChildrenRecursive();
        }

        return result;
    }

    public AssemblyInfoNode? Parent { get; set; } = null;
    /// <summary>
    /// Backing list returned as-is by Children, so code that adds to Children directly bypasses
    /// addChildren and leaves Parent unset on the new node.
    /// </summary>
    protected List<AssemblyInfoNode> _children = [];
    public List<AssemblyInfoNode> Children
    {
        get => _children;
        protected set
        {
            _children = value;
        } 
    }


    /// <summary>
    /// Walks Parent links upward and returns how many ancestors exist: 0 for a root, 2 for a
    /// grandchild. The cap stops an endless loop if Parent links form a cycle; a node with 200 or
    /// more ancestors throws.
    /// </summary>
    public ulong calcCountParents()
    {
        AssemblyInfoNode? NextNode = this;

        const uint recoursion_limit = 200;

        for (ulong i = 0; i < recoursion_limit; i++)
        {
            if (NextNode.Parent == null) { return i; }
            NextNode = NextNode.Parent;
        }

        throw new Exception($".calcCountParents() > {recoursion_limit}");
    }

    public string? IdBreadcrumbsNames
    {
        get
        {
            // Builds the path from this node up to the root by prepending each name, so for root
            // "A" with child "B" the value on B is "/A/B". Throws if any name on the way is null;
            // returns null when the chain has 200 or more ancestors.
            string result = "";
            AssemblyInfoNode? NextNode = this;
            const uint cycleLimit = 200;

            for (uint i = 0; i < cycleLimit; i++)
            {
                if (NextNode.Name == null) {throw new Exception("Ошибка считывания имени у родителя при поиске полного имени пути.");}
                result = "/" + NextNode.Name + result;

                if (NextNode.Parent == null) { return result; }
                NextNode = NextNode.Parent;
            }

            return null;
        }
        set
        {
            throw new Exception("can not set IdBreadcrumbsNames");
        }
    }
    public string? Name { get; set; } = null; // Обязательный параметр для отображения в таблице.



    public bool? Suppressed { get; set; }
    public bool? ComponentOccurrence_Enabled { get; set; }

    public string? FullFileName { get; set; }


    /// <summary>
    /// Removes this node from its parent's list and clears Parent on each direct child, so those
    /// children become roots for getRootElement and breadcrumbs. This node keeps its own Children
    /// list and its Parent reference.
    /// </summary>
    public void DeleteMeFromTree()
    {
        if(this.Parent != null)
        {
            if(this.Parent.Children.Contains(this))
            {
                this.Parent.Children.Remove(this);
            }
        }

        foreach(var item in Children)
        {
            item.Parent = null;
        }
    }



    /// <summary>
    /// Follows Parent links to the topmost node; returns this for a root and null when the chain
    /// has 200 or more ancestors.
    /// </summary>
    public AssemblyInfoNode? getRootElement() // перед вызовом перестрой таблицу
    {
        AssemblyInfoNode? NextNode = this;
        const uint cycleLimit = 200;

        for (uint i = 0; i < cycleLimit; i++)
        {
            if (NextNode.Parent == null) { return NextNode; }
            NextNode = NextNode.Parent;
        }

        return null;
    }


    public string? getRelativeFilename()
    {
        AssemblyInfoNode? root = getRootElement();
        // Any missing piece (root, root's file name or this node's file name) gives null instead
        // of a path.
        if(root == null) { return null; }
        if(root.FullFileName == null) { return null; }
        if(this.FullFileName == null) { return null; }
        // GetRelativePath treats the root's FullFileName as a directory, so a sibling file in the
        // same folder comes out as "..\\sub\\part.ipt". The "..\\" prefix (with this system's
        // separator) is cut below, giving "sub\\part.ipt".
        string relativeName = Path.GetRelativePath(root.FullFileName, this.FullFileName);
        if(relativeName.StartsWith(".." + Path.DirectorySeparatorChar))
        {
            // Substring(3) drops exactly the two dots and one separator checked above; a path that
            // climbs further keeps its remaining "..\\" parts, e.g. "..\\..\\part.ipt" becomes
            // "..\\part.ipt".
            relativeName = relativeName.Substring(3);
        }
        return relativeName;
    }

    /// <summary>
    /// Appends without checking for duplicates or an existing parent: a node already under another
    /// parent stays in that parent's list while its Parent now points here.
    /// </summary>
    public void addChildren(AssemblyInfoNode node)
    {
        this.Children.Add(node);
        node.Parent = this;
    }


    public void recalculateNodesCount()
    {
        int countNodes = 0;
        // Only descendants are counted, because the walk starts at the Children list and never
        // visits this node; a node with two leaf children stores 2.
        TraverseListRecursiveBackward(Children, (node) => 
        {
            countNodes += 1;
        });
        this.lastNodesCount = countNodes;
    }

    public int? tryGetNodesCount()
    {
        return this.lastNodesCount;
    }



    #endregion

    #region Дополнительные методы

    public string exportJson()
    {
        throw new NotImplementedException("sdfsdf");
    }

    /// <summary>
    /// Copies this node shallowly, then rebuilds Children from only those children found in filter,
    /// recursing into each, so a child missing from filter is dropped with its whole subtree.
    /// Copies keep the Parent reference of their source, so Parent on copied nodes points into the
    /// original tree.
    /// </summary>
    public AssemblyInfoNode RecursiveCopyFilter(List<AssemblyInfoNode> filter)
    {
        var result = this.ShallowCopy();
        // A fresh list is required because the shallow copy shares the source's Children list, and
        // adding to it would change the original tree.
        result.Children = new List<AssemblyInfoNode>();
        foreach(var ch in this.Children)
        {
            if(filter.Contains(ch))
            {
                result.Children.Add(ch.RecursiveCopyFilter(filter));
            }
        }
        return result;
    }

    public AssemblyInfoNode ShallowCopy()
    {
        // MemberwiseClone copies field values only: the copy shares Children, Parent, document and
        // componentOccurrence with the source.
        return (AssemblyInfoNode)this.MemberwiseClone();
    }

    /// <summary>
    /// Keeps only items that are not in filter, the reverse of RecursiveCopyFilter; copies are
    /// flat, with empty Children lists, and descendants are never looked at.
    /// </summary>
    public static List<AssemblyInfoNode> ShallowCopy(List<AssemblyInfoNode> source, System.Collections.Generic.List<AssemblyInfoNode> filter)
    {
        List<AssemblyInfoNode> result = new();

        foreach(var item in source)
        {
            if(!filter.Contains(item))
            {
                var element = item.ShallowCopy();
                element.Children = new List<AssemblyInfoNode>();
                result.Add(element);
            }
        }

        return result;
    }

    public AssemblyInfoNode ExportFiltered(System.Collections.Generic.List<AssemblyInfoNode> filter)
    {
        return this.ShallowCopy();
    }

    public string getFileName()
    {
        // Path.GetFileName returns null when FullFileName is null.
        return System.IO.Path.GetFileName(this.FullFileName);
    }

    #endregion



    #region Inventor

    private void InventorReadName()
    {
        if(this.componentOccurrence == null) { throw new Exception("errerv 3t3"); } 
    }
    private async Task InventorReadNameAsync(CancellationToken cancellationToken)
    {
        await Task.Run(() =>
        {
            this.InventorReadName();
        }, cancellationToken);
    }


    /// <summary>
    /// Static form matching the Func&lt;AssemblyInfoNode, CancellationToken, ValueTask&gt; shape
    /// the parallel traversals take; the work runs on the thread pool through Task.Run, and a token
    /// already cancelled stops it before it starts.
    /// </summary>
    private static async ValueTask InventorReadNameFromNodeAsync(AssemblyInfoNode node, CancellationToken cancellationToken)
    {
        await Task.Run(() =>
        {
            node.InventorReadName();
        }, cancellationToken);
    }

    public async Task InventorReadNameToChildrenRecursiveAsync(ParallelOptions parallelOptions)
    {
        // Children are read before their parent, siblings in parallel under parallelOptions; a
        // node without componentOccurrence makes the whole call end with that node's exception.
        await this.TraverseChildrenRecursiveBackwardParallelAsync(parallelOptions, InventorReadNameFromNodeAsync);
    }

    public static async Task InventorReadNameToListRecursiveAsync(List<AssemblyInfoNode> list, ParallelOptions parallelOptions)
    {
        await TraverseListRecursiveBackwardParallelAsync(list, parallelOptions, InventorReadNameFromNodeAsync);
    }
    private void InventorReadEnabled()
    {
        if (this.componentOccurrence == null) { throw new Exception("errerv 3t3"); }

        // Copies the occurrence's Enabled flag into ComponentOccurrence_Enabled, where it can be
        // read later from the node alone.
        this.ComponentOccurrence_Enabled = this.componentOccurrence.Enabled;
    }
    private async Task InventorReadEnabledAsync(CancellationToken cancellationToken)
    {
        await Task.Run(() =>
        {
            this.InventorReadEnabled();
        }, cancellationToken);
    }

    private static async ValueTask InventorReadEnabledFromNodeAsync(AssemblyInfoNode node, CancellationToken cancellationToken)
    {
        await Task.Run(() =>
        {
            node.InventorReadEnabled();
        }, cancellationToken);
    }

    public async Task InventorReadEnabledToChildrenRecursiveAsync(ParallelOptions parallelOptions)
    {
        await this.TraverseChildrenRecursiveBackwardParallelAsync(parallelOptions, InventorReadEnabledFromNodeAsync);
    }


    public static async Task InventorReadEnabledToListRecursiveAsync(List<AssemblyInfoNode> list, ParallelOptions parallelOptions)
    {
        await TraverseListRecursiveBackwardParallelAsync(list, parallelOptions, InventorReadEnabledFromNodeAsync);
    }

    public void readFileNameFromOccurrence(bool skipIfExists = true)
    {
        // With skipIfExists true, a file name already present is kept and Inventor is not queried.
        if (skipIfExists) { if (this.FullFileName != null) { return; } }
        if (this.componentOccurrence == null) { throw new Exception("readFileName this.componentOccurrence is null"); }
        // Cleared before the read so that a failure anywhere in the Definition.Document chain
        // leaves FullFileName null rather than an earlier value; the exception itself is
        // swallowed.
        FullFileName = null;
        try
        {
            FullFileName = componentOccurrence.Definition.Document.FullFileName;

        }
        catch(Exception)
        {

        }


    }


    public void hwReadFileName()
    {
        // Same read as readFileNameFromOccurrence but with no skip, null check or catch, so any
        // exception from the chain reaches the caller.
        this.FullFileName = this.componentOccurrence.Definition.Document.FullFileName;
    }
    #endregion



    #region Сортировки

    /// <summary>
    /// Sorts each item's Children first, depth-first, then the list itself. A comparer returns null
    /// for "no decision", passing the pair on to the next one; when every comparer passes, 0 is
    /// used. List.Sort is unstable, so items that compare equal may change order.
    /// </summary>
    public static void SortListRecursive(List<AssemblyInfoNode> listForSorting, Func<AssemblyInfoNode, AssemblyInfoNode, int?> sort0, Func<AssemblyInfoNode, AssemblyInfoNode, int?>? sort1 = null, Func<AssemblyInfoNode, AssemblyInfoNode, int?>? sort2 = null)
    {
        foreach(var  item in listForSorting)
        {
            if(item.Children != null)
            {
                SortListRecursive(item.Children, sort0, sort1, sort2);
            }
        }


        listForSorting.Sort((a, b) => 
        {
            var sort0Result = sort0(a, b);
            if(sort0Result != null) { return (int)sort0Result; }

            if(sort1 != null)
            {
                var sort1Result = sort1(a, b);
                if (sort1Result != null) { return (int)sort1Result; }
            }

            if (sort2 != null)
            {
                var sort2Result = sort2(a, b);
                if (sort2Result != null) { return (int)sort2Result; }
            }

            return 0;
        });
    }


    public static void SortListRecursiveByContains(List<AssemblyInfoNode> listForSorting, List<AssemblyInfoNode> containListPrimary, List<AssemblyInfoNode> containListSecondary)
    {
        SortListRecursive(listForSorting, (a, b) =>
        {
            // Members of containListPrimary go first, and two primary members compare equal
            // without the secondary list being consulted.
            bool aIsContains = containListPrimary.Contains(a);
            bool bIsContains = containListPrimary.Contains(b);


            if (aIsContains && bIsContains) { return 0; }
            if (aIsContains) { return -1; }
            if (bIsContains) { return 1; }
            return null;
        }, (a, b) =>
        {
            // Reached only when neither node is primary; two nodes in neither list end up
            // comparing 0.
            bool aIsContains = containListSecondary.Contains(a);
            bool bIsContains = containListSecondary.Contains(b);


            if (aIsContains && bIsContains) { return 0; }
            if (aIsContains) { return -1; }
            if (bIsContains) { return 1; }
            return null;
        }, null);
    }


    public static ulong SortListRecursiveByCountChildren(List<AssemblyInfoNode> listForSorting)
    {
        // Returns the number of nodes in the list including all descendants and sorts every level
        // by descending descendant count. Example: a node with two leaf children caches 2 and adds
        // 3 to the total, so it sorts ahead of a leaf caching 0.
        ulong countRecursive = 0;

        foreach (var item in listForSorting)
        {
            if (item.Children == null)
            {
                item.cache_countChildrenRecursive = 0;
                countRecursive += 1;
            }
            else
            {
                item.cache_countChildrenRecursive = SortListRecursiveByCountChildren(item.Children);
                countRecursive += item.cache_countChildrenRecursive.Value + 1;
            }
        }

        listForSorting.Sort((a, b) =>
        {
            // Every item's cache value was set in the loop above, so no null reaches these
            // comparisons.
            if (a.cache_countChildrenRecursive > b.cache_countChildrenRecursive) { return -1; }
            if(a.cache_countChildrenRecursive < b.cache_countChildrenRecursive) { return 1; }
            return 0;
        });

        return countRecursive;
    }



    public static void SortListRecursiveByAlfabet(List<AssemblyInfoNode> listForSorting)
    {
        SortListRecursive(listForSorting, (a, b) =>
        {
            // String.Compare is culture-sensitive and places a null Name before any non-null one.
            return String.Compare(a.Name, b.Name);
        }, null, null);
    }

    #endregion

    #region Рекурсивные обходы деревьев дочернинных элементов.
    // Backward - обратный этот куда куда погружается циклом. Нижние выполниются перед процессом обработки верхних
    //Fordward - прямой. В начале мы обрабатываем сверху состояние узла, а потом погружаемся циклом.

    public void TraverseChildrenRecursiveBackward(Action<AssemblyInfoNode> action)
    {
        foreach(var item in Children)
        {
            item.TraverseChildrenRecursiveBackward(action);
        }
        action(this);
    }

    public static void TraverseListRecursiveBackward(List<AssemblyInfoNode> list, Action<AssemblyInfoNode> action)
    {
        // Each list item is included in its own post-order walk, after its descendants.
        foreach (var item in list)
        {
            item.TraverseChildrenRecursiveBackward(action);
        }
    }



    public void TraverseChildrenRecursiveForward(Action<AssemblyInfoNode> action)
    {
        action(this);
        foreach (var item in Children)
        {
            item.TraverseChildrenRecursiveForward(action);
        }
    }

    public static void TraverseListRecursiveForward(List<AssemblyInfoNode> list, Action<AssemblyInfoNode> action)
    {
        foreach (var item in list)
        {
            item.TraverseChildrenRecursiveForward(action);
        }
    }

    public async Task TraverseChildrenRecursiveBackwardParallelAsyncRun(ParallelOptions parallelOptions, Action<AssemblyInfoNode, CancellationToken> action)
    {
        // Siblings run concurrently; this node's action runs on the thread pool only after every
        // child subtree has finished. MaxDegreeOfParallelism limits each nested loop separately,
        // so total concurrency across levels can exceed it.
        await Parallel.ForEachAsync(Children, parallelOptions, async (node, cancellationToken) =>
        {
                await node.TraverseChildrenRecursiveBackwardParallelAsyncRun(parallelOptions, action);
        });

        await Task.Run(() =>
        {
            // The loop's own token is not passed on; every action receives
            // parallelOptions.CancellationToken.
            action(this, parallelOptions.CancellationToken);
        }, parallelOptions.CancellationToken);
    }

    public async Task TraverseChildrenRecursiveBackwardParallelAsync(ParallelOptions parallelOptions, Func<AssemblyInfoNode, CancellationToken, ValueTask> action)
    {
        await Parallel.ForEachAsync(Children, parallelOptions, async (node, cancellationToken) =>
        {
            await node.TraverseChildrenRecursiveBackwardParallelAsync(parallelOptions, action);
        });

        // Unlike the Run variant, the action is awaited directly rather than wrapped in Task.Run,
        // so it runs on the current thread until its first await.
        await action(this, parallelOptions.CancellationToken);
    }

    public async Task TraverseChildrenRecursiveForwardParallelAsyncRun(ParallelOptions parallelOptions, Action<AssemblyInfoNode, CancellationToken> action)
    {
        // Pre-order: this node's action finishes before any of its children starts, and the
        // children then run concurrently.
        await Task.Run(() =>
        {
            action(this, parallelOptions.CancellationToken);
        }, parallelOptions.CancellationToken);

        await Parallel.ForEachAsync(Children, parallelOptions, async (node, cancellationToken) =>
        {
            await node.TraverseChildrenRecursiveForwardParallelAsyncRun(parallelOptions, action);
        });
    }

    public async Task TraverseChildrenRecursiveForwardParallelAsync(ParallelOptions parallelOptions, Func<AssemblyInfoNode, CancellationToken, ValueTask> action)
    {
        await action(this, parallelOptions.CancellationToken);

        await Parallel.ForEachAsync(Children, parallelOptions, async (node, cancellationToken) =>
        {
            await node.TraverseChildrenRecursiveForwardParallelAsync(parallelOptions, action);
        });
    }

    public static async Task TraverseListRecursiveBackwardParallelAsyncRun(List<AssemblyInfoNode> nodesForTraverse, ParallelOptions parallelOptions, Action<AssemblyInfoNode, CancellationToken> action)
    {
        // Top-level items are walked in parallel, each starting its own recursive parallel walk,
        // so nesting adds another level of concurrency.
        await Parallel.ForEachAsync(nodesForTraverse, parallelOptions, async (node, cancellationToken) =>
        {
            await node.TraverseChildrenRecursiveBackwardParallelAsyncRun(parallelOptions, action);
        });
    }

    public static async Task TraverseListRecursiveBackwardParallelAsync(List<AssemblyInfoNode> nodesForTraverse, ParallelOptions parallelOptions, Func<AssemblyInfoNode, CancellationToken, ValueTask> action)
    {
        await Parallel.ForEachAsync(nodesForTraverse, parallelOptions, async (node, cancellationToken) =>
        {
            await node.TraverseChildrenRecursiveBackwardParallelAsync(parallelOptions, action);
        });
    }

    public static async Task TraverseListRecursiveForwardParallelAsyncRun(List<AssemblyInfoNode> nodesForTraverse, ParallelOptions parallelOptions, Action<AssemblyInfoNode, CancellationToken> action)
    {
        await Parallel.ForEachAsync(nodesForTraverse, parallelOptions, async (node, cancellationToken) =>
        {
            await node.TraverseChildrenRecursiveForwardParallelAsyncRun(parallelOptions, action);
        });
    }

    public static async Task TraverseListRecursiveForwardParallelAsync(List<AssemblyInfoNode> nodesForTraverse, ParallelOptions parallelOptions, Func<AssemblyInfoNode, CancellationToken, ValueTask> action)
    {
        await Parallel.ForEachAsync(nodesForTraverse, parallelOptions, async (node, cancellationToken) =>
        {
            await node.TraverseChildrenRecursiveForwardParallelAsync(parallelOptions, action);
        });
    }



    /// <summary>
    /// Calls action on each ancestor from nearest to root, never on this node. With 200 or more
    /// ancestors it throws after action has already run on the first 200.
    /// </summary>
    public void TraverseParents(Action<AssemblyInfoNode> action)
    {
        AssemblyInfoNode? NextNode = this;
        const uint cycleLimit = 200;

        for (uint i = 0; i < cycleLimit; i++)
        {
            if (NextNode.Parent == null) { return; }
            NextNode = NextNode.Parent;
            action(NextNode);
        }

        throw new Exception("AssemblyInfoNode.TraverseParents parents > 200");
    }


    #endregion
}
