/*
 * Declares COM interop contracts so managed code can call an automation object model through
 * dispatch IDs. Each interface is marked ComImport with interface type 2, the IDispatch kind, and
 * most carry TypeIdentifier so they are matched with equivalent types by GUID and name. Data moves
 * between them through shared types. PropertySets hands out PropertySet, which hands out Property.
 * TransientObjects.CreateObjectCollection returns the ObjectCollection that
 * SelectSet.SelectMultiple accepts. The enums carry fixed numeric values that cross the COM
 * boundary unchanged.
 */
namespace Inventor
{
/// <summary>
/// Exposes only the Type getter of the document object; DefaultMember names it as the default
/// member, matching its dispatch ID 0, which IDispatch reserves for the default value.
/// </summary>
[System.Runtime.InteropServices.ComImport]
[System.Reflection.DefaultMember("Type")]
[System.Runtime.InteropServices.Guid("29F0D463-C114-11D2-B77F-0060B0F159EF")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.TypeIdentifier]
public interface PartDocument
{
  /// <summary>
  /// Dispatch ID 0 ties this property to the object's default value, so a late-bound call without a
  /// member name reaches it.
  /// </summary>
  [System.Runtime.InteropServices.DispId(0)]
  ObjectTypeEnum Type
  {
      // The getter has no managed body; the runtime routes the call to the COM object, and
      // PreserveSig keeps the signature as declared.
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(0)]
      get;
  }
}

/// <summary>
/// Point's default member is a method rather than a property, so a default late-bound invocation
/// calls GetPointData.
/// </summary>
[System.Reflection.DefaultMember("GetPointData")]
[System.Runtime.InteropServices.Guid("CB69F172-558E-11D3-B793-0060B0F159EF")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeIdentifier]
public interface Point
{
  /// <summary>
  /// Coords is passed by reference in both directions: pass an array in and read the variable again
  /// afterwards, because the callee may fill it or put a different array in its place.
  /// </summary>
  [System.Runtime.InteropServices.DispId(0)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  void GetPointData([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Out] ref System.Array Coords);
}

/// <summary>
/// Same shape as PartDocument: a single Type getter on dispatch ID 0, named as the default member.
/// </summary>
[System.Reflection.DefaultMember("Type")]
[System.Runtime.InteropServices.Guid("69190E26-316F-47BD-AE75-8B64641C18C8")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeIdentifier]
public interface PrintManager
{
  [System.Runtime.InteropServices.DispId(0)]
  ObjectTypeEnum Type
  {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(0)]
      get;
  }
}

/// <summary>
/// Property exposes only Value and, unlike the types above, declares no DefaultMember.
/// </summary>
[System.Runtime.InteropServices.Guid("73F35CC9-ED6E-11D2-B785-0060B0F159EF")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeIdentifier]
public interface Property
{
  /// <summary>
  /// The runtime reads a SpecialName method named _VtblGapA_B as a placeholder for B unused slots,
  /// here four, so Value keeps its position in the layout; deleting or resizing it shifts every
  /// later member.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public sealed extern void _VtblGap1_4();

  /// <summary>
  /// Value is marshalled as a VARIANT both ways: the getter returns whatever the COM side stores as
  /// a boxed managed object, and the setter accepts a value that converts to a VARIANT.
  /// </summary>
  [System.Runtime.InteropServices.DispId(50339075)]
  object Value { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(50339075)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] get; [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(50339075)] [param: System.Runtime.InteropServices.In] [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] set; }
}

/// <summary>
/// Enumerating a PropertySet yields its entries through IEnumerable, while the indexer gives keyed
/// access to a single Property.
/// </summary>
[System.Runtime.InteropServices.Guid("73F35CC7-ED6E-11D2-B785-0060B0F159EF")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeIdentifier]
public interface PropertySet : System.Collections.IEnumerable
{
  /// <summary>
  /// Reserves seven slots before the indexer, keeping it at the position the COM side expects.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public sealed extern void _VtblGap1_7();

  /// <summary>
  /// Index is marshalled as a VARIANT, so the caller chooses the key's type and the COM object
  /// interprets it; the result comes back as an interface pointer wrapped as Property.
  /// </summary>
  [System.Runtime.InteropServices.DispId(0)]
  Property this[[System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(0)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] get; }
}

/// <summary>
/// Top of the chain here: index PropertySets to get a PropertySet, then index that to get a
/// Property and read or write its Value.
/// </summary>
[System.Runtime.InteropServices.Guid("73F35CC8-ED6E-11D2-B785-0060B0F159EF")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeIdentifier]
public interface PropertySets : System.Collections.IEnumerable
{
  /// <summary>
  /// Three reserved slots keep the indexer at its expected position.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public sealed extern void _VtblGap1_3();

  /// <summary>
  /// As in PropertySet, the key travels as a VARIANT and the result as an interface pointer, typed
  /// here as PropertySet.
  /// </summary>
  [System.Runtime.InteropServices.DispId(0)]
  PropertySet this[[System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index] { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(0)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] get; }
}

