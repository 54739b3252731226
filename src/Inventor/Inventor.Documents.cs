using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    // Declarations written from the program's callers, with only the members it calls. Their GUIDs
    // are this project's own and were not checked against Inventor's type library; members are
    // bound by name through IDispatch. Like the interfaces the Inventor stand-in implements, they
    // carry no TypeIdentifier, which would hide them from every other assembly.

    /// <summary>
    /// The program reads no value of it, so no member is declared.
    /// </summary>
    [Guid("8C1C9F54-3C42-4F4B-9B4A-6E2B5D0B7A01")]
    public enum ObjectTypeEnum
    {
    }

    /// <summary>
    /// The values cross COM as plain integers and are Inventor's own.
    /// </summary>
    [Guid("8C1C9F54-3C42-4F4B-9B4A-6E2B5D0B7A02")]
    public enum DocumentTypeEnum
    {
        kUnknownDocumentObject = 12289,
        kPartDocumentObject = 12290,
        kAssemblyDocumentObject = 12291,
        kDrawingDocumentObject = 12292,
    }

    [ComImport]
    [Guid("8C1C9F54-3C42-4F4B-9B4A-6E2B5D0B7A03")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _Document
    {
        DocumentTypeEnum DocumentType { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        string DisplayName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        string FullDocumentName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        string FullFileName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        string InternalName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        string RevisionId { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        string ModelStateName { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        bool IsModifiable { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }

        /// <summary>
        /// The document's picture, an IPictureDisp handed over as IDispatch.
        /// </summary>
        object Thumbnail { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }

    [ComImport]
    [Guid("8C1C9F54-3C42-4F4B-9B4A-6E2B5D0B7A04")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Documents : System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        _Document Open([In][MarshalAs(UnmanagedType.BStr)] string FullDocumentName, [In] bool OpenVisible = true);

        DocumentsEnumerator VisibleDocuments { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    [ComImport]
    [Guid("8C1C9F54-3C42-4F4B-9B4A-6E2B5D0B7A05")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface DocumentsEnumerator : System.Collections.IEnumerable
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
    }

    [ComImport]
    [Guid("8C1C9F54-3C42-4F4B-9B4A-6E2B5D0B7A06")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ComponentOccurrence
    {
        string Name { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.BStr)] get; }
        bool Suppressed { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        bool Enabled { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)] get; }
        ComponentDefinition Definition { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
        ComponentOccurrencesEnumerator SubOccurrences { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][return: MarshalAs(UnmanagedType.Interface)] get; }
    }

    /// <summary>
    /// Only handed to SelectSet.SelectMultiple; no member is called.
    /// </summary>
    [ComImport]
    [Guid("8C1C9F54-3C42-4F4B-9B4A-6E2B5D0B7A07")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ObjectCollection
    {
    }
}
