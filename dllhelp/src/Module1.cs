/*
 * Declares the native entry points the program calls and a few helpers that keep a time count in a
 * SolmeTroTime. The comhelp imports work on an opaque tool pointer that ROBOT_Create returns; the
 * pointer is passed back as pTool, and the Attach calls return a separate port pointer. Several
 * imports hand back results as SAFEARRAY pointers, which the oleaut32 imports can create, fill,
 * lock, read, unlock and destroy. The csmath imports pass calculator state as plain int handles
 * and return result structs by value. Every SolmeTroTime helper reads or writes only the first
 * 32-bit int of the struct.
 */
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Security;
using static dllhelp.CSMath;


internal partial class Module1
{
	/// <summary>
	/// Waits up to milliseconds for the reply to commandID and writes a newly returned SAFEARRAY
	/// pointer into *bytes. The caller then owns that array and can free it with SafeArrayDestroy.
	/// </summary>
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_WaitReplyBytes")]
	public static extern unsafe int ROBOT_WaitReplyBytes(void* pTool, int commandID, uint milliseconds, tagSAFEARRAY** bytes);
	
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_GetReplyBytes")]
	public static extern unsafe int ROBOT_GetReplyBytes(void* pTool, int commandID, tagSAFEARRAY** bytes);

	/// <summary>
	/// Reads pageCount pages starting at startPage into a SAFEARRAY written through data. useCRC is
	/// passed as an int flag rather than a bool.
	/// </summary>
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_ReadToolMemory")]
	public static extern unsafe int ROBOT_ReadToolMemory(void* pTool, int startPage, int pageCount, int baudRate, int timeoutMilliseconds, int useCRC, tagSAFEARRAY** data);

	[DllImport("comhelp.dll", EntryPoint = "ROBOT_DeleteReply")]
	public static extern unsafe bool ROBOT_DeleteReply(void* pTool, int commandID);
	
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_ReadFlashPages")]
	public static extern unsafe int ROBOT_ReadFlashPages(void* pTool, int startPage, int pageCount, int baudRate, int useCRC);
	
	/// <summary>
	/// C# char is a 16-bit UTF-16 code unit, so commandStr points at wide text, for example a
	/// pinned string.
	/// </summary>
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_SendCommand")]
	public static extern unsafe int ROBOT_SendCommand(void* pTool, char* commandStr);

	[DllImport("comhelp.dll", EntryPoint = "ROBOT_GetToolInfo")]
	public static extern unsafe int ROBOT_GetToolInfo(void* pTool);

	[DllImport("comhelp.dll", EntryPoint = "ROBOT_SetKeepAlive")]
	public static extern unsafe void ROBOT_SetKeepAlive(void* pTool, int useKeepAlive);

	[DllImport("comhelp.dll", EntryPoint = "ROBOT_SetTimeout")]
	public static extern unsafe void ROBOT_SetTimeout(void* pTool, uint milliseconds);
	
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_StopPolling")]
	public static extern unsafe void ROBOT_StopPolling(void* pTool);
	
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_StartPolling")]
	public static extern unsafe bool ROBOT_StartPolling(void* pTool);
	
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_IsIdle")]
	public static extern unsafe bool ROBOT_IsIdle(void* pTool);

	[DllImport("comhelp.dll", EntryPoint = "ROBOT_Destroy")]
	public static extern unsafe bool ROBOT_Destroy(void* pTool);
	
	[DllImport("comhelp.dll", EntryPoint = "ReleaseTcpPort")]
	public static extern unsafe bool ReleaseTcpPort(void* pPort);

	/// <summary>
	/// Returns a port pointer distinct from pTool. The Release*Port imports take a pointer of the
	/// same void* kind.
	/// </summary>
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_AttachTcpPort")]
	public static extern unsafe void* ROBOT_AttachTcpPort(void* pTool, char* host, uint port, uint timeout);
	
