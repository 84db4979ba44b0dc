namespace Foundation.ServiceDiscovery {
    /// <summary>
    /// Identifies a preference "list" of service URLs that ServiceDiscovery knows about
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Sd")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Sd")]
    public enum SdListType { Preferred, Secondary, Backup, UrlLocal, UrlPreferred, UrlBackup }
}
