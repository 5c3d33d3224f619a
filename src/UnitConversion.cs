/// <summary>
/// Converts km/h to m/s and back with the factor 3.6.
/// </summary>
public static class UnitConversion {

    public static float KPHToMPS(float kph) {
        return kph / 3.6f;
    }

    public static float MPSToKPH(float mps) {
        return mps * 3.6f;
    }

}
