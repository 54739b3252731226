/*
 * Declares COM interop types for Inventor: an action-type enum and the Application interface,
 * marked with GUIDs and TypeIdentifier so they match the library's types by identity rather than
 * by assembly.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Inventor
{

    [System.Runtime.InteropServices.Guid("41EB0DBA-6EDF-4BF0-A404-8BF3FB1601E3")]
    [System.Runtime.InteropServices.TypeIdentifier("d98a091d-3a0f-4c3e-b36e-61f62068d488", "Inventor.ActionTypeEnum")]
    public enum ActionTypeEnum
    {

        /// <summary>
        /// Apart from 0 and -1, each value is a separate bit, so actions can be combined with
        /// bitwise OR; -1 has every bit set.
        /// </summary>
        kNoAction = 0,

        kAllActions = -1,

        kDeleteAction = 1,

        kActivationAction = 2,

        kReorderAction = 4,

        kRestructureAction = 8,

        kMoveAction = 16,
    }

    /// <summary>
    /// Calls go through IDispatch using each member's DispId, so the ids, not the member order or
    /// names, must match the COM type.
    /// </summary>
    [System.Runtime.InteropServices.Guid("70109AA0-63C1-11D2-B78B-0060B0EC020B")]
    [DefaultMember("Type")]
    [ComImport]
    [System.Runtime.InteropServices.InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Application
    {
        /// <summary>
        /// Type is also the default member, per the DefaultMember attribute.
        /// </summary>
        [DispId(0)] ObjectTypeEnum Type { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][DispId(0)] get; }
        [DispId(50331907)] Inventor.Documents Documents { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][DispId(50331907)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(50331961)] Inventor.TransientObjects TransientObjects { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][DispId(50331961)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(50332002)] DesignProjectManager DesignProjectManager { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][DispId(50332002)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(50331905)] Inventor._Document ActiveDocument { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][DispId(50331905)][return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(50331946)] int MainFrameHWND { [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)][DispId(50331946)] get; }

    }
}
