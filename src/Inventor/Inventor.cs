/*
 * Declares managed views of a COM object model so .NET code can call into it. Each ComImport
 * interface carries the IID the runtime uses to query a COM object, and each member's DispId gives
 * the dispatch ID used for late-bound calls. Callers get instances from the COM server and cast
 * them to these interfaces, since none of them has a managed implementation. Properties lead from
 * one object to the next: an assembly document exposes its component definition, which exposes its
 * occurrences, and an apprentice document exposes its referenced files as an enumerable
 * collection. The two enums carry the integer values passed across the boundary.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{
    /// <summary>
    /// Only the Type property is declared. TypeIdentifier with no arguments makes the runtime match
    /// this interface by its Guid, so an identically marked declaration in another assembly counts
    /// as the same type. DefaultMember names Type as the default member, which matches its DispId
    /// of 0.
    /// </summary>
    [ComImport]
    [DefaultMember("Type")]
    [Guid("46D51BD4-B58D-4C94-BA7A-124B184AC687")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeIdentifier]
    public interface AttributeManager
    {
        /// <summary>
        /// DispId 0 is the dispatch ID a late-bound client reads when it uses the object itself as
        /// a value.
        /// </summary>
        [DispId(0)]
        ObjectTypeEnum Type
        {
            // InternalCall means the getter has no managed body, and the runtime routes the call
            // to the COM object behind the interface.
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            get;
        }
        
    }

    /// <summary>
    /// TypeIdentifier pairs a scope GUID with the name Inventor.CommandIDEnum, and together they
    /// decide type equivalence with the same enum declared elsewhere. A member without an
    /// initializer takes the previous member's value plus one, so each explicit initializer starts
    /// a new run. For example, kDefaultCommand = 0x800 gives kCreateSketchCommand 0x801 through
    /// kFileOpenCommand 0x809. Declaration order is not numeric order, and C# accepts duplicate
    /// values silently. Inserting a member inside a run therefore shifts every later implicit
    /// member in it, and the new values must be checked against the other runs.
    /// </summary>
    [Guid("207D3494-FF0C-11D2-B785-0060B0F159EF")]
    [TypeIdentifier("d98a091d-3a0f-4c3e-b36e-61f62068d488", "Inventor.CommandIDEnum")]
	public enum CommandIDEnum
    {
        kDefaultCommand = 0x800,
        kCreateSketchCommand,
        kCreateExtrudeCommand,
        kCreateRevolveCommand,
        kCreateSweepCommand,
        kCreateLoftCommand,
        kPlaceComponentCommand,
        kRebuildPartCommand,
        kFileSaveCopyAsCommand,
        kFileOpenCommand,
        /// <summary>
        /// 2140 is decimal, or 0x85C. It follows kPushBackLocalBOMItemNumbersCommand (0x85B)
        /// further down rather than the 0x800 run above.
        /// </summary>
        kFileSaveCommand = 2140,
        kCreateRibCommand = 0x810,
        kEditSketchCoordCommand,
        kLineCommand,
        kSplineCommand,
        kCenterPointCircleCommand,
        kTangentCircleCommand,
        kEllipseCommand,
        kThreePointArcCommand,
        kTangentArcCommand,
        kCenterPointArcCommand,
        kAddPointCommand = 0x820,
        kTwoPointRectangleCommand,
        kThreePointRectangleCommand,
        kSketchFilletCommand,
        kSketchExtendCommand,
        kSketchTrimCommand,
        kSketchOffsetCommand,
        kSketchGeneralDimCommand,
        kConsPerpendicularCommand,
        kConsParallelCommand,
        kConsTangentCommand = 0x830,
        /// <summary>
        /// This explicit value lies far outside the 0x830 run. kConsCoincidentCommand restarts the
        /// run at 0x831 right after it, so the constraint commands that follow keep consecutive
        /// values.
        /// </summary>
        kConsSymmetricCommand = 0x943,
        kConsCoincidentCommand = 0x831,
        kConsConcentricCommand,
        kConsCollinearCommand,
        kConsHorizontalCommand,
        kConsVerticalCommand,
        kConsEqualCommand,
        kConsFixCommand,
        kShowConstraintsCommand,
        kProjectGeometryCommand,
        kProjectCutEdgesCommand = 0x840,
        kCreateHoleCommand,
        kCreateShellCommand,
        kCreateCoilCommand,
        kCreateFilletCommand,
        kCreateChamferCommand,
        kCreateFaceDraftCommand,
        kCreateSplitCommand,
        kViewCatalogCommand,
        kCreateDesignElementCommand,
        kInsertDesignElementCommand = 0x850,
        kCreateDerivedPartCommand,
        kCreateRectPatternCommand,
        kCreateCircularPatternCommand,
        kCreateMirrorCommand,
        kCreateWorkPlaneCommand,
        kCreateWorkAxisCommand,
        kCreateWorkPointCommand,
        kMoveFaceCommand,
        kExtendBodyCommand,
        kSheetMetalSettingsCommand = 0x860,
        kCreateFlatPatternCommand,
        kCreateFaceCommand,
        kCreateCutCommand,
        kCreateFlangeCommand,
        kCreateCornerSeamCommand,
        kCreateBendCommand,
        kCreateCornerRoundCommand,
        kCreateCornerChamferCommand,
        kCreateHemCommand,
        kCreateFoldCommand = 0x870,
        kCreateContourFlangeCommand,
        kCreateAutoDimCommand,
        kCreateSketchChamferCommand,
        kCreateThreadCommand,
        kEditThreadCommand,
        kFillHatchSketchRegionCommand,
        kCreate3DSketchCommand,
        kCreateComponentCommand,
        kPatternComponentCommand,
        kPlaceConstraintCommand = 0x880,
        kReplaceComponentCommand,
        kReplaceAllComponentsCommand = 0x87A,
        kCreateInterfaceCommand = 0x882,
        kMoveComponentCommand,
        kRotateComponentCommand,
        kCreateQuarterSectionViewCommand,
        kCreateHalfSectionViewCommand,
        kCreate3QuarterSectionViewCommand,
        kCreateUnsectionedViewCommand,
        kPopupBrowserFiltersCommand,
        kDesignViewsCommand = 0x890,
        kCreatePresentationViewCommand,
        kTweakComponentsCommand,
        kPreciseViewRotationCommand,
        kAnimateCommand,
        kCreateDrawingViewCommand,
        kCreateProjectedViewCommand,
        kCreateAuxiliaryViewCommand,
        kCreateSectionViewCommand,
        kCreateDetailViewCommand,
        /// <summary>
        /// A new run starts here, so kCreateNewSheetCommand is 0x901 and kEditTweaksCommand, eight
        /// members later, is 0x908.
        /// </summary>
        kCreateDraftViewCommand = 0x900,
        kCreateNewSheetCommand,
        kCreateGeneralDimensionCommand,
        kCreateOrdinateDimensionCommand,
        kInsertHoleNotesCommand,
        kCreateCenterMarkCommand,
        kCreateCenterLineCommand,
        kRotateViewCommand,
        kEditTweaksCommand,
        /// <summary>
        /// From here the explicit values interleave. 0x909 and 0x90A sit between the 0x900 and
        /// 0x910 runs, kInsertSurfaceTextureCommand takes 0x911, and kCreateWeldSymbolCommand
        /// resumes at 0x912.
        /// </summary>
        kCreateCenterLineBisectorCommand = 0x909,
        kCreateCenteredPatternCommand = 0x910,
        kInsertSurfaceTextureCommand,
        kInsertEdgeSymbolCommand = 0x90A,
        kCreateWeldSymbolCommand = 0x912,
        kInsertFeatureControlFrameCommand,
        kInsertFeatureIdentifierCommand,
        kInsertDatumIdentifierCommand,
        kInsertDatumTargetLeaderCommand,
        kInsertDatumTargetCircleCommand,
        kInsertDatumTargetLineCommand,
        kInsertDatumTargetPointCommand,
        kInsertDatumTargetRectCommand = 0x920,
        kInsertTextCommand,
        kInsertLeaderTextCommand,
        kInsertBalloonCommand,
        kInsertBalloonAllCommand,
        kInsertPartsListCommand,
        kAddParametersCommand,
        kZoomCommand,
        kZoomAllCommand,
        kZoomWindowCommand,
        kZoomSelectCommand = 0x930,
        kPanCommand,
        kRotateCommand,
        kLookAtViewCommand,
        kViewWireframeCommand,
        kViewHiddenEdgeCommand,
        kViewShadedCommand,
        kDeselAuthorCommand,
        kCreate3DLineCommand,
        kCreate3DBendCommand,
        kCreateIntersectionCurveCommand = 0x944,
        kIncludeGeometry3DCommand = 0x940,
        kCreateSingleOrdinateDimCommand,
        kFormatDimStylesCommand,
        /// <summary>
        /// The entries from here down fill slots the earlier runs left unused, such as 0x80A to
        /// 0x80E, 0x81A to 0x81F and 0x82A to 0x82F. Each of these groups again counts up from its
        /// own initializer.
        /// </summary>
        kInsertImportCommand = 0x81A,
        kCreatePunchCommand,
        kCreateBrokenViewCommand,
        kCreateHoleTableFromViewCommand,
        kMeasureCommand = 0x80A,
        kAddPolygonCommand,
        kCreateSketchMirrorCommand,
        kCreateEquationParamCommand,
        kCreateMateConstraintCommand = 0x81E,
        kCreateBaselineDimensionCommand,
        kCreateTextStylesCommand = 0x80E,
        kCreateSelectedHoleTableCommand = 0x8B2,
        kCreateHoleTableGroupCommand = 0x8A2,
        kModifyStandardSettingsCommand = 0x8C2,
        kDeleteFaceCommand = 0x82A,
        kReplaceFaceCommand,
        kCreateKnitSurfaceCommand,
        kThickenCommand,
        kCreateEmbossCommand,
        kCreateTextCommand = 0x83A,
        kCreateGroundedWorkPointCommand = 0x82F,
        kCreateDecalCommand = 0x83B,
        kCreateAreaFillCommand,
        kInsertImageCommand,
        kCreateBreakoutViewCommand = 0x84A,
        kProjectViewEdgesCommand = 0x83E,
        kCreateCaterpillarCommand,
        kCreateEndTreatmentCommand = 0x84B,
        kEditViewCommand,
        kCreateRevisionTableCommand,
        kCreateRevisionTagCommand,
        kRefreshViewCommand = 0x85A,
        kEditFixedWorkPointCommand = 0x84F,
        kPushBackLocalBOMItemNumbersCommand = 0x85B,
        kInsertTableCommand = 0x945
    }

    /// <summary>
    /// TypeIdentifier pairs a scope GUID with the enum's name for type equivalence. Values are
    /// consecutive from 0xcb01, so kNormalBOMStructure is 0xcb02 and kVariesBOMStructure, the
    /// seventh member, is 0xcb07.
    /// </summary>
    [Guid("7C5A0BCF-3BCF-4B9E-97FF-CC90751155E0")]
    [TypeIdentifier("d98a091d-3a0f-4c3e-b36e-61f62068d488", "Inventor.BOMStructureEnum")]
    public enum BOMStructureEnum
    {
        kDefaultBOMStructure = 0xcb01,
        kNormalBOMStructure,
        kPhantomBOMStructure,
        kReferenceBOMStructure,
        kPurchasedBOMStructure,
        kInseparableBOMStructure,
        kVariesBOMStructure
    }
    /// <summary>
    /// No TypeIdentifier is applied here, so the runtime does not treat this interface as
    /// equivalent to a same-GUID declaration in another assembly. For a ComImport interface, the
    /// declaration order of the members sets their vtable slots after the IDispatch slots, so
    /// members must not be reordered.
    /// </summary>
    [ComImport]
    [Guid("29F0D465-C114-11D2-B77F-0060B0F159EF")]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface AssemblyDocument
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            get;
        }

        /// <summary>
        /// The getter converts a BSTR to a .NET string. The setter marshals the value in as a BSTR
        /// marked [In] only, so nothing is copied back to the caller.
        /// </summary>
        [DispId(50332161)]
        string DisplayName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332161)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332161)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Marshaled as a BSTR in both directions, as DisplayName is, but under its own DispId.
        /// </summary>
        [DispId(50332162)]
        string FullFileName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332162)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332162)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// SkipSave defaults to false, and that default is compiled into each call site, so calling
        /// Close() with no argument passes false.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(50332167)]
        void Close([In] bool SkipSave = false);

        /// <summary>
        /// Declared directly after Close, which places it in the next vtable slot, so swapping the
        /// two would send calls to the wrong method.
        /// </summary>
        [DispId(50332169)]
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        void Save();

        /// <summary>
        /// Marshaled as IDispatch and typed as object. Callers must cast it to a declared interface
        /// or bind late, because this declaration does not fix its concrete type.
        /// </summary>
        [DispId(50332208)]
        object ActivatedObject
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332208)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Marshaled as a COM interface pointer and exposed through the SelectSet interface, whose
        /// name this property shares.
        /// </summary>
        [DispId(50332218)]
        SelectSet SelectSet
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50332218)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// This is the step from an assembly document to its component definition, and from there
        /// to Occurrences.
        /// </summary>
        [DispId(100663554)]
        AssemblyComponentDefinition ComponentDefinition
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(100663554)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// A read-mostly view of a document: apart from DisplayName, every property is get-only.
    /// TypeIdentifier without arguments makes the Guid the equivalence key.
    /// </summary>
    [ComImport]
    [Guid("C343ED83-A129-11D3-B799-0060B0F159EF")]
    [DefaultMember("Type")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeIdentifier]
    public interface ApprenticeServerDocument
    {
        [DispId(0)]
        ObjectTypeEnum Type
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(0)]
            get;
        }

        /// <summary>
        /// Returns the document kind reported by the server, so callers can branch on it without
        /// trying casts.
        /// </summary>
        [DispId(50340737)]
        DocumentTypeEnum DocumentType
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50340737)]
            get;
        }

        /// <summary>
        /// Get-only here, unlike the AssemblyDocument member of the same name, which also has a
        /// setter.
        /// </summary>
        [DispId(50340741)]
        string FullFileName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50340741)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(50340740)]
        string DisplayName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50340740)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50340740)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Returned as an interface pointer, so property data is reached through the PropertySets
        /// object rather than through members of this interface.
        /// </summary>
        [DispId(50340757)]
        PropertySets PropertySets
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50340757)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1610678303)]
        string InternalName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(1610678303)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(50340643)]
        string FullDocumentName
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50340643)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Takes no SkipSave argument, unlike AssemblyDocument.Close.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(50340766)]
        void Close();

        /// <summary>
        /// The result can be walked with foreach through the custom-marshaled GetEnumerator on
        /// ApprenticeServerDocuments.
        /// </summary>
        [DispId(50340760)]
        ApprenticeServerDocuments AllReferencedFiles
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(50340760)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Inheriting IEnumerable lets foreach walk the documents, while Count gives the size without
    /// enumerating.
    /// </summary>
    [ComImport]
    [Guid("59D3FA3A-ACE0-11D3-B79A-0060B0F159EF")]
    [DefaultMember("Item")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeIdentifier]
    public interface ApprenticeServerDocuments : System.Collections.IEnumerable
    {
        /// <summary>
        /// Read-only, and reports how many documents the collection holds.
        /// </summary>
        [DispId(2130706438)]
        int Count
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(2130706438)]
            get;
        }

        /// <summary>
        /// DispId -4 is the standard dispatch ID for a collection's enumerator. The server returns
        /// an IEnumVARIANT, and EnumeratorToEnumVariantMarshaler wraps it as a .NET IEnumerator.
        /// The new modifier hides the GetEnumerator inherited from IEnumerable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// A component definition whose Document property comes back late-bound.
    /// </summary>
    [ComImport]
    [Guid("5DF8601E-6B16-11D3-B794-0060B0F159EF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ComponentDefinition
    {
        /// <summary>
        /// Marshaled as IDispatch and typed dynamic, so member access on the result is resolved at
        /// run time. A misspelled or absent member fails only when that call runs.
        /// </summary>
        [DispId(67113270)]
        dynamic Document
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67113270)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }
    }

    // Inventor.AssemblyComponentDefinition
    [ComImport]
    [Guid("AA044AA1-D685-11D3-B7A0-0060B0F159EF")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface AssemblyComponentDefinition
    {
        /// <summary>
        /// This is the one member declared on AssemblyComponentDefinition, reached from
        /// AssemblyDocument.ComponentDefinition and returned as a COM interface pointer.
        /// </summary>
        [DispId(67113268)]
        ComponentOccurrences Occurrences
        {
            [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig)]
            [DispId(67113268)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }
}
