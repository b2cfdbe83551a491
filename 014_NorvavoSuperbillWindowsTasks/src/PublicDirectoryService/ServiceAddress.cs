namespace PublicDirectoryService
{
    /// <summary>
    /// An entry of the public directory: a service's name and the address it is reached at.
    /// </summary>
    public class ServiceAddress
    {
        public string Name { get; set; }

        public string Address { get; set; }
    }
}
