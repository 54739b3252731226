namespace Inventor
{
    /// <summary>
    /// InterfaceIsIDispatch makes every call go through IDispatch by DispId rather than by vtable
    /// position, so each DispId here must match the number the COM object publishes. The Guid is
    /// what identifies the interface when the object is cast.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("5DF86024-6B16-11D3-B794-0060B0F159EF")]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface ComponentOccurrences : System.Collections.IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the returned COM
        /// IEnumVARIANT in a .NET IEnumerator, which is what lets a foreach loop run over the
        /// collection.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [System.Runtime.InteropServices.DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        /// <summary>
        /// The runtime treats a SpecialName method with this prefix as a placeholder that reserves
        /// vtable slots. The trailing 3 is the number of slots it holds open, so it cannot be
        /// called.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public sealed extern void _VtblGap1_3();
    }

    /// <summary>
    /// Same shape as ComponentOccurrences, but the distinct Guid makes it a separate COM type, so
    /// an object of one kind does not cast to the other.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.Guid("EF562DD1-92FA-11D4-8DE0-0010B541CAA8")]
    [System.Reflection.DefaultMember("Item")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    public interface ComponentOccurrencesEnumerator : System.Collections.IEnumerable
    {
        /// <summary>
        /// Enumerates through DISPID_NEWENUM in the same way as ComponentOccurrences.GetEnumerator.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [System.Runtime.InteropServices.DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();

        [System.Runtime.CompilerServices.SpecialName]
        public sealed extern void _VtblGap1_3();
    }

    /// <summary>
    /// TypeIdentifier marks this as an embeddable interop type. Assemblies that declare an
    /// interface with the same Guid are treated as sharing one type.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeIdentifier]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("9A14B139-7101-40B1-BD92-B3F9870DC7F0")]
    [System.Reflection.DefaultMember("Type")]
    public interface DesignProject
    {
        /// <summary>
        /// DispId 0 is the default property, which is why DefaultMember names Type.
        /// </summary>
        [System.Runtime.InteropServices.DispId(0)]
        ObjectTypeEnum Type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(0)]
            get;
        }

        /// <summary>
        /// Reserves one vtable slot ahead of FullFileName.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public sealed extern void _VtblGap1_1();

        /// <summary>
        /// The value is marshaled from a COM BSTR into a managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispId(50379009)]
        string FullFileName
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(50379009)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }
    }

    /// <summary>
    /// No TypeIdentifier here, so this declaration does not join cross-assembly type equivalence
    /// the way DesignProject does.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.Guid("4A60CB5E-1EE8-4180-A801-194704F3021E")]
    [System.Reflection.DefaultMember("Type")]
    public interface DesignProjectManager
    {
        [System.Runtime.InteropServices.DispId(0)]
        ObjectTypeEnum Type
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(0)]
            get;
        }

        /// <summary>
        /// Reserves two vtable slots between Type and ActiveDesignProject.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public sealed extern void _VtblGap1_2();

        /// <summary>
        /// MarshalAs Interface hands the returned COM pointer back as a DesignProject wrapper, so
        /// the result can be used directly through that interface.
        /// </summary>
        [System.Runtime.InteropServices.DispId(50401026)]
        DesignProject ActiveDesignProject
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispId(50401026)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// The scope string and the identifier let equivalent embedded copies of this enum in other
    /// assemblies be treated as the same type.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifier("d98a091d-3a0f-4c3e-b36e-61f62068d488", "Inventor.DisplayModeSourceTypeEnum")]
    [System.Runtime.InteropServices.Guid("00944A04-5FCB-48C5-8AAF-95DCB8F16FDE")]
    public enum DisplayModeSourceTypeEnum
    {
        /// <summary>
        /// The numeric values cross COM as plain integers, so they must stay exactly as the server
        /// defines them.
        /// </summary>
        kDefaultDisplayMode = 54273,
        /// <summary>
        /// This value is one above kDefaultDisplayMode.
        /// </summary>
        kOverrideDisplayMode = 54274
    }
}
