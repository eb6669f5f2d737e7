namespace GarriRia.Entitites
{
    /// <summary>
    /// Body of a 400 answer; detail carries the failure's message and instance the path called.
    /// </summary>
    public class ErrorResponse
    {
        public string type { get; set; }
        public string title { get; set; }
        public int status { get; set; }
        public string detail { get; set; }
        public string instance { get; set; }
    }
}
