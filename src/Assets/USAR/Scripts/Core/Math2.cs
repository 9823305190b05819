/// <summary>
/// Small math helpers; Square(3) gives 9.
/// </summary>
public static class Math2 {
    public static float Square(float x) {
        return x * x;
    }
}