/// <summary>
/// Unlike most interfaces here, SelectSet carries no TypeIdentifier attribute; it mixes indexed
/// reads with calls that change the selection.
/// </summary>
[System.Runtime.InteropServices.Guid("189559A8-0C9B-4F77-93E9-8330AAAD7943")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
public interface SelectSet : System.Collections.IEnumerable
{
  /// <summary>
  /// Items come back through IDispatch as plain objects, so callers cast or use late binding to
  /// reach the selected entity; the index is a plain int.
  /// </summary>
  [System.Runtime.InteropServices.DispId(0)]
  object this[[System.Runtime.InteropServices.In] int Index] { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(0)] [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] get; }
  
  /// <summary>
  /// One reserved slot sits between the indexer and Count.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public sealed extern void _VtblGap1_1();

  /// <summary>
  /// Count and the int indexer together give a loop bound for reading items; which index the first
  /// item has is decided by the COM side.
  /// </summary>
  [System.Runtime.InteropServices.DispId(2130706438)]
  int Count { [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)] [System.Runtime.InteropServices.DispId(2130706438)] get; }
  
  /// <summary>
  /// Entity is passed to the COM side as an IDispatch pointer.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [System.Runtime.InteropServices.DispId(50366465)]
  void Select([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object Entity);
  
  /// <summary>
  /// One reserved slot sits between Select and Clear.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public sealed extern void _VtblGap2_1();

  /// <summary>
  /// Clear takes no arguments and returns nothing, so its effect is seen only through later Count
  /// or indexer reads.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [System.Runtime.InteropServices.DispId(50366468)]
  void Clear();
  
  /// <summary>
  /// Two reserved slots sit between Clear and SelectMultiple.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public sealed extern void _VtblGap3_2();
  
  /// <summary>
  /// Entities is an ObjectCollection, the type returned by TransientObjects.CreateObjectCollection,
  /// so a batch selection is built there first and passed in as an interface pointer.
  /// </summary>
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  [System.Runtime.InteropServices.DispId(50366471)]
  void SelectMultiple([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)] ObjectCollection Entities);
}

/// <summary>
/// Another single-member wrapper whose Type getter sits on dispatch ID 0 as the default member.
/// </summary>
[System.Reflection.DefaultMember("Type")]
[System.Runtime.InteropServices.Guid("076C16D1-4994-11D4-9E0F-0010A4C72F07")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeIdentifier]
public interface SoftwareVersion
{
  [System.Runtime.InteropServices.DispId(0)]
  ObjectTypeEnum Type
  {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(0)]
      get;
  }
}

/// <summary>
/// TypeIdentifier here gives a scope GUID and a fully qualified name, which identify this enum for
/// type equivalence with the same enum declared elsewhere.
/// </summary>
[System.Runtime.InteropServices.Guid("30CC942C-3F31-491A-AECF-A526A1A194C8")]
[System.Runtime.InteropServices.TypeIdentifier("d98a091d-3a0f-4c3e-b36e-61f62068d488", "Inventor.ThumbnailSaveOptionEnum")]
public enum ThumbnailSaveOptionEnum
{
  /// <summary>
  /// The values run consecutively from kNoThumbnail upward and are passed to COM as raw integers,
  /// so none may be renumbered.
  /// </summary>
  kNoThumbnail = 79873,
  kActiveComponentIsoViewOnSave = 79874,
  kActiveWindowOnSave = 79875,
  kActiveWindow = 79876,
  kImportFromFile = 79877,
}

/// <summary>
/// TransientObjects exposes only the factory for ObjectCollection; like SelectSet it has no
/// TypeIdentifier.
/// </summary>
[System.Runtime.InteropServices.Guid("6BA435D7-BBD6-11D4-8DE6-0010B541CAA8")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
public interface TransientObjects
{
  /// <summary>
  /// Three slots are reserved ahead of CreateObjectCollection.
  /// </summary>
  [System.Runtime.CompilerServices.SpecialName]
  public sealed extern void _VtblGap1_3();

  /// <summary>
  /// ObjectsEnumerator is optional and travels as a VARIANT; the returned collection is the
  /// argument SelectSet.SelectMultiple expects.
  /// </summary>
  [System.Runtime.InteropServices.DispId(50350340)]
  [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
  [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
  ObjectCollection CreateObjectCollection([System.Runtime.InteropServices.In] [System.Runtime.InteropServices.Optional] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object ObjectsEnumerator);
}

/// <summary>
/// Same pattern as PartDocument and SoftwareVersion: Type on dispatch ID 0 as the default member.
/// </summary>
[System.Reflection.DefaultMember("Type")]
[System.Runtime.InteropServices.Guid("D007B6F9-71BB-48FF-B14C-EE5D633CB0C3")]
[System.Runtime.InteropServices.InterfaceType((short)2)]
[System.Runtime.InteropServices.ComImport]
[System.Runtime.InteropServices.TypeIdentifier]
public interface UnitsOfMeasure
{
  [System.Runtime.InteropServices.DispId(0)]
  ObjectTypeEnum Type
  {
      [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
      [System.Runtime.InteropServices.DispId(0)]
      get;
  }
}

/// <summary>
/// Like ThumbnailSaveOptionEnum, this enum is identified for type equivalence by scope GUID and
/// full name; its members rise in steps of one, and their exact values must match what the COM side
/// uses.
/// </summary>
[System.Runtime.InteropServices.Guid("D44F632A-D751-4DF6-87D9-C0B6DF38BB56")]
[System.Runtime.InteropServices.TypeIdentifier("d98a091d-3a0f-4c3e-b36e-61f62068d488", "Inventor.StyleSourceTypeEnum")]
public enum StyleSourceTypeEnum
{
  kPartRenderStyle = 37121, // 0x00009101
  kFeatureRenderStyle = 37122, // 0x00009102
  kOverrideRenderStyle = 37123, // 0x00009103
  kWeldBeadRenderStyle = 37124, // 0x00009104
  kBodyRenderStyle = 37125, // 0x00009105
}

}
