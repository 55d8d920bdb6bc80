/*
 * Declares the native entry points the managed code calls to build, read and apply IGES export
 * options and to write the file. A native options object is made with CreateIgesOptions or copied
 * with CreateIgesOptionsFromIgesOptions. It is read and changed through the IgesOptionsGet and
 * IgesOptionsSet pairs, which take its pointer first, and released with DeleteIgesOptions.
 * SetIgesOptions and WriteIGESFile take such a pointer too. Profile calls keep settings under a
 * plug-in Guid, and IgesHeaderSetDetails passes the header fields in one call. Every import binds
 * to "__Internal" with the Cdecl convention.
 */
using System;
using System.Runtime.InteropServices;

namespace export_IGES
{
    /// <summary>
    /// Groups the imports as static members; with only a private constructor it cannot be created
    /// from outside, so callers reach the methods through the type name.
    /// </summary>
    internal class UnsafeNativeMethods
    {
        private UnsafeNativeMethods() {}

        /// <summary>
        /// Returns a raw pointer to a new native options object that nothing here checks for zero;
        /// the garbage collector does not track it, so releasing it depends on passing it to
        /// DeleteIgesOptions.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr CreateIgesOptions();

        /// <summary>
        /// Returns a new pointer built from the options object at src; like the result of
        /// CreateIgesOptions, it is a bare IntPtr the caller must keep track of itself.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr CreateIgesOptionsFromIgesOptions( IntPtr src );

        /// <summary>
        /// The IntPtr is passed by value, so the caller's copy keeps its old value after this call
        /// and must no longer be handed to the other imports.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void DeleteIgesOptions( IntPtr src );

        /// <summary>
        /// The name is marshalled as a null-terminated UTF-16 string whose buffer is guaranteed
        /// only for the duration of the call, so native code must copy it to keep it.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetName( IntPtr pOptions, [MarshalAs(UnmanagedType.LPWStr)] string lpsName );

        /// <summary>
        /// Version and end-of-line settings go across as plain 32-bit ints; nothing checks their
        /// range on this side, so any value reaches native code unchanged.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetVersion( IntPtr pOptions, int ver );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetEol( IntPtr pOptions, int n );

        /// <summary>
        /// Scale is sent as a double by value, with no managed check for zero or negative values.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetScale( IntPtr pOptions, double s );

        /// <summary>
        /// UnmanagedType.U1 marshals the bool as one byte, 1 for true and 0 for false, instead of
        /// the four-byte default; every bool parameter and bool return in this class uses the same
        /// setting, and a size mismatch would make native code read the wrong bytes.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetHideDependentObjects( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetDoublesUseE( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetNoZerosInTSection( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        /// <summary>
        /// Point objects are chosen by an int code whose meanings are defined on the native side.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetPointObjects( IntPtr pOptions, int po );

        /// <summary>
        /// The maximum curve degree passes through as an int, and IgesOptionsGetCurveMaxDegree
        /// reads the same setting back.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetCurveMaxDegree( IntPtr pOptions, int md );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetCompositeCurvesAsSingleBsplines( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetSimplifyCurves( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetFitRationalCurves( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetClampCurveEndKnots( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetUseParentLabelOnCurves( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetForceBezierKnotsOnCurves( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetFlagDependentCurvesAs03( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        /// <summary>
        /// Surfaces, polysurfaces, meshes and solids are each set by an int code, and the maximum
        /// surface degree by an int, in the same way as the curve settings above.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetSurfaces( IntPtr pOptions, int x );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetPolySurfaces( IntPtr pOptions, int x );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetMeshes( IntPtr pOptions, int x );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetMaxSurfaceDegree( IntPtr pOptions, int x );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetSolids( IntPtr pOptions, int x );

        /// <summary>
        /// The surface flags from here to ForceTrimmedSurfaces use the same one-byte bool pattern
        /// as the curve flags.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetSimplifySurfaces( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetFitRationalSurfaces( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetClampSurfaceEndKnots( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetUseParentLabelOnSurfaces( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetForceBezierKnotsOnSurfaces( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetFlagDependentSurfacesAs03( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetSplitClosedSurfaces( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetSplitBiPolarSurfaces( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetForceTrimmedSurfaces( IntPtr pOptions, [MarshalAs(UnmanagedType.U1)] bool b );

        /// <summary>
        /// The CATIA version is an int and CATIA_TOLSIZE, set next, is a double; both pass through
        /// without any managed check.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetCATIAVersion( IntPtr pOptions, int v );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsSetCATIA_TOLSIZE( IntPtr pOptions, double v );

