/// <summary>
/// Contract for a filter fed doubles, read with get and restarted by reset.
/// </summary>
public interface Filter {
    void push(double datum);
    double get();
    void reset(double init);
}
