namespace vsoftware_comman_api
{
    /// <summary>
    /// One folder rename: source_folder is replaced by destination_folder in each folder path.
    /// </summary>
    public class MappingFolderReplace
    {
        public string source_folder { get; set; }
        public string destination_folder { get; set; }
    }
}