	[DllImport("comhelp.dll", EntryPoint = "ReleaseFTDIDevice")]
	public static extern unsafe bool ReleaseFTDIDevice(void* pPort);
	
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_AttachFTDIDevice")]
	public static extern unsafe void* ROBOT_AttachFTDIDevice(void* pTool, char* device_bstr);
	
	/// <summary>
	/// Unlike the other string parameters, logFile is an sbyte pointer to narrow 8-bit text.
	/// WideCharToMultiByte can produce that text from a UTF-16 string.
	/// </summary>
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_StartLogging")]
	public static extern unsafe void ROBOT_StartLogging(void* pTool, sbyte* logFile);
	
	[DllImport("comhelp.dll", EntryPoint = "ReleaseSerialPort")]
	public static extern unsafe bool ReleaseSerialPort(void* pPort);

	[DllImport("comhelp.dll", EntryPoint = "ROBOT_AttachSerialPort")]
	public static extern unsafe void* ROBOT_AttachSerialPort(void* pTool, int portID);
	
	/// <summary>
	/// The returned pointer is the pTool that every ROBOT_ import takes. ROBOT_Destroy takes the
	/// same pointer.
	/// </summary>
	[DllImport("comhelp.dll", EntryPoint = "ROBOT_Create")]
	public static extern unsafe void* ROBOT_Create();
	
	[DllImport("csbinutil.dll", EntryPoint = "Netflow_ConfigExport")]
	public static extern unsafe int Netflow_ConfigExport(char* binFileName, char* outputFileName, int wellNumber, uint cs_timeStamp);

	[DllImport("csbinutil.dll", EntryPoint = "Netflow_GasExport")]
	public static extern unsafe int Netflow_GasExport(char* binFileName, char* outputFileName, int wellNumber, uint cs_timeStamp);
	
	[DllImport("csbinutil.dll", EntryPoint = "Log2CSV")]
	public static extern unsafe int Log2CSV(char* binFileName, char* outputFileName, int logType, uint startTime, uint endTime, bool timeOffsetHack);

	/// <summary>
	/// startTime and endTime select a time window in the binary log, while col_width receives a
	/// SAFEARRAY out-parameter.
	/// </summary>
	[DllImport("csbinutil.dll", EntryPoint = "CreateLogFile")]
	public static extern unsafe int CreateLogFile(char* binFileName, char* outputFileName, int logType, uint startTime, uint endTime, tagSAFEARRAY** col_width);
	
	/// <summary>
	/// Writes the log's time range through the two uint pointers. Callers need valid storage for
	/// both, such as addresses of locals.
	/// </summary>
	[DllImport("csbinutil.dll", EntryPoint = "GetLogFileInfo")]
	public static extern unsafe int GetLogFileInfo(char* binFileName, int logType, uint* startTime, uint* endTime, tagSAFEARRAY** col_width);
	
	[DllImport("csbinutil.dll", EntryPoint = "LoadSamplesToDB")]
	public static extern unsafe int LoadSamplesToDB(char* binFileName, char* dbFileName);
	
