namespace IxroVio
{
    /// <summary>
    /// One row of a migration window's progress list: a folder with its loaded and saved counts.
    /// </summary>
    public class savingLogProgress
    {
        public string mailbox_name { get; set; }
        public string currentmailbox { get; set; }
        public string folder_path { get; set; }
        public int loaded_message_count { get; set; }
        public int saved_message_count { get; set; }
    }
}
