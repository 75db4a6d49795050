namespace dllhelp
{
    /// <summary>
    /// Class implementing the API for EOS and flow calculations
    /// </summary>
    public class CSMath
    {
        /// <summary>
        /// Holds liquid flow results from the API Std 11.1 path: base and flowing volume rates plus
        /// observed and base density. The struct is filled only by callers; nothing in this class
        /// reads or writes its fields.
        /// </summary>
        public struct UDTAPI11Data
        {
            public double Qb_F;
            public double Qb_R;
            public double Qf_F;
            public double Qf_R;
            public double Qb_rate_per_day;
            public double Qf_rate_per_day;
            public double density;
            public double densityBase;
        }

        /// <summary>
        /// Holds gas flow results with the base compression factor Zb. Field order and types matter
        /// only if it is ever marshalled to native code, so keep them in step with any native
        /// layout that uses it.
        /// </summary>
        public struct UDTGasData
        {
            public double Qb_F;
            public double Qb_R;
            public double Qf_F;
            public double Qf_R;
            public double Qb_rate_per_day;
            public double Qf_rate_per_day;
            public double Zb;
            public double densityBase;
        }

        /// <summary>
        /// UDT structure containing volumetric flow rates in multiple conditions
        /// </summary>
        public struct UDTTurbineData
        {
            /// <summary>
            /// The _F and _R pairs sit side by side in all three result structs. Keep the names
            /// aligned so callers can copy between them field by field.
            /// </summary>
            public double Qb_F;
            public double Qb_R;
            public double Qf_F;
            public double Qf_R;
            public double Qb_rate_per_day;
            public double Qf_rate_per_day;
        }

        /// <summary>
        /// Set the conditions of gross EOS calculations
        /// </summary>
        /// <param name="gas_handle"> Handle of target gas Class</param>
        /// <param name="gr"> Gross Heating Value calculated using by GERG-88 method </param>
        /// <param name="condition"> Condition of GHV (0: Combustion in Std condition - Result in Std condition, 1: Combustion in Std condition - Result in Real condition) </param>
        public static void EOS_AGA8_gross_SetConditions(int gas_handle, float gr, int condition)
        {
            // The handle must come from an EOS gas object that has not yet been released. The
            // condition value is passed through unchecked, so only 0 or 1 is meaningful.
            Module1.EOS_AGA8_gross_SetConditions(gas_handle, gr, condition);
        }

        /// <summary>
        /// Calculate Compression Factor of natural gas by AGA8 method
        /// </summary>
        /// <param name="gas_handle">	 : Handle of target gas Class</param>
        /// <param name="temp_K">	 : temperature of target gas [K]</param>
        /// <param name="pressure_MPa"> : pressure of target gas [MPa]</param>
        /// <returns>(Float) Compression Factor in temp_K and pressure_MPa</returns>
        public static float EOS_CalculateCompressionFactor(int gas_handle, float temp_K, float pressure_MPa)
        {
            // The result may be a NaN-coded error rather than a number. Check it with NAN_IsNAN or
            // NAN_GetErrorCode before using it in flow math.
            return Module1.EOS_CalculateCompressionFactor(gas_handle, temp_K, pressure_MPa);
        }

        /// <summary>
        /// Release the handle of EOS object
        /// </summary>
        /// <param name="gas_handle"> Handle of target gas Class</param>
        public static void EOS_Release(int gas_handle)
        {
            // After this call the handle is dead. Any later EOS or GasFlow call with the same
            // handle relies on the native side to reject it.
            Module1.EOS_Release(gas_handle);
        }

        /// <summary>
        /// Set the conditions of orifice flow equation
        /// </summary>
        /// <param name="gas_handle">	Handle of target gas Class</param>
        /// <param name="baseCondition"> 	Base condition of result  (0: SCM, 1 : SCF)</param>
        /// <param name="diameter_orifice"> 	Orifice diameter [base on "Ref_temp_orif" condition]</param>
        /// <param name="expansion_orifice"> 	Orifice linear expansion coefficient [1/K]</param>
        /// <param name="reference_orifice"> 	Orifice reference temperature to measure orifice plate's diameter [K]</param>
        /// <param name="diameter_meter"> 	Meter(Pipe) diameter [base on "Ref_temp_meter" condition]</param>
        /// <param name="expansion_meter"> 	Meter(Pipe) linear expansion coefficient [1/K]</param>
        /// <param name="reference_meter"> 	Meter(Pipe) reference temperature to measure meter(pipe) diameter [K]</param>
        /// <param name="orificeOptions"> 	Orifice options where bits (0: concentric, 1: eccentric, 2: Segmental, 3: Quadrant)</param>
        /// <param name="viscosity"> 	Viscosity of target gas [Pa.s]</param>
        /// <param name="isentropic_exponent"> 	Isentropic Exponent of target gas</param>
        /// <returns>(int) 0: Success, Otherwise fail</returns>
        public static int GasFlow_Orifice_SetConditions(int gas_handle, int baseCondition, float diameter_orifice, float expansion_orifice, float reference_orifice, float diameter_meter, float expansion_meter, float reference_meter, sbyte orificeOptions, float viscosity, float isentropic_exponent)
        {
            // orificeOptions is a bit field narrowed to sbyte, so only the low bits listed in the
            // summary fit. Diameters are given at their own reference temperatures, and the native
            // side corrects them with the expansion coefficients.
            return Module1.GasFlow_Orifice_SetConditions(gas_handle, baseCondition, diameter_orifice, expansion_orifice, reference_orifice, diameter_meter, expansion_meter, reference_meter, orificeOptions, viscosity, isentropic_exponent);
        }

        /// <summary>
        /// (Experimental) Set the conditions of turbine flow equation
        /// </summary>
        /// <param name="gas_handle">	Handle of target flow Class</param>
        /// <param name="baseCondition"> 	Base condition of result (0: SCM, 1 : SCF)</param>
        public static int GasFlow_Turbine_SetConditions(int gas_handle, int baseCondition)
        {
            // Only the base condition is configured here. The return is a status code, 0 on
            // success, as with the other GasFlow set-up calls.
            return Module1.GasFlow_Turbine_SetConditions(gas_handle, baseCondition);
        }

        /// <summary>
        /// / Set the conditions of V-Cone flow equation
        /// </summary>
        /// <param name="gas_handle">	Handle of target gas Class</param>
        /// <param name="baseCondition"> 	Base condition of result  [0: SCM, 1 : SCF]</param>
        /// <param name="diameter_cone"> 	Cone diameter [base on "Ref_temp_cone" condition]</param>
        /// <param name="expansion_cone"> 	Cone linear expansion coefficient.[1/K]</param>
        /// <param name="reference_cone"> 	Cone reference temperature to measure cone diameter  [K]</param>
        /// <param name="diameter_meter"> 	Meter(Pipe) diameter [base on "Ref_temp_meter" condition]</param>
        /// <param name="expansion_meter"> 	Meter(Pipe) linear expansion coefficient  [1/K]</param>
        /// <param name="reference_meter"> 	Meter(Pipe) reference temperatureto measure meter(pipe) diameter  [K]</param>
        /// <param name="discharge_coefficient"> 	Discharge coefficient from 0.60 to 1.00</param>
        /// <param name="isentropic_exponent"> 	Isentropic Exponent of target gas</param>
        /// <param name="ddt"> 	Is ddt for dynamic flow </param>
        /// <returns> 0: Success, Otherwise fail</returns>
        public static int GasFlow_VCone_SetConditions(int gas_handle, int baseCondition, float diameter_cone, float expansion_cone, float reference_cone, float diameter_meter, float expansion_meter, float reference_meter, float discharge_coefficient, float isentropic_exponent, sbyte ddt)
        {
            // Values are passed straight through. The 0.60 to 1.00 range for discharge_coefficient
            // is not enforced in this wrapper.
            return Module1.GasFlow_VCone_SetConditions(gas_handle, baseCondition, diameter_cone, expansion_cone, reference_cone, diameter_meter, expansion_meter, reference_meter, discharge_coefficient, isentropic_exponent, ddt);
        }

        /// <summary>
        /// Get dummy corrector for API Std 11.1
        /// </summary>
        /// <returns> (Handle) 0: Fail, Otherwise success</returns>
        public static int Liquid_GetDummyCorrector()
        {
            // A returned 0 means failure. A nonzero handle must later be freed with
            // Liquid_Release.
            return Module1.Liquid_GetDummyCorrector();
        }

        /// <summary>
        ///  Set the conditions of API Std 11.1 calculations
        /// </summary>
        /// <param name="commodity">		[in] commodity number A=1, B=2, D=3</param>
        /// <param name="temp_observed_K  "> [in] temperature of observed liquid [K]</param>
        /// <param name="press_observed_MPa  "> [in] pressure of observed liquid(absolute) [MPa(a)]</param>
        /// <param name="temp_base_K  "> [in] Temperature of base condition [K]</param>
        /// <param name="density_type"> [in] option type of argument (0: density, 1: alpha60_unit)</param>
        /// <param name="density  "> [in] density of observed liquid</param>
        /// <remarks>NOTE: If it's failed to set condition, then it will return value 0.</remarks>
        /// <returns>(Handle) 0: Fail, Otherwise success</returns>
        public static int Liquid_API11_SetConditions(int commodity, double temp_observed_K, double press_observed_MPa, double temp_base_K, int density_type, double density)
        {

            // Only commodities A=1, B=2 and D=3 are accepted. Anything else returns the failure
            // handle 0 without calling native code, so no handle needs releasing.
            if (commodity < 1 || commodity > 3)
            {
                return 0;
            }

            // The alpha60 unit and value are passed as 0, meaning unspecified, so the commodity
            // alone selects the correction table.
            return Module1.Liquid_API11_SetConditions(commodity, 0, 0, temp_observed_K, press_observed_MPa, temp_base_K, density_type, density);
        }

        /// <summary>
        ///  Set the conditions of API Std 11.1 calculations
        ///  Overrided by unspecified commodity
        /// </summary>
        /// <param name="alpha60_unit">		[in] alpha60 unit that targeted (0: nonspecified, 1: kg/m3, 2: g/(100), 3: SG26, 4: API degree)</param>
        /// <param name="alpha60"> [in] The alpha60 value of targeted </param>
        /// <param name="temp_observed_K  "> [in] temperature of observed liquid [K]</param>
        /// <param name="press_observed_MPa  "> [in] pressure of observed liquid(absolute) [MPa(a)]</param>
        /// <param name="temp_base_K  "> [in] Temperature of base condition [K]</param>
        /// <param name="density_type"> [in] option type of argument (0: density, 1: alpha60_unit)</param>
        /// <param name="density  "> [in] density of observed liquid</param>
        /// <remarks>NOTE: If it's failed to set condition, then it will return value 0.</remarks>
        /// <returns>(Handle) 0: Fail, Otherwise success</returns>
        public static int Liquid_API11_SetConditions(int alpha60_unit, double alpha60, double temp_observed_K, double press_observed_MPa, double temp_base_K, int density_type, double density)
        {
            // Commodity 0 marks it as unspecified, so the native side must rely on alpha60_unit
            // and alpha60 instead. No range check is done here.
            return Module1.Liquid_API11_SetConditions(0, alpha60_unit, alpha60, temp_observed_K, press_observed_MPa, temp_base_K, density_type, density);
        }

        /// <summary>
        ///  Set the conditions of API Std 11.1 calculations
        ///  Overrided by specified commodity
        /// </summary>
        /// <param name="commodity">		[in] commodity number A=1, B=2, D=3</param>
        /// <param name="alpha60_unit">		[in] alpha60 unit that targeted (0: nonspecified, 1: kg/m3, 2: g/(100), 3: SG26, 4: API degree)</param>
        /// <param name="alpha60"> [in] The alpha60 value of targeted </param>
        /// <param name="temp_observed_K  "> [in] temperature of observed liquid [K]</param>
        /// <param name="press_observed_MPa  "> [in] pressure of observed liquid(absolute) [MPa(a)]</param>
        /// <param name="temp_base_K  "> [in] Temperature of base condition [K]</param>
        /// <param name="density_type"> [in] option type of argument (0: density, 1: alpha60_unit)</param>
        /// <param name="density  "> [in] density of observed liquid</param>
        /// <remarks>NOTE: If it's failed to set condition, then it will return value 0.</remarks>
        /// <returns>(Handle) 0: Fail, Otherwise success</returns>
        public static int Liquid_API11_SetConditions(int commodity, int alpha60_unit, double alpha60, double temp_observed_K, double press_observed_MPa, double temp_base_K, int density_type, double density)
        {
            // Unlike the two-argument commodity overload, commodity is not range-checked here.
            // Out-of-range values reach native code as they are.
            return Module1.Liquid_API11_SetConditions(commodity, alpha60_unit, alpha60, temp_observed_K, press_observed_MPa, temp_base_K, density_type, density);
        }

        /// <summary>
        /// Get error status of API Std 11.1 calculations
        /// </summary>
        /// <param name="liquid_handle"> Handle of target liquid Class</param>
        /// <returns>(unsigned Int): Error Status</returns>
        /// <remarks>
        /// Bit0(0x01) : Density is input Density within 50 to 700 kg/m<SUP>3</SUP>.
        /// Density is input alpha60 within 50 to 700 kg/m<SUP>3</SUP>.
        /// Bit1(0x02) : Density is input Density within 610.6 to 1075 kg/m<SUP>3</SUP>.
        /// Density is input alpha60 within 610.6 to 1075 kg/m<SUP>3</SUP>.
        /// Bit2(0x04) : Density is input Density within 800 to 1082 kg/m<SUP>3</SUP>.
        /// Density is input alpha60 within 800 to 1082 kg/m<SUP>3</SUP>.
        /// Bit3(0x08) : Temperature of observed liquid is 223.15 K＜t_obs＜473.15 K
        /// Bit4(0x10) : Temperature of observed liquid is in 255.37 ＜ t_obs ＜ 367.78 K
        /// Bit5(0x20) : Temperature of observed liquid is in 273.15 ＜ t_obs ＜ 353.15 K
        /// </remarks>
        public static uint Liquid_API11_GetErrorStatus(int liquid_handle)
        {
            // Test each flag with a bitwise AND; several range bits can be set at once. For
            // example, a status of 0x09 has both Bit0 and Bit3 set.
            return Module1.Liquid_API11_GetErrorStatus(liquid_handle);
        }

        /// <summary>
        /// Calculate volume correction factor of API Std 11.1
        /// </summary>
        /// <param name="liquid_handle"> Handle of target liquid Class</param>
        /// <param name="temp_K"> temperature of the liquid [K]</param>
        /// <param name="press_MPa_gauge"> pressure of the liquid [MPa]</param>
        /// <returns>(double) Volume Correction Factor of API Std 11.1</returns>
        public static double Liquid_CalculateVolumeCorrection(int liquid_handle, double temp_K, double press_MPa_gauge)
        {
            // press_MPa_gauge is gauge pressure, while the set-up call takes absolute observed
            // pressure. Do not pass the same value to both without conversion.
            return Module1.Liquid_CalculateVolumeCorrection(liquid_handle, temp_K, press_MPa_gauge);
        }

        /// <summary>
        /// Release the handle of liquid density or Turbine meter object
        /// </summary>
        /// <param name="liquid_handle"> Handle of target Class</param>
        public static void Liquid_Release(int liquid_handle)
        {
            // The same release call serves both liquid correctors and turbine meter objects
            // created through Flow_Turbine_SetConditions' liquid handle.
            Module1.Liquid_Release(liquid_handle);
        }

        /// <summary>
        /// (Experimental) Set the conditions of turbine flow calculations
        /// </summary>
        /// <param name="liquid_handle"> Handle of target liquid Class</param>
        /// <returns>(Handle) 0: Fail, Otherwise success</returns>
        public static int Flow_Turbine_SetConditions(int liquid_handle)
        {
            // The liquid handle must stay valid for as long as the returned flow handle is in use.
            // Free the flow handle with Flow_Release.
            return Module1.Flow_Turbine_SetConditions(liquid_handle);
        }

        /// <summary>
        /// Release the handle of shared object
        /// </summary>
        /// <param name="flow_handle"> Handle of target flow Class</param>
        public static void Flow_Release(int flow_handle)
        {
            Module1.Flow_Release(flow_handle);
        }

        /// <summary>
        /// Check whether input value is NAN(Not-A-Number) or not
        /// </summary>
        /// <param name="value"> value to check </param>
        /// <returns> 0: input value is not NAN, Otherwise input value is NAN </returns>
        public static int NAN_IsNAN(float value)
        {
            // Any nonzero result means NaN, so test against 0 rather than against 1.
            return Module1.NAN_IsNAN(value);
        }

        /// <summary>
        /// Get error code from NAN
        /// </summary>
        /// <param name="value"> value to check </param>
        /// <returns>(float) normal value: there is no error code, Otherwise NAN</returns>
        public static float NAN_GetErrorCode(float value)
        {
            // Returns an ordinary float when the input carries no error code; only NaN-coded
            // inputs give an error result.
            return Module1.NAN_GetErrorCode(value);
        }

        /// <summary>
        /// Convert 32-bit integer to NAN value
        /// </summary>
        /// <param name="value"> 32-bit integer </param>
        /// <returns> (float) NAN value</returns>
        public static float NAN_ConvertLong(int value)
        {
            // The whole 32-bit integer is packed into the NaN payload. Use NAN_GetErrorCode to
            // read it back.
            return Module1.NAN_ConvertLong(value);
        }

        /// <summary>
        /// Convert Egas24-compatible 24-bit integer to NAN value
        /// </summary>
        /// <param name="value"> 24-bit integer </param>
        /// <returns> (float) NAN value</returns>
        public static float NAN_ConvertLong24(int value)
        {
            // Only the low 24 bits are meant to be encoded; callers should keep values within that
            // range.
            return Module1.NAN_ConvertLong24(value);
        }

        /// <summary>
        /// Filter NAN from target value
        /// </summary>
        /// <param name="value"> values to filter NAN </param>
        /// <param name="substitute"> The value to be substituted when target value is NAN </param>
        /// <returns> (float) value when target value is not NAN, Otherwise substitute value </returns>
        public static float NAN_FilterNANs(float value, float substitute)
        {
            // Use this to replace error-coded results with a fallback before summing or averaging,
            // since NaN spreads through arithmetic.
            return Module1.NAN_FilterNANs(value, substitute);
        }
    }
}
