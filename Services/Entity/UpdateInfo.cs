namespace Services.Entity
{
    /// <summary>
    /// Answer of the update check; urlLocal is the address of the newest installer.
    /// </summary>
    public class UpdateInfo
    {
        public string urlLocal { get; set; }
    }
}
