/*
 * Checks CSMath's NaN-coded error values and its integer handles for volume correctors and flow
 * calculations. A handle of 0 marks a refused request, and the created liquid and flow handles are
 * released when done.
 */
using dllhelp;
using Xunit;

public class CSMathTests
{
    [Fact]
    public void NanCodesRoundTripAndFilter()
    {
        float coded = CSMath.NAN_ConvertLong(-42);
        Assert.NotEqual(0, CSMath.NAN_IsNAN(coded));
        // The code -42 survives the trip into a float and back. An ordinary float is not flagged
        // and passes through GetErrorCode unchanged.
        Assert.Equal(-42f, CSMath.NAN_GetErrorCode(coded));
        Assert.Equal(5f, CSMath.NAN_GetErrorCode(CSMath.NAN_ConvertLong24(0x1000005)));
        Assert.Equal(0, CSMath.NAN_IsNAN(1.5f));
        Assert.Equal(1.5f, CSMath.NAN_GetErrorCode(1.5f));
        // FilterNANs swaps a coded value for the fallback and leaves ordinary numbers alone.
        Assert.Equal(-1f, CSMath.NAN_FilterNANs(coded, -1f));
        Assert.Equal(2.5f, CSMath.NAN_FilterNANs(2.5f, -1f));
    }

    [Fact]
    public void CommodityCorrectorCorrectsForTemperature()
    {
        int liquid = CSMath.Liquid_API11_SetConditions(1, 300.0, 0.1, 288.15, 0, 650.0);
        Assert.NotEqual(0, liquid);
        // The expected flag set is compared whole, so any flag added or dropped fails here.
        Assert.Equal(0x01u | 0x02u | 0x08u | 0x10u | 0x20u, CSMath.Liquid_API11_GetErrorStatus(liquid));
        double warmer = CSMath.Liquid_CalculateVolumeCorrection(liquid, 310.0, 0.0);
        double cooler = CSMath.Liquid_CalculateVolumeCorrection(liquid, 270.0, 0.0);
        // Above the 288.15 reference the factor falls below 1, below it the factor rises above 1,
        // and at the reference it equals 1 to 12 places.
        Assert.InRange(warmer, 0.95, 0.9999);
        Assert.InRange(cooler, 1.0001, 1.05);
        Assert.Equal(1.0, CSMath.Liquid_CalculateVolumeCorrection(liquid, 288.15, 0.0), 12);
        CSMath.Liquid_Release(liquid);
    }

    [Fact]
    public void Alpha60CorrectorUsesTheGivenCoefficient()
    {
        // Commodity 0 takes the extra coefficient argument; the six-argument call with 0 is
        // refused further down.
        int liquid = CSMath.Liquid_API11_SetConditions(0, 0.0005, 300.0, 0.1, 288.15, 0, 900.0);
        Assert.NotEqual(0, liquid);
        double dT = 1.8 * 10.0;
        // 298.15 - 288.15 = 10, scaled by 1.8 to 18, so the expected value is exp(-0.009 *
        // 1.0072), about 0.99098.
        Assert.Equal(System.Math.Exp(-0.0005 * dT * (1 + 0.8 * 0.0005 * dT)), CSMath.Liquid_CalculateVolumeCorrection(liquid, 298.15, 0.0), 12);
        CSMath.Liquid_Release(liquid);
    }

    [Fact]
    public void DummyCorrectorAlwaysGivesOne()
    {
        int dummy = CSMath.Liquid_GetDummyCorrector();
        Assert.NotEqual(0, dummy);
        Assert.Equal(1.0, CSMath.Liquid_CalculateVolumeCorrection(dummy, 350.0, 1.0));
        CSMath.Liquid_Release(dummy);
    }

    [Fact]
    public void CommodityOutOfRangeGivesNoHandle()
    {
        Assert.Equal(0, CSMath.Liquid_API11_SetConditions(4, 300.0, 0.1, 288.15, 0, 650.0));
        Assert.Equal(0, CSMath.Liquid_API11_SetConditions(0, 300.0, 0.1, 288.15, 0, 650.0));
    }

    [Fact]
    public void ReleasedHandleFails()
    {
        int liquid = CSMath.Liquid_API11_SetConditions(2, 300.0, 0.1, 288.15, 0, 900.0);
        CSMath.Liquid_Release(liquid);
        // A released handle gives a NaN-coded result and an empty error status rather than a
        // value.
        Assert.NotEqual(0, CSMath.NAN_IsNAN((float)CSMath.Liquid_CalculateVolumeCorrection(liquid, 300.0, 0.0)));
        Assert.Equal(0u, CSMath.Liquid_API11_GetErrorStatus(liquid));
    }

    [Fact]
    public void FlowHandleNeedsALiveLiquidHandle()
    {
        int liquid = CSMath.Liquid_API11_SetConditions(3, 300.0, 0.1, 288.15, 0, 1000.0);
        int flow = CSMath.Flow_Turbine_SetConditions(liquid);
        Assert.NotEqual(0, flow);
        CSMath.Flow_Release(flow);
        CSMath.Liquid_Release(liquid);
        // Once its liquid handle is released, a new flow handle on it is refused.
        Assert.Equal(0, CSMath.Flow_Turbine_SetConditions(liquid));
    }

    [Fact]
    public void GasHandleIsRefused()
    {
        Assert.NotEqual(0, CSMath.GasFlow_Turbine_SetConditions(1, 0));
        Assert.NotEqual(0, CSMath.GasFlow_Orifice_SetConditions(1, 0, 0.05f, 1.6e-5f, 293.15f, 0.1f, 1.1e-5f, 293.15f, 0, 1.1e-5f, 1.3f));
        Assert.NotEqual(0, CSMath.GasFlow_VCone_SetConditions(1, 0, 0.05f, 1.6e-5f, 293.15f, 0.1f, 1.1e-5f, 293.15f, 0.8f, 1.3f, 0));
        // The gas setup calls return nonzero, and the compression factor comes back NaN-coded.
        Assert.NotEqual(0, CSMath.NAN_IsNAN(CSMath.EOS_CalculateCompressionFactor(1, 300f, 5f)));
    }

    [Fact]
    public unsafe void MarshalContextFreesItsStringsOnce()
    {
        var context = new msclr.interop.marshal_context();
        string text = "depth";
        Assert.Equal(text, new string(context.MarshalUnicode(ref text)));
        Assert.Equal(text, new string(context.MarshalAnsi(ref text)));
        // The second Dispose must not throw.
        context.Dispose();
        context.Dispose();
    }
}
