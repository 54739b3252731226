using Inventor;

namespace GalsaVan.InventorWorker
{
    public class ComponentOccurrencesEnumerator
    {
        /// <summary>
        /// Walks occurrences and their sub-occurrences into AssemblyInfoNode trees, reading what
        /// the flags ask and counting ServiceOccurrenceReader.worker as it goes.
        /// </summary>
        public class ComponentOccurrencesPerebor
        {
            private readonly CancellationToken cancellationToken;

            public bool flagReadSuppressed;
            public bool flagReadFullFileName;
            public bool flagReadEnabled;
            public Action<AssemblyInfoNode>? callbackForEach;

            public ComponentOccurrencesPerebor(CancellationToken cancellationToken)
            {
                this.cancellationToken = cancellationToken;
            }

            public Task<List<AssemblyInfoNode>> startList(ComponentOccurrences occurrences)
                => Task.Run(() => readList(occurrences), cancellationToken);

            private List<AssemblyInfoNode> readList(System.Collections.IEnumerable occurrences)
            {
                var list = occurrences.Cast<ComponentOccurrence>().ToList();
                Interlocked.Add(ref ServiceOccurrenceReader.worker.enumeratedMax, list.Count);
                var nodes = new List<AssemblyInfoNode>();
                foreach (var occurrence in list)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    var node = new AssemblyInfoNode { componentOccurrence = occurrence, Name = occurrence.Name };
                    if (flagReadSuppressed) node.Suppressed = occurrence.Suppressed;
                    if (flagReadEnabled) node.ComponentOccurrence_Enabled = occurrence.Enabled;
                    if (flagReadFullFileName) node.readFileNameFromOccurrence();
                    foreach (var child in readList(occurrence.SubOccurrences))
                        node.addChildren(child);
                    Interlocked.Increment(ref ServiceOccurrenceReader.worker.enumeratedNow);
                    callbackForEach?.Invoke(node);
                    nodes.Add(node);
                }
                return nodes;
            }
        }
    }
}
