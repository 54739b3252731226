/*
 * Converts AssemblyInfoNode trees into gRPC AssemblyNode messages, copying only Name and
 * FullFileName at each level, either for the whole tree or only for children present in a filter
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;


namespace GalsaVan.GrpcNamespace
{
    using GrpcServiceCalbetoInventor;
    using GalsaVan.InventorWorker;
    using static System.Net.Mime.MediaTypeNames;

    public class Lib
    {
        public static GrpcServiceCalbetoInventor.AssemblyNode TraverseChildrenRecursiveForward(AssemblyInfoNode node, List<GalsaVan.InventorWorker.AssemblyInfoNode>? filter = null)
        {
            if (filter == null)
            {
                throw new Exception("test filter libTraverseChildrenRecursiveForward is null");
            }
            // Called on each visited node before its fields are copied.
            node.RecursiveCopyFilter(filter);
            GrpcServiceCalbetoInventor.AssemblyNode res = new GrpcServiceCalbetoInventor.AssemblyNode();
            res.FullFileName = node.FullFileName;
            res.Name = node.Name;
            foreach (var child in node.Children)
            {
                // Membership uses List.Contains, so an excluded child drops its whole subtree,
                // even descendants that are in the list.
                if (filter != null && !filter.Contains(child)) continue;
                res.Children.Add(TraverseChildrenRecursiveForward(child, filter));
            }
            return res;
        }

        public static GrpcServiceCalbetoInventor.AssemblyNode ConvertInventorNodeToGrpcNode(AssemblyInfoNode node)
        {
            GrpcServiceCalbetoInventor.AssemblyNode res = new GrpcServiceCalbetoInventor.AssemblyNode();
            res.FullFileName = node.FullFileName;
            res.Name = node.Name;
            foreach (var child in node.Children)
            {
                // Recurses with no filter, so every descendant is copied.
                res.Children.Add(ConvertInventorNodeToGrpcNode(child));
            }
            return res;
        }
    }
}
