namespace AxisDomain.Interfaces
{
    /// <summary>
    /// Marks an object of the Axis domain.
    /// </summary>
    public interface IAxisDomain
    {
    }
}
