// Stand-in for Autodesk Inventor's objects. Documents are files: an assembly (.iam) is a text file
// naming its components' files, one path a line, relative to the assembly's folder; any other file
// is a part or a drawing. Thumbnails are a blank placeholder picture.
using System.Collections;
using System.Drawing;
using Inventor;

namespace InventorStandIn
{
    public class Application : Inventor.Application
    {
        public Application() => Documents = new Documents(this);

        /// <summary>A running Inventor, found by the program as COM would find it, with the files open
        /// (separated as on PATH).</summary>
        public static Application Start(string? open)
        {
            var application = new Application();
            foreach (var file in (open ?? "").Split(System.IO.Path.PathSeparator, StringSplitOptions.RemoveEmptyEntries))
                application.Documents.Open(file, true);
            GalsaVan.InventorWorker.InventorApplicationsService.inventorApplications.Add(application);
            return application;
        }

        public ObjectTypeEnum Type => default;
        public Documents Documents { get; }
        Inventor.Documents Inventor.Application.Documents => Documents;
        /// <summary>
        /// Throws here; Inventor returns its TransientObjects.
        /// </summary>
        public TransientObjects TransientObjects => throw new NotSupportedException("not in the Inventor stand-in");
        /// <summary>
        /// Throws here; Inventor returns its design project manager.
        /// </summary>
        public DesignProjectManager DesignProjectManager => throw new NotSupportedException("not in the Inventor stand-in");

        /// <summary>The document opened visible last.</summary>
        public _Document? ActiveDocument => Documents.Visible.LastOrDefault();
        /// <summary>
        /// Always 0 here; Inventor gives its main window's handle.
        /// </summary>
        public int MainFrameHWND => 0;
    }

    public class Documents(Application application) : Inventor.Documents
    {
        readonly List<Document> open = new();

        internal IEnumerable<Document> Visible => open.Where(document => document.Visible);

        public IEnumerator GetEnumerator() => open.ToList().GetEnumerator();

        /// <summary>Opens the file, or gives the document already open; a missing file is an error.</summary>
        public _Document Open(string FullDocumentName, bool OpenVisible = true)
        {
            var path = System.IO.Path.GetFullPath(FullDocumentName);
            var document = open.FirstOrDefault(document => document.FullFileName == path);
            if (document == null)
            {
                if (!File.Exists(path)) throw new FileNotFoundException("Не удалось открыть файл: " + path, path);
                document = new Document(application, path);
                open.Add(document);
            }
            document.Visible |= OpenVisible;
            return document;
        }

        public Inventor.DocumentsEnumerator VisibleDocuments => new DocumentsEnumerator(Visible.ToList());

        internal void Close(Document document) => open.Remove(document);
    }

    public class DocumentsEnumerator(List<Document> documents) : Inventor.DocumentsEnumerator
    {
        public IEnumerator GetEnumerator() => documents.GetEnumerator();
    }

    public class Document : _Document, AssemblyDocument
    {
        readonly Application application;

        public Document(Application application, string path)
        {
            this.application = application;
            FullFileName = path;
            DisplayName = System.IO.Path.GetFileName(path);
            DocumentType = System.IO.Path.GetExtension(path).ToLowerInvariant() switch
            {
                ".iam" => DocumentTypeEnum.kAssemblyDocumentObject,
                ".ipt" => DocumentTypeEnum.kPartDocumentObject,
                ".idw" => DocumentTypeEnum.kDrawingDocumentObject,
                _ => DocumentTypeEnum.kUnknownDocumentObject,
            };
        }

        internal bool Visible;

        public ObjectTypeEnum Type => default;
        public DocumentTypeEnum DocumentType { get; }
        public string DisplayName { get; set; }
        public string FullFileName { get; set; }
        public string FullDocumentName => FullFileName;
        public string InternalName => "{" + new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(FullFileName))).ToString().ToUpperInvariant() + "}";
        public string RevisionId => File.GetLastWriteTimeUtc(FullFileName).Ticks.ToString("X");
        public string ModelStateName => "[Primary]";
        public bool IsModifiable => !new FileInfo(FullFileName).IsReadOnly;
        public object Thumbnail
        {
            get
            {
                var picture = new Bitmap(64, 64);
                using var graphics = Graphics.FromImage(picture);
                graphics.Clear(Color.White);
                graphics.DrawRectangle(Pens.Gray, 0, 0, 63, 63);
                return picture;
            }
        }

        /// <summary>
        /// SkipSave is ignored here; in Inventor it governs saving.
        /// </summary>
        public void Close(bool SkipSave = false) => application.Documents.Close(this);
        /// <summary>
        /// Does nothing here; Inventor writes the document to disk.
        /// </summary>
        public void Save() { }
        public object ActivatedObject => this;
        /// <summary>
        /// Throws here; Inventor returns the document's selection set.
        /// </summary>
        public SelectSet SelectSet => throw new NotSupportedException("not in the Inventor stand-in");
        public AssemblyComponentDefinition ComponentDefinition => new ComponentDefinition(application, this);

        /// <summary>The components' files named in an assembly file.</summary>
        internal IEnumerable<string> ComponentFiles()
            => DocumentType != DocumentTypeEnum.kAssemblyDocumentObject ? [] :
               File.ReadAllLines(FullFileName)
                   .Select(line => line.Trim())
                   .Where(line => line.Length != 0)
                   .Select(line => System.IO.Path.GetFullPath(line, System.IO.Path.GetDirectoryName(FullFileName)!));
    }

    public class ComponentDefinition(Application application, Document document) : AssemblyComponentDefinition, Inventor.ComponentDefinition
    {
        public dynamic Document => document;

        public ComponentOccurrences Occurrences => new Occurrences(
            document.ComponentFiles().Select((file, index) => new ComponentOccurrence(application, file, index + 1)).ToList());
    }

    public class Occurrences(List<ComponentOccurrence> occurrences) : ComponentOccurrences, ComponentOccurrencesEnumerator
    {
        public IEnumerator GetEnumerator() => occurrences.GetEnumerator();
    }

    public class ComponentOccurrence(Application application, string file, int number) : Inventor.ComponentOccurrence
    {
        public string Name => System.IO.Path.GetFileNameWithoutExtension(file) + ":" + number;
        /// <summary>
        /// Always false here; Inventor occurrences can be suppressed.
        /// </summary>
        public bool Suppressed => false;
        public bool Enabled => true;

        ComponentDefinition definition => new(application, (Document)application.Documents.Open(file, false));

        public Inventor.ComponentDefinition Definition => definition;

        public ComponentOccurrencesEnumerator SubOccurrences => (Occurrences)definition.Occurrences;
    }
}
