namespace ObriVan.Interfaces
{
    /// <summary>
    /// A tag held to the phone, as the platform hands it over with the NFC_TAG message: a memory
    /// of 4-byte pages.
    /// </summary>
    public interface INFCTag
    {
        /// <summary>Reads 16 bytes, the 4 pages from pageNo on.</summary>
        byte[] ReadPages(int pageNo);

        /// <summary>Writes 4 bytes to page pageNo.</summary>
        void WritePage(int pageNo, byte[] data);
    }
}
