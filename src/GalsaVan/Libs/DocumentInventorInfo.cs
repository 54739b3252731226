using System.Drawing.Imaging;
using GalsaVan.InventorWorker;
using Inventor;

namespace GalsaVan.Libs
{
    /// <summary>
    /// A document's data and picture, read through the running Inventor.
    /// </summary>
    public class DocumentInventorInfo
    {
        public enum ThumbnailStatus : byte
        {
            NOT_LOADED,
            OK,
            ERROR
        }

        private _Document? document;
        private string? thumbnailSrc;

        public string? DisplayName;
        public string? FullDocumentName;
        public string? FullFileName;
        public string? InternalName;
        public DocumentTypeEnum? DocumentType;
        public string? RevisionId;
        public string? ModelStateName;
        public bool? IsModifiable;

        public ThumbnailStatus thumbnailStatus = ThumbnailStatus.NOT_LOADED;
        public string? thumbnailWhyCanNotLoad = "картинка не считана";

        /// <summary>
        /// Opens the file, unseen, in the running Inventor and reads its data and picture. With
        /// doNotCreateApplication no Inventor is started, and none running is an error.
        /// </summary>
        public void importDocumentFromFileName(string fullFileName, bool doNotCreateApplication = false)
        {
            var application = InventorApplicationsService.inventorApplications.FirstOrDefault();
            if (application == null)
            {
                if (doNotCreateApplication)
                    throw new Exception("Приложение Autodesk Inventor не запущено.");
                var type = Type.GetTypeFromProgID("Inventor.Application") ?? throw new Exception("Приложение Autodesk Inventor не установлено.");
                application = (Inventor.Application)Activator.CreateInstance(type)!;
            }
            document = application.Documents.Open(fullFileName, false);
            DisplayName = document.DisplayName;
            FullDocumentName = document.FullDocumentName;
            FullFileName = document.FullFileName;
            InternalName = document.InternalName;
            DocumentType = document.DocumentType;
            RevisionId = document.RevisionId;
            ModelStateName = document.ModelStateName;
            IsModifiable = document.IsModifiable;
            reloadThumbnail();
        }

        /// <summary>
        /// Reads the document's picture again as a PNG, or the reason it cannot be had.
        /// </summary>
        public void reloadThumbnail()
        {
            try
            {
                if (document == null) throw new Exception("документ не открыт");
                using var image = PictureConverter.ImageFromPicture(document.Thumbnail) ?? throw new Exception("у документа нет картинки");
                using var stream = new MemoryStream();
                image.Save(stream, ImageFormat.Png);
                thumbnailSrc = "data:image/png;base64," + Convert.ToBase64String(stream.ToArray());
                thumbnailStatus = ThumbnailStatus.OK;
                thumbnailWhyCanNotLoad = null;
            }
            catch (Exception e)
            {
                thumbnailSrc = null;
                thumbnailStatus = ThumbnailStatus.ERROR;
                thumbnailWhyCanNotLoad = e.Message;
            }
        }

        public string? getThumbnailSrc() => thumbnailSrc;

        /// <summary>
        /// Windows Forms turns a COM picture into an Image only for an AxHost.
        /// </summary>
        private class PictureConverter : AxHost
        {
            private PictureConverter() : base("") { }

            public static Image? ImageFromPicture(object picture) => GetPictureFromIPicture(picture);
        }
    }
}