        /// <summary>
        /// Returns nothing: the name comes back through pString, a pointer to a native string
        /// object that the caller supplies and reads afterwards.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesOptionsGetName( IntPtr pOptions, IntPtr pString );

        /// <summary>
        /// The getters mirror the setters one for one and take only the options pointer; ints and
        /// doubles come back directly, with no extra marshalling.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetVersion( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetEol( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern double IgesOptionsGetScale( IntPtr pOptions );

        /// <summary>
        /// The bool result is read as a single byte, and any non-zero byte reads as true.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetHideDependentObjects( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetDoublesUseE( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetNoZerosInTSection( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetPointObjects( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetCurveMaxDegree( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetCompositeCurvesAsSingleBsplines( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetSimplifyCurves( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetFitRationalCurves( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetClampCurveEndKnots( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetUseParentLabelOnCurves( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetForceBezierKnotsOnCurves( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetFlagDependentCurvesAs03( IntPtr pOptions );

        /// <summary>
        /// Surface, polysurface, mesh, maximum-degree and solid settings come back as the same int
        /// codes their setters take.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetSurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetPolySurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetMeshes( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetMaxSurfaceDegree( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetSolids( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetSimplifySurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetFitRationalSurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetClampSurfaceEndKnots( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetUseParentLabelOnSurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetForceBezierKnotsOnSurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetFlagDependentSurfacesAs03( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetSplitClosedSurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetSplitBiPolarSurfaces( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool IgesOptionsGetForceTrimmedSurfaces( IntPtr pOptions );

        /// <summary>
        /// CATIA settings come back as an int version and a double tolerance size, matching the two
        /// setters.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int IgesOptionsGetCATIAVersion( IntPtr pOptions );

        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern double IgesOptionsGetCATIA_TOLSIZE( IntPtr pOptions );

        /// <summary>
        /// Saves a string under key for the plug-in named by plugInId; the Guid is passed by value
        /// as its 16-byte struct, and key and value are both sent as UTF-16.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void CRhinoPlugIn_SaveProfileString( Guid plugInId, [MarshalAs(UnmanagedType.LPWStr)] string key, [MarshalAs(UnmanagedType.LPWStr)] string value );

        /// <summary>
        /// Works like the string version but sends the value as a one-byte bool.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void CRhinoPlugIn_SaveProfileBool( Guid plugInId, [MarshalAs(UnmanagedType.LPWStr)] string key, [MarshalAs(UnmanagedType.U1)] bool value );

        /// <summary>
        /// As with IgesOptionsGetName, the loaded text is not returned but goes through the value
        /// pointer to a native string object that the caller provides.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void CRhinoPlugIn_LoadProfileString( Guid plugInId, [MarshalAs(UnmanagedType.LPWStr)] string key, IntPtr value );

        /// <summary>
        /// Because value is passed by ref, the caller's current value is sent in and whatever
        /// native code leaves there is copied back, so the caller keeps the value it passed in if
        /// native code does not change it.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void CRhinoPlugIn_LoadProfileBool( Guid plugInId, [MarshalAs(UnmanagedType.LPWStr)] string key, [MarshalAs(UnmanagedType.U1)] ref bool value );

        /// <summary>
        /// Takes no arguments and returns nothing, so the managed side gets no result from this
        /// call.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void CallIgesHelp();

        /// <summary>
        /// Hands an options pointer to native code and returns its one-byte bool result.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool SetIgesOptions( IntPtr pOptions );

        /// <summary>
        /// Sends the IGES header fields in one call: four UTF-16 strings, units as an int code, the
        /// tolerance as a double and two one-byte flags; P/Invoke binds arguments by position, so
        /// this order must match the native signature.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void IgesHeaderSetDetails( 
            [MarshalAs(UnmanagedType.LPWStr)] string strAuthor, 
            [MarshalAs(UnmanagedType.LPWStr)] string strOrg, 
            [MarshalAs(UnmanagedType.LPWStr)] string strSendID, 
            [MarshalAs(UnmanagedType.LPWStr)] string strRecID, 
            int Units, 
            double dTol, 
            [MarshalAs(UnmanagedType.U1)] bool bNotesInStartSection, 
            [MarshalAs(UnmanagedType.U1)] bool bRenderColorAsIgesColor 
        );

        /// <summary>
        /// Writes to lpsFileName using the document pointer pDoc and the options pointer; the bool
        /// result is the only status that reaches managed code.
        /// </summary>
        [DllImport("__Internal", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool WriteIGESFile( 
            [MarshalAs(UnmanagedType.LPWStr)] string lpsFileName, 
            IntPtr pDoc, 
            IntPtr pConstWriteOptions 
        );
    }
}