	/// <summary>
	/// The kernel32 Sleep blocks the calling thread for the given milliseconds.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint milliseconds);
	
	
	/// <summary>
	/// With a null argument, the CRT _time64 only returns the current time as seconds since
	/// 1970-01-01 UTC. With a non-null pointer it also stores the time there.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	public static extern unsafe long _time64(long* _Time);
	
	
	/// <summary>
	/// Ends a SafeArrayAccessData lock, so each successful access call needs one matching unaccess
	/// before the array is destroyed.
	/// </summary>
	[DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int SafeArrayUnaccessData(tagSAFEARRAY* psa);
	
	
	/// <summary>
	/// Locks the array and writes a pointer to its raw element data into *ppvData. The pointer is
	/// valid only until SafeArrayUnaccessData.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	public static extern unsafe int SafeArrayAccessData(tagSAFEARRAY* psa, void** ppvData);
	
	
	/// <summary>
	/// Copies the element at the index in rgIndices into the buffer at pv. For a one-dimensional
	/// vector, rgIndices points at a single int.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int SafeArrayGetElement(tagSAFEARRAY* parray, int* rgIndices, void* pv);
	
	/// <summary>
	/// The NAN_ group passes float and int by value and returns plain values, so no marshaling
	/// buffers are involved.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	public static extern float NAN_FilterNANs(float datum, float errorValue);
	
	
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	public static extern float NAN_ConvertLong24(int datum);
	
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern float NAN_ConvertLong(int datum);
	
	
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	public static extern float NAN_GetErrorCode(float datum);
	
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int NAN_IsNAN(float datum);
	
	
	/// <summary>
	/// Returns a struct by value across the native boundary, so the layout of UDTAPI11Data must
	/// match what csmath returns.
	/// </summary>
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern UDTAPI11Data Flow_API11_Turbine_Calculate(int flowModuleHandle, float absPressure, float temperature, float specificGravity, float relativeDensity, float specificHeatRatio);
	
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern UDTTurbineData Flow_Turbine_Calculate(int flowModuleHandle, float absPressure, float temperature, float specificGravity, float relativeDensity, float specificHeatRatio);
	
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern int Flow_Turbine_SetConditions(int liquid_handle);
	
	
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void Liquid_Release(int liquid_handle);
	
	/// <summary>
	/// Temperature is in kelvin and pressure in gauge MPa, per the parameter names. The correction
	/// comes back as a double.
	/// </summary>
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern double Liquid_CalculateVolumeCorrection(int liquid_handle, double temp_K, double press_MPa_gauge);
	
	
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint Liquid_API11_GetErrorStatus(int handle);
	
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int Liquid_API11_SetConditions(int commodity, int alpha60_unit, double alpha60, double temp_observed_K, double press_observed_MPa, double temp_base_K, int density_type, double density);
	
	
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern int Liquid_GetDummyCorrector();
	
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Flow_Release(int flowModuleHandle);
	
	
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern UDTGasData GasFlow_VCone_Calculate(int flowModuleHandle, float AbsPressure, float temperature, float Cf, float Rd);
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern UDTGasData GasFlow_Turbine_Calculate(int flowModuleID, float absolutePressure, float upstreamTemperature, float specificGravity, float relativeDensity, float specificHeatRatio);
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern UDTGasData GasFlow_Orifice_Calculate(int flowModuleHandle, float adjustedPressureDrop, float upstreamPressureValue, float temperature, float specificGravity);
	
	/// <summary>
	/// ddt is marshaled as a single signed byte, not a bool or int.
	/// </summary>
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern int GasFlow_VCone_SetConditions(int gas_handle, int baseCondition, float diameter_cone, float expansion_cone, float reference_cone, float diameter_meter, float expansion_meter, float reference_meter, float discharge_coefficient, float isentropic_exponent, sbyte ddt);
	
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern int GasFlow_Turbine_SetConditions(int gas_handle, int baseCondition);
	
	
	/// <summary>
	/// orificeOptions is likewise one signed byte. All dimensions and coefficients are floats.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	public static extern int GasFlow_Orifice_SetConditions(int gas_handle, int baseCondition, float diameter_orifice, float expansion_orifice, float reference_orifice, float diameter_meter, float expansion_meter, float reference_meter, sbyte orificeOptions, float viscosity, float isentropic_exponent);
	
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern void EOS_Release(int handle);
	
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern float EOS_CalculateCompressionFactor(int gas_handle, float temp_K, float pressure_MPa);
	
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void EOS_AGA8_gross_SetConditions(int gas_handle, float gr, int condition);
	
	
	/// <summary>
	/// The composition goes in as a pointer to a SAFEARRAY pointer. A caller can build it with
	/// SafeArrayCreateVector and SafeArrayPutElement.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	public static extern unsafe int EOS_WARK_SetGasComposition(tagSAFEARRAY** gcValues);
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int EOS_AGA8_92dc_SetGasComposition(tagSAFEARRAY** gcValues);
	
	/// <summary>
	/// Frees the array and its data. It fails while a SafeArrayAccessData lock is still held.
	/// </summary>
	[DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe int SafeArrayDestroy(tagSAFEARRAY* psa);
	
	
	[DllImport("csmath", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int EOS_AGA8_gross_SetGasComposition(tagSAFEARRAY** gas_comp_array);
	
	
	/// <summary>
	/// Copies the value at pv into the element named by rgIndices.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int SafeArrayPutElement(tagSAFEARRAY* parray, int* rgIndices, void* pv);
	
	
	/// <summary>
	/// vt is the VARTYPE code of the elements, lLbound the first index and cElements the count. It
	/// returns null if the array cannot be created.
	/// </summary>
	[SuppressUnmanagedCodeSecurity]
	[DllImport("oleaut32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe tagSAFEARRAY* SafeArrayCreateVector(ushort vt, int lLbound, uint cElements);
	
	
	/// <summary>
	/// Standard C modf: it returns the fractional part of _X and stores the integral part in *_Y.
	/// For example, 3.75 returns 0.75 and stores 3.0.
	/// </summary>
	[DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	public static extern unsafe double modf(double _X, double* _Y);
	
	
	/// <summary>
	/// Standard Win32 conversion from UTF-16 to a multibyte code page. Calling it with cbMultiByte
	/// 0 returns the byte count needed, so a buffer can be sized before the real call.
	/// </summary>
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
	[SuppressUnmanagedCodeSecurity]
	public static extern unsafe int WideCharToMultiByte(uint CodePage, uint dwFlags, char* lpWideCharStr, int cchWideChar, sbyte* lpMultiByteStr, int cbMultiByte, sbyte* lpDefaultChar, int* lpUsedDefaultChar);


	/// <summary>
	/// Forwards to _time64, so a null argument only returns the current time and a non-null one
	/// also stores it.
	/// </summary>
	internal unsafe static long GetTime64(long* _Time)
	{
		return Module1._time64(_Time);
	}
	
	/// <summary>
	/// Takes the current 64-bit time, keeps only its low 32 bits as an int, then subtracts the
	/// fixed offset 631177200 in place. This clock overload is the only one that applies an offset;
	/// the others store what they are given.
	/// </summary>
	internal unsafe static SolmeTroTime* InitSolmeTroTime(SolmeTroTime* s)
	{
		*(int*)s = (int)Module1.GetTime64(null);
		*(int*)s = *(int*)s - 631177200;
		return s;
	}
	
	/// <summary>
	/// Copies csTime's 32-bit value into s unchanged.
	/// </summary>
	[SpecialName]
	internal unsafe static SolmeTroTime* InitSolmeTroTime(SolmeTroTime* s, SolmeTroTime* csTime)
	{
		*(int*)s = *(int*)csTime;
		return s;
	}
	
	/// <summary>
	/// Passes csTime to the uint setter, so no offset is applied.
	/// </summary>
	internal unsafe static SolmeTroTime* InitSolmeTroTime(SolmeTroTime* s, uint csTime)
	{
		Module1.SetSolmeTroTime(s, csTime);
		return s;
	}
	
	/// <summary>
	/// The body is empty because a SolmeTroTime holds only a value, with nothing to free. Calling
	/// it has no effect.
	/// </summary>
	internal unsafe static void ReleaseSolmeTroTime(SolmeTroTime* s)
	{
	}
	
	/// <summary>
	/// Component fields go straight to SetSolmeTroTime unchecked here, so range rules are whatever
	/// that overload enforces.
	/// </summary>
	internal unsafe static SolmeTroTime* InitSolmeTroTime(SolmeTroTime* s, int year, int month, int day, int hour, int minute, int second)
	{
		// Invalid components such as month 13 or day 30 in February make the DateTime constructor
		// inside SetSolmeTroTime throw ArgumentOutOfRangeException before anything is written, so
		// s stays unchanged. Dates before 1990 store a negative count.
		Module1.SetSolmeTroTime(s, year, month, day, hour, minute, second);
		return s;
	}
	
	/// <summary>
	/// Stores csTime as is, with no offset. A value above int.MaxValue keeps its bit pattern and
	/// reads back unchanged through GetSolmeTroTimeValue.
	/// </summary>
	internal unsafe static void SetSolmeTroTime(SolmeTroTime* s, uint csTime)
	{
		*(int*)s = (int)csTime;
	}
	
	/// <summary>
	/// Returns a day of the month from 1 to 7. The year arithmetic is done in int and then
	/// truncated to ushort, so the result holds only while Year*6 + 2 - Year/4 stays below 65536.
	/// </summary>
	internal static sbyte FirstSundayInApril(ushort Year)
	{
		// The integer Year/4 term applies the leap-year shift. For example, 2000 gives 12000 + 2 -
		// 500 = 11502.
		ushort num = (ushort)(Year * 6 + 2 - Year / 4);
		// num - num/7*7 is num modulo 7, and adding 1 maps it onto days 1 to 7. For 2000, 11502
		// mod 7 is 1, so the result is 2.
		num = (ushort)(num - num / 7 * 7 + 1);
		return (sbyte)num;
	}
	
	/// <summary>
	/// Returns a day of the month from 25 to 31, counting back from October 31.
	/// </summary>
	internal static sbyte LastSundayInOctober(ushort Year)
	{
		// Year*5/4 is computed in int with integer division before the cast. For example, 2000
		// gives 2500 + 1 = 2501.
		ushort num = (ushort)(Year * 5 / 4 + 1);
		// Subtracts num modulo 7 from 31. For 2000, 2501 mod 7 is 2, giving day 29.
		num = (ushort)(31 - (num - num / 7 * 7));
		return (sbyte)num;
	}
	
	/// <summary>
	/// Reverses SetSolmeTroTime by reading the same 32 bits as unsigned. The two round-trip exactly
	/// for every uint.
	/// </summary>
	internal unsafe static uint GetSolmeTroTimeValue(SolmeTroTime* s)
	{
		return (uint)(*(int*)s);
	}

	/// <summary>
	/// Stores the date and time as seconds since 1990-01-01 00:00, the count that the other
	/// overloads store.
	/// </summary>
	internal unsafe static void SetSolmeTroTime(SolmeTroTime* s, int year, int month, int day, int hour, int minute, int second)
	{
		*(int*)s = (int)(new System.DateTime(year, month, day, hour, minute, second) - new System.DateTime(1990, 1, 1)).TotalSeconds;
	}

	/// <summary>
	/// Frees a buffer that AnsiMarshaler allocated.
	/// </summary>
	internal unsafe static void Free(void* p)
	{
		// FreeHGlobal accepts only memory from Marshal.AllocHGlobal. Passing any other pointer, or
		// the same pointer twice, corrupts the process heap.
		Marshal.FreeHGlobal((System.IntPtr)p);
	}
}

/// <summary>
/// A native SAFEARRAY, used only through pointers.
/// </summary>
internal struct tagSAFEARRAY
{
}

/// <summary>
/// One 32-bit value, read and written as an int at offset 0.
/// </summary>
internal struct SolmeTroTime
{
	/// <summary>
	/// Every helper in Module1 reaches this field through an int cast at offset 0. A uint above
	/// int.MaxValue therefore appears here as a negative int, and a pre-1990 date reads back
	/// through GetSolmeTroTimeValue as a large uint.
	/// </summary>
	internal int value;
}
