/*
 * Declares the delegate types that this assembly's Java callbacks are cast to, one per signature,
 * named the same way as in the job binding.
 */
using System;
using System.Runtime.InteropServices;

// Marshalling delegate types for the Java-to-managed callbacks of this binding, as the binding
// generator emits them beside its classes: P and L are handles, the letters after "_" the result.

[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate int _JniMarshal_PPFFZL_I (IntPtr p0, IntPtr p1, float p2, float p3, bool p4, IntPtr p5);
/// <summary>
/// F is float: PPFF_I takes two floats after JNIEnv and the receiver, and returns an int.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate int _JniMarshal_PPFF_I (IntPtr p0, IntPtr p1, float p2, float p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPF_V (IntPtr p0, IntPtr p1, float p2);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPIII_V (IntPtr p0, IntPtr p1, int p2, int p3, int p4);
/// <summary>
/// The same three int arguments as the previous line, but Z in the result position makes it return
/// a bool.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PPIII_Z (IntPtr p0, IntPtr p1, int p2, int p3, int p4);
/// <summary>
/// PPIIL_Z takes two ints and then an object handle, and returns a bool.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PPIIL_Z (IntPtr p0, IntPtr p1, int p2, int p3, IntPtr p4);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPII_V (IntPtr p0, IntPtr p1, int p2, int p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPIL_V (IntPtr p0, IntPtr p1, int p2, IntPtr p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPIZZ_V (IntPtr p0, IntPtr p1, int p2, bool p3, bool p4);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPIZ_V (IntPtr p0, IntPtr p1, int p2, bool p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate IntPtr _JniMarshal_PPI_L (IntPtr p0, IntPtr p1, int p2);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPI_V (IntPtr p0, IntPtr p1, int p2);
/// <summary>
/// Long names give one letter per parameter. PPLIIIIIIIII_V is JNIEnv, the receiver, one object and
/// nine ints, twelve parameters in all, and returns nothing.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLIIIIIIIII_V (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4, int p5, int p6, int p7, int p8, int p9, int p10, int p11);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLIIIZ_V (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4, int p5, bool p6);
/// <summary>
/// PPLIII_V takes one object and three ints; it differs from the line before only in having no
/// trailing bool.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLIII_V (IntPtr p0, IntPtr p1, IntPtr p2, int p3, int p4, int p5);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLI_V (IntPtr p0, IntPtr p1, IntPtr p2, int p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PPLI_Z (IntPtr p0, IntPtr p1, IntPtr p2, int p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLLI_V (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, int p4);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLLLZ_V (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, IntPtr p4, bool p5);
/// <summary>
/// Letters follow the Java parameter order exactly, so PPLLZZIZ_V expects two objects, two bools,
/// an int and a bool, in that order.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLLZZIZ_V (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3, bool p4, bool p5, int p6, bool p7);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate IntPtr _JniMarshal_PPLL_L (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPLL_V (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PPLL_Z (IntPtr p0, IntPtr p1, IntPtr p2, IntPtr p3);
/// <summary>
/// PPLZZZ_Z takes one object and three bools and returns a bool.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PPLZZZ_Z (IntPtr p0, IntPtr p1, IntPtr p2, bool p3, bool p4, bool p5);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPL_V (IntPtr p0, IntPtr p1, IntPtr p2);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PPL_Z (IntPtr p0, IntPtr p1, IntPtr p2);
/// <summary>
/// V in the result position means a void return.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PPZ_V (IntPtr p0, IntPtr p1, bool p2);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PPZ_Z (IntPtr p0, IntPtr p1, bool p2);
/// <summary>
/// With only PP, the callback receives JNIEnv and the receiver and no Java arguments.
/// </summary>
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate int _JniMarshal_PP_I (IntPtr p0, IntPtr p1);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate IntPtr _JniMarshal_PP_L (IntPtr p0, IntPtr p1);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate void _JniMarshal_PP_V (IntPtr p0, IntPtr p1);
[UnmanagedFunctionPointer (CallingConvention.Winapi)]
internal delegate bool _JniMarshal_PP_Z (IntPtr p0, IntPtr p1);
