namespace GarriRia
{
    /// <summary>
    /// Marks the data services and the unit of work that hands them out.
    /// </summary>
    public interface IRepository
    {
    }
}
